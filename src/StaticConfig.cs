/// <summary>
/// 静态配置
/// </summary>
public class StaticConfig
{
    //抽蛋金币消耗
    public const int CostTick = 1;
    //抽蛋能量消耗
    public const int CostEnergy = 5;
}
