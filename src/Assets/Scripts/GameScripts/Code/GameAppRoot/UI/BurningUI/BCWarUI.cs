/*
 * Confirmation popup for a refresh. Show states the price and today's count. The confirm button
 * re-enables the UI and main cameras, then has the sibling "stage" panel refresh before closing.
 */
using UnityEngine;

public class BcWarUI : PopUIPanel
{
    
    private NetworkManager m_net;

    /// <summary>
    /// Fetched from AppRoot on first access and cached afterwards.
    /// </summary>
    public NetworkManager Network
    {
        get
        {
            if (m_net == null)
            {
                m_net = AppRoot.GetInstance<NetworkManager>();
            }
            return m_net;
        }
    }
    public UILabel Label;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public int num { get; set; }



    public void Show(string count)
    {
        num = int.Parse(count);
        // The price is count*10 + 20, so count 3 gives 50. The text shows the count out of 10.
        string dimand = (int.Parse(count) * 10 + 20).ToString();
        Label.text = "刷新驿站货物需要消耗" + dimand + "个军饷是否刷新(今日已刷新" + count + "/10次)";
    }

    public void BtnClick()
    {
        GameObject UiCam = GameObject.Find("UI/Camera");
        GameObject MainCam = GameObject.Find("MainCamera");

        UiCam.GetComponent<Camera>().enabled = true;

        MainCam.GetComponent<Camera>().enabled = true;

        Restart();
    }
    /// <summary>
    /// Finds Stagecontrl on a child named "stage" under this panel's parent.
    /// </summary>
    public void Restart()
    {
        Stagecontrl panel = ObjectHelp.GetChildComponent<Stagecontrl>(transform.parent, "stage");

        panel.OnRes();
        Close();
    }



}
