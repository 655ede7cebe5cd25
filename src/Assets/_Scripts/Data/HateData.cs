using System;
using LitJson;

/// <summary>
/// One attack on the player: attacker details, the gold, food and goods taken, and the revenge
/// state used when striking back.
/// </summary>
[System.Serializable]
public class HateData
{
  public string attack_uid { get; set; }

  /// <summary>
  /// 攻击者的等级
  /// </summary>
  /// <value>
  /// The attack level.
  /// </value>
  public int attack_level { get; set; }

  public string attack_name { get; set; }

  public int attack_sex { get; set; }

  /// <summary>
  /// 战车车队战斗力
  /// </summary>
  /// <value>
  /// The attack fight power.
  /// </value>
  public int attack_fight_power { get; set; }

  public string target_uid { get; set; }

  public string gettime { get; set; }

  public int is_re_attack { get; set; }

  public int re_attack_count { get; set; }

  public int golds { get; set; }

  /// <summary>
  /// 掠夺的物资
  /// </summary>
  /// <value>
  /// The things.
  /// </value>
  public int things { get; set; }

  public int foods { get; set; }

  public string fight_info { get; set; }

  // 发起复仇的时候必须为1
  public int is_feud { get; set; }
}
