/*
 * Parses animation events. From column 1 the row is read as frame/type pairs until a frame cell is
 * empty or the row ends, and EventType casts each stored Type to EmAnimationEventType.
 */
using System.Collections.Generic;

public class AniEventConfig : ConfigData<AniEventConfigItem>
{
}

[System.Serializable]
public class AniEventConfigItem : ConfigItem
{
    public List<AniEvent> AniEvents = new List<AniEvent>(); 

    public override void Init(string[] contents)
    {
        ID = contents[0];
        int offset = 1;
        while (true)
        {
            if (offset >= contents.Length || string.IsNullOrEmpty(contents[offset])) break;
            AniEvent ae = new AniEvent();
            ae.Frame = System.Convert.ToInt32(contents[offset]);
            // A missing or empty type cell leaves Type at 0, so the row "a,3,1,10," yields (3,1)
            // and then (10,0) before the loop reaches the end of the row.
            if (offset + 1 < contents.Length && !string.IsNullOrEmpty(contents[offset + 1]))
                ae.Type = System.Convert.ToInt32(contents[offset + 1]);
            AniEvents.Add(ae);
            offset += 2;
        }

    }
}

[System.Serializable]
public class AniEvent
{
    public int Frame;
    public int Type;

    public EmAnimationEventType EventType { get { return (EmAnimationEventType)(Type); } }
}
