/*
 * Base for building panels: InitBuild stores BuildType before calling the OnInitBuild hook, so
 * subclasses can read BuildType and ID there. Closing returns to the main UI.
 */
using GameData;

public abstract class BuildPanel : PopUIPanel
{
    protected EmBuildType BuildType { get; private set; }
    

    /// <summary>
    /// The enum value cast to int, used as the building ID in level and config keys.
    /// </summary>
    public int ID
    {
        get { return ((int)BuildType); }
    }

    #region Methods

    public void InitBuild(EmBuildType buildtype, bool isupgrade)
    {
        BuildType = buildtype;
        OnInitBuild(buildtype, isupgrade);
    }

    protected virtual void OnInitBuild(EmBuildType buildtype, bool isupgrade)
    {

    }

    protected override void OnClose()
    {
        Gui.ShowMainUI();
        base.OnClose();
    }

    #endregion
}
