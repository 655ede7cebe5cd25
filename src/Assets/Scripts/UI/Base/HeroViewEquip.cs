/*
 * Drives one equipment slot of a hero view, chosen by the GameObject's name. GetEquipId maps that
 * name to one of six equipment ids in the hero's HeroListConfigItem, and GetPartId maps it to a
 * key in EquipmentDatas. Show draws the worn item when the slot is filled. Otherwise it asks
 * chazhao whether the needed item is owned or craftable, and shows either CheckState's state
 * sprite or the empty-slot marker.
 */
using UnityEngine;

public class HeroViewEquip : MonoBehaviour {
	public HeroPanel Hvp;
	public UISprite Spr_equip;
	public UISprite Spr_state;
	public int State;
	public UISprite Spr_frame;
	public UISprite HaventEquipe;
	
	/// <summary>
	/// Returns 3 when the item can be had: propId is in the bag, or each of up to three ingredients
	/// of recipe id is held in the needed count (or, for the first, can be crafted). Lower values
	/// mean something is missing; a missing recipe gives 0.
	/// </summary>
	public int chazhao(int id,int propId=-1) {
	    
	    
	    if (propId!=-1) {
	        GameData.BagPropData a = PlayerData.GetOnePropByCfgID(propId);
	        if (a!=null) {
                
                
	            return 3;
	        }
	    }
        

	    // reval gains one point per satisfied ingredient, so 3 means all three are covered.
	    int reval = 0;
	    EquipCompoundConfigItem a1 = ConfigManager.GetConfig<EquipCompoundConfigItem>(id);
	    if (a1 == null)
	    {
	        return 0;
	    }
	    if (a1.Equip1 == 0)
	    {
	        GameData.BagPropData a2 = PlayerData.GetOnePropByCfgID(a1.Equip1);
	        if (a2 != null)
	        {
	            if (a2.Count >= a1.Equip1_count)
	            {
	                reval = reval + 1;
	            }
                
	            else
	            {
	                return 0;
	            }
	        }
	        else
	        {
                
	            return 0;
	        }
	    }
	    else
	    {
	        // When the bag lacks the first ingredient or holds too few, it recurses into that
	        // ingredient's own recipe and counts it only if that chain reaches 3.
	        GameData.BagPropData a2 = PlayerData.GetOnePropByCfgID(a1.Equip1);
	        if (a2 == null)
	        {
	            EquipmentConfigItem a3 = ConfigManager.GetConfig<EquipmentConfigItem>(a1.Equip1);
                
                
                
	            if (chazhao(a3.CompoundId) == 3)
	            {
	                reval = reval + 1;
	            }
	        }
	        else if (a2.Count < a1.Equip1_count)
	        {
	            EquipmentConfigItem a3 = ConfigManager.GetConfig<EquipmentConfigItem>(a1.Equip1);
	            if (chazhao(a3.CompoundId) == 3)
	            {
	                reval = reval + 1;
	            }
	        }
	        else
	        {
	            reval = reval + 1;
	        }
	    }



	    // With no second ingredient, the third is not checked and both count as met: a met first
	    // ingredient gives 1 + 2 = 3.
	    if (a1.Equip2 == 0)
	    {
	        reval = reval + 2;
	        return reval;
	    }
	    GameData.BagPropData a4 = PlayerData.GetOnePropByCfgID(a1.Equip2);
	    // A missing second or third ingredient, or too few of it, adds nothing; unlike the first,
	    // these are not checked for crafting.
	    if (a4 == null)
	    {
	       
	    }
	    else if (a4.Count >= a1.Equip2_count)
	    {
	        reval = reval + 1;
	    }



	    // No third ingredient counts as met, so first and second met give 1 + 1 + 1 = 3.
	    if (a1.Equip3 == 0)
	    {
	        reval = reval + 1;
	        return reval;
	    }
	    GameData.BagPropData a5 = PlayerData.GetOnePropByCfgID(a1.Equip3);
	    if (a5 == null)
	    {
	        
	    }
	    else if (a5.Count >= a1.Equip3_count)
	    {
	        reval = reval + 1;
	    }

	    return reval;
	}

	//装备未显示时可不可以合成
	void CheckState(int equipId) {
		GameData.BagPropData bd = PlayerData.GetOnePropByCfgID(equipId);
		if(bd==null) {
			PropConfigItem item = ConfigManager.GetConfig<PropConfigItem>(equipId);
			if(Hvp.Data.BattleData.Level<item.Level){
				Spr_state.spriteName = "13";
				State = 155;
			}else{
				Spr_state.spriteName = "15";
				State = 15;
			}
		}else{
			PropConfigItem item = ConfigManager.GetConfig<PropConfigItem>(equipId);
			if(Hvp.Data.BattleData.Level<item.Level){
				Spr_state.spriteName = "13";
				State = 144;
			}else{
				Spr_state.spriteName = "14";
				State = 14;
			}
		}
	}


	/// <summary>
	/// Slot names "0" to "4" pick Equip1 to Equip5; any other name picks Equip6.
	/// </summary>
	int GetEquipId(HeroListConfigItem cfg) {
	    switch (name) {
	            
	        case "0":
	            return cfg.Equip1;
	        case "1":
	            return cfg.Equip2;
	        case "2":
	            return cfg.Equip3;
	        case "3":
	            return cfg.Equip4;
	        case "4":
	            return cfg.Equip5;
	        default:
	            return cfg.Equip6;
            
	    }
	}
	
	/// <summary>
	/// Slot names "0" to "4" map to part keys 9, 1, 2, 5 and 7, and any other name to 8; these are
	/// the keys looked up in EquipmentDatas.
	/// </summary>
	int GetPartId() {
	    switch (name) {
	            
	        case "0":
	            return 9;
	        case "1":
	            return 1;
	        case "2":
	            return 2;
	        case "3":
	            return 5;
	        case "4":
	            return 7;
	        default:
	            return 8;
            
	    }
	}

	/// <summary>
	/// Reads the hero from Hvp.Data. With no equipment data at all, the slot is treated as empty
	/// and checked for owned or craftable gear.
	/// </summary>
	public void Show(GameData.RedHeroData m_data) {
	    if (Hvp.Data.EquipmentDatas==null) {
	        Spr_frame.enabled = false;
	        var cfg =
	            ConfigManager.GetConfig<HeroListConfigItem>(string.Concat(Hvp.Data.ModelData.ID, "_",
	                Hvp.Data.BattleData.Quality));
	        var item = ConfigManager.GetConfig<EquipmentConfigItem>(GetEquipId(cfg));
	        

	        // The slot's own item id is passed as propId, so owning it returns 3 without the
	        // recipe being checked.
	        if (chazhao(item.CompoundId,GetEquipId(cfg)) == 3)
	        {
	            Spr_state.enabled = true;
	            Spr_equip.enabled = false;
	            HaventEquipe.enabled = false;
	            CheckState(GetEquipId(cfg));
	            return;
	        }

            Spr_state.enabled = false;
            Spr_equip.enabled = false;
            HaventEquipe.enabled = true;
	        return;
	    }
	    // A filled slot shows the worn item's icon and a frame for its grade, such as frame4 for
	    // grade 4.
	    if (Hvp.Data.EquipmentDatas.ContainsKey(GetPartId())) {
	        
	        Spr_state.enabled = false;
	        Spr_equip.enabled = true;
	        Spr_frame.enabled = true;
	        HaventEquipe.enabled = false;
	        PropConfigItem item = ConfigManager.GetConfig<PropConfigItem>(Hvp.Data.EquipmentDatas[GetPartId()].RealID);
	        Spr_equip.spriteName = item.Icon;
	        Spr_frame.spriteName = "frame"+item.Grade;
	    }
	    else {
	        var cfg =
	            ConfigManager.GetConfig<HeroListConfigItem>(string.Concat(Hvp.Data.ModelData.ID, "_",
	                Hvp.Data.BattleData.Quality));
	        var item = ConfigManager.GetConfig<EquipmentConfigItem>(GetEquipId(cfg));
	        if (chazhao(item.CompoundId,GetEquipId(cfg)) == 3)
	        {
	            Spr_state.enabled = true;
	            Spr_equip.enabled = false;
	            Spr_frame.enabled = false;
	            HaventEquipe.enabled = false;
	            CheckState(GetEquipId(cfg));
	            return;
	        }

            Spr_state.enabled = false;
            Spr_equip.enabled = false;
            Spr_frame.enabled = false;
            HaventEquipe.enabled = true;
	        return;
	    }
	}

	/// <summary>
	/// Maps grades 1 to 12 to frame sprite names; grade 5 shares frame4, and 7 and 8 share frame6.
	/// Anything else gives frame1.
	/// </summary>
	string GetPinjieName(int pinjie) {
		if(pinjie==1) {
			return "frame1";
		}else if(pinjie==2) {
			return "frame2";
		}else if(pinjie==3) {
			return "frame3";
		}else if(pinjie==4) {
			return "frame4";
		}else if(pinjie==5) {
			return "frame4";
		}else if(pinjie==6) {
			return "frame6";
		}else if(pinjie==7) {
			return "frame6";
		}else if(pinjie==8) {
			return "frame6";
		}else if(pinjie==9) {
			return "frame9";
		}else if(pinjie==10) {
			return "frame10";
		}else if(pinjie==11) {
			return "frame11";
		}else if(pinjie==12) {
			return "frame12";
		}else{
			return "frame1";
		}
	}
}
