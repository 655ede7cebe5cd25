/// <summary>
/// Holds amounts of gold, food, ingot and honor; unary minus negates all four together.
/// </summary>
public struct PlayerCost
{
  public int Gold;

  public int Food;

  public int Ingot;

  public int Honor;

  public static PlayerCost operator -(PlayerCost cost)
  {
    return new PlayerCost()
    {
      Gold = -cost.Gold,
      Food = -cost.Food,
      Ingot = -cost.Ingot,
      Honor = -cost.Honor
    };
  }
}
