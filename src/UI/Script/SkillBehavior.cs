/*
 * Runs one skill effect from setup to teardown. SetSkillData stores the caster and target, and
 * switches FindObjTagName to rightTeam when the caster is tagged leftTeam. Start records the local
 * offset, sets the child sprite animation's loop and destroy flags, and subscribes
 * EffectManager.EffectEnd to NotifyEvery. PlayEnd raises NotifyEvery with caster, target and this
 * object, unsubscribes, and then destroys the whole hierarchy.
 */
using UnityEngine;

public class SkillBehavior : MonoBehaviour
{
	public delegate void EffectDelegate(GameObject belong, GameObject target, GameObject selfObj);

	protected bool IsLoop = false;

	public GameObject TargetTrans;
	protected GameObject BelongTrans;
	protected Transform MyTrans;

	/// <summary>
	/// 是否执行完毕过
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public bool IsOver = false;

	public event EffectDelegate NotifyEvery;
    protected bool IsOnceDestroy = true;
	/// <summary>
	/// 攻击图相对人物位置偏移
	/// </summary>
	protected Vector3 effectOffset;

	protected Vector3 imgSize;

	protected string FindObjTagName = "leftTeam";

	public void SetSkillData(GameObject belong, GameObject target)
	{
		BelongTrans = belong;
		TargetTrans = target;
		if (belong.tag == "leftTeam")
		{
			FindObjTagName = "rightTeam";
		}
	}
	public void Start() 
	{
		effectOffset = transform.localPosition;
		
		MySpriteAnimation mya = this.GetComponentInChildren<MySpriteAnimation>();
        mya.DestroyOnEnd = IsOnceDestroy;
		mya.loop = IsLoop;

		UISprite img = GetComponentInChildren<UISprite>();
		// MakePixelPerfect runs before the scale is read, so imgSize holds the sprite's
		// pixel-perfect scale.
		img.MakePixelPerfect();
		imgSize = img.transform.localScale;
		BulidListerByEffect();
	}
	EffectManager EffManager;
	/// <summary>
	/// 生成对象监听
	/// </summary>
	private void BulidListerByEffect()
	{
		EffManager = AppRoot.GetInstance<EffectManager>();
		NotifyEvery += EffManager.EffectEnd;
	}

	public void PlayEnd()
	{
		IsOver = true;
	    NotifyEvery(BelongTrans, TargetTrans, gameObject);
		// Unsubscribing right after the single notification keeps EffectEnd from being called
		// twice for this effect.
		NotifyEvery -= EffManager.EffectEnd;

		if (IsOver)
		{
		    // Destroys transform.root, so the parents of the effect are removed as well.
		    Object.Destroy(transform.root.gameObject);
		}
	}

	public void DestroySelf()
	{
		PlayEnd();
	}
}
