
//地图表，不能指定枚举ID
[CfgType(EmCfgType.MapHardData)]
public class MapHardConfig : ConfigData<MapHardConfigItem>
{
}
