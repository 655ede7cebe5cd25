/*
 * Holds inspector references and state for a turntable screen: hero and point objects, camera,
 * text and effect objects, lengths, times, prize prefabs by type, label lists and the server
 * result objects. No methods are declared here.
 */
using GameData;
using System.Collections.Generic;
using SerData;
using UnityEngine;
using LingKingLib;

public class TableField : MonoBehaviour {

    public GameObject Heros;
    public GameObject Point;
    public GameObject TableCam;
    public GameObject TextObj;
    public GameObject EffObj;

    public int HeroLen;
    public int PointLen;

    public float HeroTime;
    public float PointTime;

    public int Htest;
    public int Ptest;

    public AudioSource aSource;

    public List<Transform> TransLst = new List<Transform>();
    public List<UILabel> LabelLst = new List<UILabel>();

    private int CreateRoleCount = 0;

    //判断位置坐标是否设置
    private bool isSetPos = false;
    //判断转盘是否跑完了(停在正中间)
    private bool isPushTable;

    List<string> HeroLst = new List<string>();
    List<string> HeroNameLst = new List<string>();
    
    public GameObject PriceItem;
    public GameObject PriceEquip;
    public GameObject PriceGold;
    public GameObject PriceWine;
    public GameObject PriceYuanBao;

    List<PriceInfo> PriceLst = new List<PriceInfo>();

    TableManager zpData;

    private ZpPriceRes priceRes;
    //轮盘拉霸停止后位置编号
    private ZpRes zpRes = new ZpRes();
    //存储数字
    List<int> RandomLst = new List<int>();

    public TableUIPlane TbUIPlane;

    /// <summary>
    /// Starts as true.
    /// </summary>
    public bool isRunTable = true;
   
}
/// <summary>
/// Pairs a prize GameObject with its PriceType and display name.
/// </summary>
class PriceInfo
{
    public GameObject obj;
    public PriceType pt;
    public string name;
}
