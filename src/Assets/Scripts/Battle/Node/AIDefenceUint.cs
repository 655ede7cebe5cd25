/// <summary>
/// Unit AI that applies halo buffs at init and has no attack step. Each update it moves only while
/// CantMove is zero and it is not paused, and otherwise idles. While dancing it loops the victory
/// animation, and while stunned the daze animation; dancing takes precedence.
/// </summary>
public class AIDefenceUint : BattleNodeAI
{
    protected override void OnInit()
    {
        AddBuffByHalos();
    }

    protected override void OnUpdate()
    {
        if (Node.CantMove == 0 && !Node.IsPasue)
        {
            Node.SetState<MoveAction>();
        }
        else
        {
            Node.SetState<NoneAction>();
        }

        if (Node.Dizziness > 0 || Node.Dance > 0)
        {
            if (Node.Dance > 0)
            {
                if (Node.Ani.IsPlaying("victory11"))
                {
                }
                else
                {
                    Node.Ani.Play("victory11");
                }
            }
            else
            {
                if (Node.Ani.IsPlaying("daze11"))
                {
                }
                else
                {
                    Node.Ani.Play("daze11");
                }
            }
        }
    }
}
