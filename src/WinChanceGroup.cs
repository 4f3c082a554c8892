/// <summary>
/// Prize wheel odds groups; RewardManager fills one slice per group in this order.
/// </summary>
public enum WinChanceGroup
{
    HardestToWin,
    HardToWin,
    EasyToWin,
    EasiestToWin
}
