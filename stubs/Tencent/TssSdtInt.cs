// Stand-in for TssSdtInt (Tencent TSS anti-cheat SDK): an int that the SDK keeps in protected form against memory
// editing; here a plain int value. It converts implicitly to and from int, so arithmetic and comparisons go through int.
public struct TssSdtInt
{
    private int m_value;

    public static implicit operator TssSdtInt(int value)
    {
        return new TssSdtInt { m_value = value };
    }

    public static implicit operator int(TssSdtInt value)
    {
        return value.m_value;
    }

    public override string ToString()
    {
        return m_value.ToString();
    }
}
