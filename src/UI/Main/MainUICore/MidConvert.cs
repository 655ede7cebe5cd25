/// <summary>
/// Translates a task's link action into the main-UI button function that opens the matching screen.
/// Both the building-bar action and the building-info action lead to the bar UI, and the map-area
/// and map-world actions switch scenes. None, and any action not listed in the switch, fall back to
/// the main UI, so callers always get a usable value and never an exception.
/// </summary>
public static class MidConvert
{
    public static EmMainUIBtnFuncType TaskActionToMainUIBtnFunc(EmTaskAction linkAction)
    {
        switch (linkAction)
        {
            case EmTaskAction.None:
                return EmMainUIBtnFuncType.MainUI;
            case EmTaskAction.OpenBuildingFactoryUI:
                return EmMainUIBtnFuncType.BuildCampUI;
            case EmTaskAction.OpenBuildingBarUI:
                return EmMainUIBtnFuncType.BuildBarUI;
            case EmTaskAction.OpenBuildingInfoUI:
                return EmMainUIBtnFuncType.BuildBarUI;
            case EmTaskAction.OpenShueishaUI:
                return EmMainUIBtnFuncType.ShueishaUI;
            case EmTaskAction.OpenHeroUI:
                return EmMainUIBtnFuncType.HeroUI;
            case EmTaskAction.OpenBagUI:
                return EmMainUIBtnFuncType.BagUI;
            case EmTaskAction.OpenStrenthUI:
                return EmMainUIBtnFuncType.StrenthUI;
            case EmTaskAction.OpenMapAreaUI:
                return EmMainUIBtnFuncType.ToMapScene;
            case EmTaskAction.OpenMapWorldUI:
                return EmMainUIBtnFuncType.ToWorldScene;
            default:
                return EmMainUIBtnFuncType.MainUI;
        }
    }
}
