/// <summary>
/// A network message with command 4 and a fixed code of 0.
/// </summary>
public class FriendSendMsg : NetSendMsg
{
	public override int cmd
	{
		get
		{
			return 4;
		}
	}

	public int code
	{
		get { return 0; }
	}
}
