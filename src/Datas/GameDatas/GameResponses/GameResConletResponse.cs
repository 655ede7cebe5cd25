/// <summary>
/// Collection reply with food, gold and a multiple, exposed through IMultipleActive.
/// </summary>
public class ResColletRes : GameResponseBase, IMultipleActive
{
	public int food { get; set; }

	public int gold { get; set; }

	public int multiple { get; set; }
}
