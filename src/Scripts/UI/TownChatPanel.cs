/*
 * Keeps the chat channel chosen from a popup list and swaps the channel button sprite to match the
 * selection.
 */
using System;
using System.Linq;
using UnityEngine;

public class TownChatPanel : MonoBehaviour {


    public ChatChannel Channel { get; private set; }


	void Awake () {

        this.m_select = this.transform.Find("leftdown/btnchannel").GetComponent<UISprite>();
	}

    public enum ChatChannel
    {
        World,
        Person,
        Community
    }
    void OnPopup(UIPopupListButton sender)
    {
        var sendername = sender.SelectName;

        // A selection name that matches none of these substrings leaves Channel unchanged.
        if (sendername.Contains("shijie"))
        {
            this.Channel = ChatChannel.World;
        }
        else if (sendername.Contains("siliao"))
        {
            this.Channel = ChatChannel.Person;
        }
        else if (sendername.Contains("bangpai"))
        {
            this.Channel = ChatChannel.Community;
        }


        // Replaces every '2' in the selected name with '3', so "shijie2" becomes "shijie3".
        this.m_select.spriteName = sendername.Replace('2','3');
    }


    private UISprite m_select;
}
