/*
 * One entry of the server list: SetInfo writes the id, name, state sprite and shared colour to its
 * widgets, and keeps the server record in Data for selection handlers.
 */
using UnityEngine;

public class ServerControl : MonoBehaviour 
{
    public UILabel LbID;
    public UILabel LbName;
    public UISprite SpState;

    public ServerInfoItem Data;
    public void SetInfo(string id, string sname, string state, ServerInfoItem data, Color color)
    {
        LbID.text = id;
        LbName.text = sname;
        SpState.spriteName = state;
        SpState.MakePixelPerfect();

        LbID.color = color;
        LbName.color = color;
        Data = data;
    }
}
