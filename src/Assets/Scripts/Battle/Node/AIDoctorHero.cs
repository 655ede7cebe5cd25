/// <summary>
/// Hero variant of the healer AI, with no behaviour of its own.
/// </summary>
public class AIDoctorHero : AIDocterUnit
{
}
