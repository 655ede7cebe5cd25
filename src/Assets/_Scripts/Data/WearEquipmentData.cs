/// <summary>
/// Holds a uid, weapon_id, item_id and numeric position as serializable properties.
/// </summary>
[System.Serializable]
public class WearEquipmentData
{
  public string uid { get; set; }

  public string weapon_id { get; set; }

  public string item_id { get; set; }

  public int position { get; set; }

}
