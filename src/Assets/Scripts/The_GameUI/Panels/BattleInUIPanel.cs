/*
 * Runs the player's side of the battle screen before and during the fight. Heroes are dropped from
 * UI slots onto the field (OnDragEnd), placed automatically into free preset slots
 * (WaitAllToBattle, GetPosLst, AddNodeTo), or dragged again between grid cells each frame
 * (Reposition, GetMoused) until the battle starts. m_posFull records which of the 15 friend
 * positions are taken. m_autoskillfirst and m_autoToBattleDisable link the auto button, manual
 * drops and repositioning. OnAllAttackClick starts the battle once a non-building left node
 * exists, and Heros and Employs package hero state according to the battle type.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using GameData;
public abstract class BattleInUIPanel : BattleUIPanelCommon
{
	public GameObject Control;
	public List<UIRedHeroData> RedHeroDatas;
	public List<UIHeroData> BlackHeroDatas;

	public GameObject TimeGo;
	public GameObject Pretime;

	public GameObject Allatk;
	public UILabel LbItemCount;
	public GameObject AllToBattle;

	private int m_itemcount;

	private BattleUI m_ui;

	private bool m_autoToBattleDisable;
	private bool m_autoskillfirst;

	protected BattleField Field
	{
		get;
		private set;
	}

	/// <summary>
	/// Hides the control pad, then yields once, so a caller running this as a coroutine resumes on
	/// a later frame.
	/// </summary>
	public virtual IEnumerator SetControlPadDisable()
	{
		Control.SetActive(false);
		yield return 1;
	}

	protected override void OnInitData()
	{
		// Field must be set here before anything reads Field.Arg; Data.Init takes its arguments
		// from the same battle.
		Field = (BattleField)Battle;
		Data.Init(Field.Arg);
	}

	public int ItemCount
	{
		get
		{
			return m_itemcount;
		}
		set
		{
			// Setting the count also refreshes the label, so LbItemCount must be assigned before
			// the first set.
			m_itemcount = value;
			LbItemCount.text = m_itemcount.ToString();
		}
	}

	/// <summary>
	/// Sealed to Battle, which makes the z scale in SummonNode and AddNodeTo always 1.
	/// </summary>
	protected sealed override EmState State
	{
		get
		{
			return EmState.Battle;
		}
	}

	public BattleUI UI
	{
		get
		{
			// Read from the battle field until a non-null value is found, then cached.
			return m_ui ?? (m_ui = ((BattleField)Battle).UI);
		}
	}

	public EmployUse Employs
	{
		get
		{
			// Null when no hero is employed; otherwise holds the employed hero's general id and
			// uid.
			RedHeroData red = Field.Arg.Employe;
			if(red != null)
			{
				return new EmployUse()
				{
					target_general_id = red.BattleData.GeneralID,
					target_uid = red.BattleData.Uid
				};
			}
			return null;
		}
	}

	public List<SpecialHeroData> Heros
	{
		get
		{
			// Any battle type not listed throws ArgumentOutOfRangeException.
			switch(Field.Arg.ArgType)
			{
				case EmBattleArgType.PVP:
				case EmBattleArgType.PVENormal:
				case EmBattleArgType.Tutorials:
					List<SpecialHeroData> ret = new List<SpecialHeroData>();
					foreach(var red in Field.Arg.Heros)
					{
						// Entries with GeneralID 0 are skipped, so the list holds only the ids of
						// filled entries, with no hp or sp.
						if(red.BattleData.GeneralID == 0)
						{
							continue;
						}
						SpecialHeroData entry = new SpecialHeroData()
						{
							general_id = red.BattleData.GeneralID
						};
						ret.Add(entry);
					}
					return ret;
				case EmBattleArgType.PVESpecial:
					List<SpecialHeroData> specials = new List<SpecialHeroData>();
					foreach(UIRedHeroData redgo in this.RedHeroDatas)
					{
						// Empty slots and the employed hero are left out.
						if(redgo.Data == null || redgo.Data == Field.Arg.Employe)
						{
							continue;
						}
						SpecialHeroData special = new SpecialHeroData()
						{
							general_id = redgo.Data.Data.GeneralID
						};
						// Hp and sp come from the first source that applies. A dead slot gives 0
						// and 0, and a bound node gives its Hp and its Angry truncated to int.
						// Stored data keyed by the general id string gives its saved values;
						// otherwise the hero gets HpMax and 0 sp.
						if(redgo.State == UIRedHeroData.EmUiRedHeroEffect.Dead)
						{
							special.hp = 0;
							special.sp = 0;
						}
						else if(redgo.BindNode != null)
						{
							special.hp = redgo.BindNode.Hp;
							special.sp = (int)redgo.BindNode.Angry;
						}
						else
						{
							var arg = (PVESpecialBattleArg)Field.Arg;
							string index = redgo.Data.Data.GeneralID.ToString();
							if(arg.CurData != null && arg.CurData.infos != null && arg.CurData.infos.ContainsKey(index))
							{
								special.hp = arg.CurData.infos[index].hp;
								special.sp = arg.CurData.infos[index].sp;
							}
							else
							{
								var part = (RedHeroBattleData)redgo.Data.Data;
								special.hp = (int)part.HpMax;
								special.sp = 0;
							}
						}
						specials.Add(special);
					}

					return specials;
				case EmBattleArgType.PVEBurning:
					List<SpecialHeroData> burnings = new List<SpecialHeroData>();

					// Same rules as PVESpecial, but stored values are read from selfInfo of the
					// burning argument.
					var burn = (PVEBurningArg)Field.Arg;

					foreach(UIRedHeroData redgo in this.RedHeroDatas)
					{
						if(redgo.Data == null || redgo.Data == Field.Arg.Employe)
						{
							continue;
						}
						int general_id = redgo.Data.Data.GeneralID;
						string id_str = general_id.ToString();
						SpecialHeroData special = new SpecialHeroData()
						{
							general_id = general_id
						};
						if(redgo.State == UIRedHeroData.EmUiRedHeroEffect.Dead)
						{
							special.hp = 0;
							special.sp = 0;
						}
						else if(redgo.BindNode != null)
						{
							special.hp = redgo.BindNode.Hp;
							special.sp = (int)redgo.BindNode.Angry;
						}
						else if(burn.CurData != null && burn.CurData.selfInfo != null && burn.CurData.selfInfo.ContainsKey(id_str))
						{
							special.hp = burn.CurData.selfInfo[id_str].hp;
							special.sp = burn.CurData.selfInfo[id_str].sp;
						}
						else
						{
							var part = (RedHeroBattleData)redgo.Data.Data;
							special.hp = (int)part.HpMax;
							special.sp = 0;
						}

						burnings.Add(special);
					}


					return burnings;
				default:
					throw new ArgumentOutOfRangeException();
			}

		}
	}

	public virtual int Pay
	{
		get
		{
			return 0;
		}
	}

	protected override void OnDragStart(GameObject loader)
	{
	}
	
	public override void OnDragEnd(GameObject loader, HeroData herodata, ModelConfigItem modeldata)
	{
		// A drop from a UI slot is added only if the target position is empty and the UI accepts
		// it.
		bool succ = false;
		if(UI != null && UI.PosEmpty(loader.transform.position))
		{
			BattleNode node = loader.GetComponent<BattleNode>();
			succ = UI.TryAddDragNode(herodata, node);
			if(succ)
			{
				// A manual placement stops WaitAllToBattle from placing heroes automatically
				// later.
				m_autoToBattleDisable = true;
				Data.DoSupport(Curherotype, herodata.Data);
				if(Selectbtn != null)
				{
					UIRedHeroData redbtn = Selectbtn.GetComponent<UIRedHeroData>();
					if(redbtn != null)
					{
						// Binding lets the skill button and Heros read this node's hp and angry.
						redbtn.BindNode = node;
					}
					OnAddNodeSuccess();
				}
			}
		}
		// Always clears the drag object; the third argument is true when the drop failed.
		SetDragGO(null, null, !succ);
	}

	protected virtual void OnAddNodeSuccess()
	{

	}

	/// <summary>
	/// Runs on the first auto-skill click before the battle. Unless the player has already dropped
	/// a hero, it places each unbound hero in turn. After half a second it starts the battle
	/// through OnAllAttackClick.
	/// </summary>
	IEnumerator WaitAllToBattle()
	{
		if(!m_autoToBattleDisable)
		{
			// Slots without data sort first and the rest by ascending AtkX, so heroes with smaller
			// AtkX choose slots first.
			RedHeroDatas.Sort((x1, x2) =>
			{
				if(x1.Data == null && x2.Data == null)
				{
					return 0;
				}
				if(x1.Data != null && x2.Data != null)
				{
					return x1.Data.ModelData.AtkX.CompareTo(x2.Data.ModelData.AtkX);
				}
				return x1.Data == null ? -1 : 1;
			});
			foreach(UIRedHeroData data in RedHeroDatas)
			{
				if(data.Data == null)
				{
					continue;
				}
				if(data.BindNode != null)
				{
					continue;
				}
				// A negative result means the hero's preference row has no free slot, and the hero
				// is skipped.
				int pos = GetPosLst(data.Data.ModelData.AtkX);

				if(pos < 0)
				{
					continue;
				}

				// Waiting on each placement keeps m_posFull current before the next hero picks a
				// slot.
				yield return StartCoroutine(AddNodeTo(data, pos));
			}
		}
		yield return new WaitForSeconds(0.5f);
		OnAllAttackClick(null);
	}

	/// <summary>
	/// Three preference orders over the 15 friend position indexes; GetPosLst picks one row by
	/// AtkX.
	/// </summary>
	readonly int[][] m_pos1 = new int[][]
	{
		new int[]{1, 0, 2, 4, 3, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14},
		new int[]{4, 3, 5, 1, 0, 2, 6, 7, 8, 9, 10, 11, 12, 13, 14},
		new int[]{7, 6, 8, 10, 9, 11, 4, 5, 3, 13, 12, 14, 1, 0, 2},
	};

	/// <summary>
	/// Marks taken friend positions. SummonNode always sets its slot; AddNodeTo sets it only when
	/// the add succeeds.
	/// </summary>
	readonly bool[] m_posFull = new bool[15];

	/// <summary>
	/// Returns the first free index in the chosen row, or -1 when all are taken. For example, AtkX
	/// 2.55 uses the second row and returns 4, or 3 if 4 is already taken.
	/// </summary>
	int GetPosLst(float atkX)
	{
		int[] pos = null;
		if(atkX < 2.5)
		{
			pos = m_pos1[0];
		}
		else if(atkX < 2.6)
		{
			pos = m_pos1[1];
		}
		else if(atkX >= 2.6)
		{
			pos = m_pos1[2];
		}

		if(pos != null)
		{
			for(int i = 0; i < pos.Length; i ++)
			{
				if(!m_posFull[pos[i]])
				{
					return pos[i];
				}
			}
		}

		return -1;
	}

	/// <summary>
	/// Spawns a hero at a friend position, registers it directly with the field at the row derived
	/// from its z, then marks the slot taken.
	/// </summary>
	public System.Collections.IEnumerator SummonNode(GameData.HeroData data, int pos)
	{
		Vector3 wpos = BattleField.Friendposes[pos];
		GameObject loader = (GameObject)Instantiate(NodePrefab);
		// The collider stays off while the model and AI load, so GetMoused's raycasts cannot pick
		// a half-built node.
		loader.collider.enabled = false;
		loader.transform.position = wpos;
		AvatarCreator avatar = loader.GetComponent<AvatarCreator>();
		avatar.Angle = new Vector3(0, 90, 0);
		int zscale = State == EmState.Battle ? 1 : -1;
		avatar.Scale = new Vector3(1, 1, zscale);
		yield return StartCoroutine(avatar.CreateModel(data.ModelName, false));
		if((Battle as BattleField) != null)
		{
			yield return StartCoroutine(avatar.AddAI(data.ModelData.DefaultModel));
		}
		avatar.PlayAni(EmAnimation.Idle11);
		loader.collider.enabled = true;
		BattleNodeData nodedata = BattleNodeGenerater.GetDataFrom(data);
		int row = BattleNode.GetRow(loader.transform.position.z);
		BattleNode node = loader.GetComponent<BattleNode>();
		Field.AddGenHeroNode(nodedata, row, node, false, 1);
		m_posFull[pos] = true;
	}

	/// <summary>
	/// Like SummonNode, but binds the node to the UI slot and adds it through UI.TryAddNode.
	/// Support is recorded and the slot marked taken only when that add succeeds.
	/// </summary>
	protected System.Collections.IEnumerator AddNodeTo(UIRedHeroData data, int pos)
	{
		Vector3 wpos = BattleField.Friendposes[pos];
		GameObject loader = (GameObject)Instantiate(NodePrefab, wpos, Quaternion.identity);
		loader.collider.enabled = false;
		AvatarCreator avatar = loader.GetComponent<AvatarCreator>();
		avatar.Angle = new Vector3(0, 90, 0);
		int zscale = State == EmState.Battle ? 1 : -1;
		avatar.Scale = new Vector3(1, 1, zscale);
		yield return StartCoroutine(avatar.CreateModel(data.Data.ModelName, false));
		if((Battle as BattleField) != null)
		{
			yield return StartCoroutine(avatar.AddAI(data.Data.ModelData.DefaultModel));
		}
		avatar.PlayAni(EmAnimation.Idle11);
		loader.collider.enabled = true;
		BattleNode node = loader.GetComponent<BattleNode>();
		data.BindNode = node;
		bool added = UI.TryAddNode(data.Data, node);
		if(added)
		{
			Data.DoSupport(Curherotype, data.Data.Data);
			m_posFull[pos] = true;
		}
	}

	public bool AutoSkill
	{
		get;
		private set;
	}

	internal void OnSkillAutoBtnClick()
	{
		// AutoSkill toggles on every click. Only the first click before the battle starts also
		// runs auto-placement, and setting m_autoskillfirst also ends drag repositioning.
		AutoSkill = !AutoSkill;
		if(Battle.GameStart)
		{
			return;
		}
		if(m_autoskillfirst)
		{
			return;
		}
		m_autoskillfirst = true;
		StartCoroutine(WaitAllToBattle());
	}

	internal virtual void OnAllAttackClick(GameObject go)
	{
		if(UI == null)
		{
			return;
		}

		// The battle starts only with at least one non-building node on the left; otherwise a tip
		// is shown.
		if(HaveNode())
		{
			UI.StartBattle();
			HideAllAtkBtn();
		}
		else
		{
			GameUIManager.ShowTipWord("我军没有将士上场，无法全军出击");
		}
	}

	bool HaveNode()
	{
		foreach(BattleNode node in ((BattleField)Field).Nodes)
		{
			// Building entries are matched by node name and don't count as placed heroes.
			if(node.IsLeft && !BattleField.Building.Contains(node.name))
			{
				return true;
			}
		}
		return false;
	}

	void HideAllAtkBtn()
	{
		// Called both when the battle starts and when the pre-battle countdown reaches zero.
		Destroy(Allatk);
		Destroy(Pretime);
		Destroy(AllToBattle);
	}

	/// <summary>
	/// isgame selects the in-battle timer TimeGo; otherwise the pre-battle countdown Pretime is
	/// used. Each is activated on demand, shows time, and hides at zero or below. When the
	/// countdown hits zero, the attack buttons are also removed.
	/// </summary>
	public sealed override void SetTime(int time, bool isgame)
	{
		if(isgame)
		{
			if(TimeGo != null)
			{
				if(!TimeGo.activeInHierarchy)
				{
					TimeGo.SetActive(true);
				}
				UIImageLabel label = TimeGo.GetComponentInChildren<UIImageLabel>();
				if(label == null)
				{
					return;
				}
				label.Text = time.ToString();
				if(time <= 0)
				{
					TimeGo.SetActive(false);
				}
			}
		}
		else
		{
			if(Pretime != null)
			{
				if(!Pretime.activeInHierarchy)
				{
					Pretime.SetActive(true);
				}
				UIImageLabel label = Pretime.GetComponentInChildren<UIImageLabel>();
				if(label == null)
				{
					return;
				}
				label.Text = time.ToString();
				if(time <= 0)
				{
					Pretime.SetActive(false);
					HideAllAtkBtn();
				}
			}
		}
	}

	internal void OnPauseBtnClick(GameObject sender)
	{
		// Pause is ignored while a skill plays or after the game ends.
		if(Field.IsSkilling || Field.GameOver)
		{
			return;
		}
		GameUIManager cc = AppRoot.GetInstance<GameUIManager>();
		cc.ShowBattleMask();
	}

	internal void OnGiveUpBtnClick(GameObject go)
	{
		if(UI != null)
		{
			UI.GiveUp();
		}
	}

	internal void OnSkillBtnClick(GameObject sender)
	{
		if(!Battle.GameStart)
		{
			return;
		}
		UIRedHeroData data = sender.GetComponent<UIRedHeroData>();
		// A skill needs a started battle and a living bound node that is free to move and attack.
		if(data.BindNode == null || data.BindNode.Hp <= 0)
		{
			return;
		}
		if(data.BindNode.CantMove > 0 || data.BindNode.CantAtt > 0)
		{
			return;
		}
		AINormalHero node = data.BindNode.GetComponentInChildren<AINormalHero>();
		BattleField field = (BattleField)Battle;
		if(node.Skillable && !field.IsSkilling)
		{
			data.SetAnim();
			OnSkill();
			data.ClearAngry();
			node.HandSkill();
			// HurtAction on the node's root is disabled once the hand skill is triggered.
			HurtAction action = node.transform.root.gameObject.GetComponent<HurtAction>();
			action.enabled = false;
		}
	}

	protected virtual void OnSkill()
	{

	}

	public virtual Vector3 GetLbitemPos()
	{
		if(LbItemCount != null)
		{
			return LbItemCount.transform.position;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// True while any black hero entry still has a Count above zero, or any red slot holds a hero
	/// that is not dead.
	/// </summary>
	public bool CanOperate()
	{
		foreach(UIHeroData data in BlackHeroDatas)
		{
			if(data.Data == null)
			{
				continue;
			}
			BlackHeroBattleData blackdata = (BlackHeroBattleData)data.Data.Data;
			if((int)blackdata.Count > 0)
			{
				return true;
			}
		}
		foreach(UIRedHeroData data in RedHeroDatas)
		{
			if(data.State != UIRedHeroData.EmUiRedHeroEffect.Dead && data.Data != null)
			{
				return true;
			}
		}
		return false;
	}

	public virtual void HideTopUI()
	{

	}

	public virtual void ShowTopUI()
	{

	}

	internal virtual void Update()
	{
		Reposition();
	}

	private bool m_needwait;

	private bool m_redraging;

	private GodViewBehivor m_god;
	private CameraDrag m_drag;
	private Vector3 m_existpos;

	/// <summary>
	/// Lets the player re-drag already placed left nodes before the battle. It is off while time is
	/// paused, in tutorials, for the two listed PVENormal child ids, once the battle starts or
	/// ends, and after auto-placement begins.
	/// </summary>
	void Reposition()
	{
		if(Time.timeScale <= 0)
		{
			return;
		}

		if(Field.Arg.ArgType == EmBattleArgType.Tutorials)
		{
			return;
		}
		if(Field.Arg.ArgType == EmBattleArgType.PVENormal)
		{
			string id = ((PVEBattleArg)Field.Arg).ChildID;
			if(id == "10110001" || id == "10110002")
			{
				return;
			}
		}

		if(Battle.GameStart || Battle.GameOver || m_autoskillfirst)
		{
			return;
		}
		// Mouse release is handled before the focus check, so a drag still ends if the UI gains
		// focus mid-drag.
		if(Input.GetMouseButtonUp(0))
		{
			if(m_redraging)
			{
				if(UI.Grid.Posable)
				{
					Vector3 gridpos = UI.Grid.GridPos;
					// If another node occupies the target cell, the two swap: that node moves to
					// the dragged node's starting position, and both rows are recomputed from z.
					GameObject existgo = GetMoused(gridpos);
					if(existgo != null)
					{
						existgo.transform.position = m_existpos;
						BattleNode node = existgo.GetComponent<BattleNode>();
						if(node != null)
						{
							node.Row = BattleNode.GetRow(node.transform.position.z);
						}
					}
					DragGo.transform.position = gridpos;
					BattleNode redragnode = DragGo.GetComponent<BattleNode>();
					if(redragnode != null)
					{
						redragnode.Row = BattleNode.GetRow(redragnode.transform.position.z);
					}
				}
				else
				{
					// On an invalid cell, the dragged node returns to where it started.
					DragGo.transform.position = m_existpos;
				}
				SetDragGO(null, null, false);
				m_redraging = false;
				Draging = false;
				m_drag.Lock = false;
				m_needwait = true;
			}
		}
		GameUIManager ccmgr = AppRoot.GetInstance<GameUIManager>();
		if(ccmgr == null || ccmgr.Fouced)
		{
			return;
		}
		if(Input.GetMouseButtonDown(0))
		{
			if(!m_redraging)
			{
				// Pressing on a placed node starts a re-drag. Its position is remembered for a
				// swap or a return, and camera dragging is locked.
				Vector3 wmpos = m_god.MousePoint.MouseWorldPoint;
				GameObject go = GetMoused(wmpos);
				if(go != null)
				{
					BattleNode node = go.GetComponent<BattleNode>();
					ModelConfigItem mdata = ConfigManager.GetConfig<ModelConfigItem>(node.OriData.CfgID);
					SetDragGO(go, mdata, false);
					m_redraging = true;
					m_drag.Lock = true;
					Draging = true;
					m_existpos = go.transform.position;
					DragFromUI = false;
				}
			}
		}
		if(DragGo != null)
		{
			// The dragged node follows the mouse only while the god-view camera reports it in
			// view.
			if(m_redraging && m_god.InCam)
			{
				DragGo.transform.position = m_god.MousePoint.MouseWorldPoint;
			}
		}
	}
	

	/// <summary>
	/// Returns the left, non-building node in the row containing pos, or null. Only rows 0 to 2
	/// count. z is snapped to the row's center, and a ray is cast straight down from height 10,
	/// skipping the dragged object.
	/// </summary>
	GameObject GetMoused(Vector3 pos)
	{
		int row = BattleNode.GetRow(pos.z);
		if(row >= 0 && row < 3)
		{
			pos.z = BattleNode.GetRowPos(row);
			RaycastHit[] hits = Physics.RaycastAll(new Vector3(pos.x, 10, pos.z), new Vector3(0, -1, 0));
			foreach(RaycastHit hit in hits)
			{
				GameObject go = hit.collider.gameObject;
				if(go == DragGo)
				{
					continue;
				}
				BattleNode node = go.GetComponent<BattleNode>();
				if(node != null && node.IsLeft && !BattleField.Building.Contains(node.name))
				{
					Debug.Log(go.name);
					return go;
				}
			}
		}
		return null;
	}

	public virtual bool AllowPos(int x, int z)
	{
		return true;
	}

	/// <summary>
	/// m_god and m_drag come from the main camera and are used by Reposition, so Awake must run
	/// before Update.
	/// </summary>
	internal override void Awake()
	{
		base.Awake();
		m_god = Camera.main.GetComponent<GodViewBehivor>();
		m_drag = m_god.GetComponent<CameraDrag>();
	}
}
