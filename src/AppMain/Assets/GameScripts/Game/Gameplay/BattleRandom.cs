/// <summary>
/// 战斗随机数：按战斗参数的种子预先生成一组随机数，依次取用，同一种子的战斗重放结果相同
/// </summary>
public static class BattleRandom
{
    private static float[] s_values;
    private static int s_index;

    /// <summary>
    /// 用种子生成 count 个随机数
    /// </summary>
    /// <param name="seed"></param>
    /// <param name="count"></param>
    public static void Init(int seed, int count)
    {
        System.Random random = new System.Random(seed);
        s_values = new float[count];
        for (int i = 0; i < count; i++)
        {
            s_values[i] = (float)random.NextDouble();
        }
        s_index = 0;
    }

    /// <summary>
    /// [min, max) 的整数
    /// </summary>
    public static int Range(int min, int max)
    {
        if (max <= min)
        {
            return min;
        }
        int value = min + (int)(Next() * (max - min));
        return value < max ? value : max - 1;
    }

    /// <summary>
    /// [min, max) 的小数
    /// </summary>
    public static float Range(float min, float max)
    {
        return min + Next() * (max - min);
    }

    private static float Next()
    {
        float value = s_values[s_index];
        s_index = (s_index + 1) % s_values.Length;
        return value;
    }
}
