// Stand-in for TssSdtFloat (Tencent TSS anti-cheat SDK): a float that the SDK keeps in protected form against memory
// editing; here a plain float value. It converts implicitly to and from float, and from double, so that
// `Hit += data.agile` (a double) stores the sum back.
public struct TssSdtFloat
{
    private float m_value;

    public static implicit operator TssSdtFloat(float value)
    {
        return new TssSdtFloat { m_value = value };
    }

    public static implicit operator TssSdtFloat(double value)
    {
        return new TssSdtFloat { m_value = (float)value };
    }

    public static implicit operator float(TssSdtFloat value)
    {
        return value.m_value;
    }

    public override string ToString()
    {
        return m_value.ToString();
    }
}
