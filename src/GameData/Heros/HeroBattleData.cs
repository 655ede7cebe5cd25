/*
 * Holds battle-side hero state built from server hero records. The non-generic base stores the
 * identity fields every hero has. The generic base fills them from any ISerHeroData. Red and black
 * variants read their own extra fields in their constructors, and their ToSerData builds a new
 * server record from the current values. This lets data go from server record to battle data, get
 * changed in play, and go back.
 */
using SerData;

namespace GameData
{
    public abstract class HeroBattleData
    {
        public string Uid { get; protected set; }
        public int GeneralID { get; protected set; }
        public int HeroType { get; protected set; }
        /// <summary>
        /// Unlike the identity fields, Level has a public setter, so outside code can change it
        /// after construction.
        /// </summary>
        public TssSdtInt Level { get; set; }

        protected HeroBattleData()
        {
    
        }
    }

    public abstract class HeroBattleData<T>:HeroBattleData where T :SerData.ISerHeroData
    {
        public abstract T ToSerData();

        /// <summary>
        /// Runs before the subclass constructor body, so subclasses can already read Uid,
        /// GeneralID, HeroType and Level there.
        /// </summary>
        protected HeroBattleData(T data)
        {
            this.Uid = data.uid;
            this.GeneralID = data.general_id;
            this.HeroType = data.type;
            this.Level = data.level;
        }
    }

    /// <summary>
    /// 红色武将BattleData
    /// </summary>
    public class RedHeroBattleData : HeroBattleData<SerRedHeroData>
    {
        #region Fields
        public int State;
        public int Exp;
        public TssSdtInt StarLevel;
        public TssSdtInt BigSkillLvl;
        public TssSdtInt SmallSkillLvl;
        public TssSdtInt SmallSkillLv2;
        public TssSdtInt WeaponExp;

        public TssSdtInt Power;
        public TssSdtInt HpMax;
        public TssSdtInt Atk;
        public TssSdtInt Def;
        public TssSdtFloat Hit;
        public TssSdtFloat Dge;
        public TssSdtFloat Crit;
        #endregion

        public TssSdtInt Quality = 1;
        public TssSdtInt WeaponLevel =1;
        #region Methods
        public RedHeroBattleData(SerRedHeroData data)
            : base(data)
        {
            // fight_power goes through an int cast before the TssSdtInt conversion, so any
            // fractional part is dropped.
            this.Power = (TssSdtInt)(int)data.fight_power;
            this.HpMax = data.hp_max;
            this.Atk = data.attack_max;
            this.Def = data.defense;
            this.Hit = (TssSdtFloat)data.agile;
            this.Dge = (TssSdtFloat)data.dodge;
            this.Crit = (TssSdtFloat)data.crit;
            Quality = data.quality;
            State = data.state;
            Exp = data.exp;
            StarLevel = data.star_level;
            BigSkillLvl = data.big_skill_lvl;
            SmallSkillLvl = data.small_skill_lvl;
            // The server's skill_lv3 column is kept as SmallSkillLv2, and ToSerData writes it back
            // to skill_lv3, so a round trip keeps the value.
            SmallSkillLv2 = data.skill_lv3;
            WeaponLevel = data.weapon_level;
            WeaponExp = data.weapon_exp;
            // Stores the record's own dictionary, not a copy, so later changes through either
            // reference show in both.
            Equipments = data.pos_weapon;
        }

        /// <summary>
        /// 品质……
        /// </summary>
        public int Grade
        {
            // Quality counts from 1 and Grade from 0. For example, Quality 3 gives Grade 2, and
            // the default Quality 1 gives 0.
            get { return Quality-1; }
        }

        /// <summary>
        /// Adds each field of an attribute bonus to the running totals. Power is summed as plain
        /// ints and converted back, while the other fields use the types' own + operators.
        /// </summary>
        public void AddValue(AttributeData data)
        {
            Power=(TssSdtInt)((int)Power + (int)data.fight_power);
            HpMax+=data.hp_max;
            Atk+=data.attack_max;
            Def+=data.defense;
            Hit+=data.agile;
            Dge+=data.dodge;
            Crit+=data.crit;
        }

        /// <summary>
        /// Subtracts the same fields AddValue adds, with the same mapping (agile to Hit, attack_max
        /// to Atk). For the integer fields, calling it with the same data after AddValue cancels
        /// the bonus exactly.
        /// </summary>
        public void ReduceValue(AttributeData data)
        {
            Power = (TssSdtInt)((int)Power - (int)data.fight_power);
            HpMax -= data.hp_max;
            Atk -= data.attack_max;
            Def -= data.defense;
            Hit -= data.agile;
            Dge -= data.dodge;
            Crit -= data.crit;
        }

        /// <summary>
        /// Builds a new object on each read from the current values. Later AddValue or ReduceValue
        /// calls do not change an instance that was already returned.
        /// </summary>
        public AttributeStruct Attributes
        {
            get
            {
                return new AttributeStruct()
                {
                    Atk = (int)Atk,
                    Crit = (float)Crit,
                    Def = (int)Def,
                    Dge = (float)Dge,
                    Hit = (float)Hit,
                    HpMax = (int)HpMax
                };
            }
        }

        /// <summary>
        /// Only the constructor assigns this, taking it from the server record's pos_weapon.
        /// </summary>
        public System.Collections.Generic.Dictionary<int,int> Equipments { get; private set; }
        #endregion
        /// <summary>
        /// Writes each field back under the same server name it was read from, including skill_lv3
        /// for SmallSkillLv2. pos_weapon gets the same dictionary reference that Equipments holds.
        /// </summary>
        public override SerData.SerRedHeroData ToSerData()
        {
            var serdata = new SerData.SerRedHeroData()
            {
                agile =(float)Hit,
                attack_max =(int) Atk,
                big_skill_lvl =(int)BigSkillLvl,
                crit =(float) Crit,
                defense = (int)Def,
                dodge = (float)Dge,
                exp = Exp,
                fight_power =(int)Power,
                general_id =GeneralID,
                hp_max = (int)HpMax,
                level =(int)Level,
                pos_weapon = Equipments,
                quality =(int) Quality,
                skill_lv3 = (int)SmallSkillLv2,
                small_skill_lvl =(int)SmallSkillLvl,
                star_level =(int) StarLevel,
                state = State,
                type = HeroType,
                uid = Uid,
                weapon_exp = (int)WeaponExp,
                weapon_level =(int)WeaponLevel
            };
            return serdata;
        }
    }

    /// <summary>
    /// 黑武将BattleData
    /// </summary>
    [System.Serializable]
    public class BlackHeroBattleData : HeroBattleData<SerData.SerBlackHeroData>
    {
        /// <summary>
        /// Count is the only field a black hero adds beyond the shared identity fields copied by
        /// the base constructor.
        /// </summary>
        public BlackHeroBattleData(SerData.SerBlackHeroData data)
            : base(data)
        {
            Count =data.count;
        }

        public TssSdtInt Count = 0;

        /// <summary>
        /// Packs the current values into a new server record and runs the normal constructor on it.
        /// This gives an independent object with the same uid, general id, type, count and level.
        /// </summary>
        public BlackHeroBattleData CloneBlackData()
        {
            var dat = new SerData.SerBlackHeroData()
                          {
                              uid = Uid,
                              general_id = GeneralID,
                              type = HeroType,
                              count =(int) Count,
                              level =(int)Level
                          };
            return new BlackHeroBattleData(dat);
        }

        public void SetCount(int value)
        {
            Count = value;
        }

        #region Overrides of HeroBattleData

        /// <summary>
        /// Emits the same five fields that CloneBlackData copies.
        /// </summary>
        public override SerData.SerBlackHeroData ToSerData()
        {
            return new SerData.SerBlackHeroData()
             {
                 count = (int)Count,
                 general_id = GeneralID,
                 level = (int)Level,
                 type = HeroType,
                 uid = Uid
             };
        }

        #endregion
    }
}
