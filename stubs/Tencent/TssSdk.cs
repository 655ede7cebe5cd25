// Stand-in for TssSdk (Tencent TSS anti-cheat SDK): the game starts the SDK once with its game id; nothing is guarded
// here.
public static class TssSdk
{
    public static void TssSdkInit(uint gameId)
    {
    }
}
