/// <summary>
/// Table of EGuideStepsConfigItem rows with no members of its own.
/// </summary>
public class EGuideStepsConfig : ConfigData<EGuideStepsConfigItem>
{
}
