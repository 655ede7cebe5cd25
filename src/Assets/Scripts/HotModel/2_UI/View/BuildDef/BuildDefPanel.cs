/*
 * Declares an empty pop-up panel that takes all its behavior from PopUIPanel.
 */
using GameData;

public class BuildDefPanel : PopUIPanel
{
}
