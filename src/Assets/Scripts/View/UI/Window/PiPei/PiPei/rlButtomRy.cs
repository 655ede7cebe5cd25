using UnityEngine;

public class rlButtomRy : MonoBehaviour {

    public UILabel Lab_paiming;
    public UILabel Lab_duanwei;
    public UILabel Lab_name;
    public UILabel Lab_zhangong;
    public UISprite Spr_duanwei;
    public UISprite Spr_duanwei2;

    public void Show(RankingListRes obj) {
        //这里是排名
        if (obj.myRank != -1) {
            Lab_paiming.text = obj.myRank.ToString();
        } else {
            Lab_paiming.text = "未入榜";
        }

        //这里是段位
        Lab_duanwei.text = GetMyDuanwei(obj.tokens);
        //这里是玩家名
        Lab_name.text = PlayerData.Name;
        //这里是战功
        Lab_zhangong.text = obj.tokens.ToString();

        Spr_duanwei.spriteName = GetDuanwei(obj.tokens);
        Spr_duanwei2.spriteName = GetDuanwei2(obj.tokens);
        switch (Spr_duanwei.spriteName) {
            case "S_士兵":
            case "S_校尉":
            case "S_偏将":
                Spr_duanwei2.transform.localPosition = Spr_duanwei.transform.localPosition + new Vector3(2, -5, 0);
                break;
            case "S_将军":
            case "S_大将军":
                Spr_duanwei2.transform.localPosition = Spr_duanwei.transform.localPosition + new Vector3(2, -12, 0);
                break;
            default:
                Spr_duanwei2.enabled = false;
                break;
        }
        Spr_duanwei.MakePixelPerfect();
        Spr_duanwei2.MakePixelPerfect();
    }

    private string GetMyDuanwei(int token) {
        if (token <= 129) {
            return "勇者";
        } else if (token <= 159) {
            return "执杖兵";
        } else if (token <= 189) {
            return "御林军";
        } else if (token <= 219) {
            return "百夫长";
        } else if (token <= 249) {
            return "千夫长";
        } else if (token <= 309) {
            return "步兵校尉";
        } else if (token <= 379) {
            return "长水校尉";
        } else if (token <= 459) {
            return "中垒校尉";
        } else if (token <= 549) {
            return "屯骑校尉";
        } else if (token <= 699) {
            return "越骑校尉";
        } else if (token <= 799) {
            return "羽林偏将";
        } else if (token <= 949) {
            return "灭寇偏将";
        } else if (token <= 1099) {
            return "虎贲偏将";
        } else if (token <= 1249) {
            return "绥南偏将";
        } else if (token <= 1499) {
            return "威烈偏将";
        } else if (token <= 1649) {
            return "奉义将军";
        } else if (token <= 1799) {
            return "车骑将军";
        } else if (token <= 1949) {
            return "虎贲将军";
        } else if (token <= 2099) {
            return "镇南将军";
        } else if (token <= 2499) {
            return "镇东将军";
        } else if (token <= 2699) {
            return "骠骑大将军";
        } else if (token <= 2949) {
            return "威武大将军";
        } else if (token <= 3199) {
            return "辅国大将军";
        } else if (token <= 3499) {
            return "护国大将军";
        } else if (token <= 3999) {
            return "镇国大将军";
        } else {
            return "神威王";
        }
    }
    private string GetDuanwei(int rongyu) {
        if (rongyu <= 249) {
            return "S_士兵";
        } else if (rongyu <= 699) {
            return "S_校尉";
        } else if (rongyu <= 1499) {
            return "S_偏将";
        } else if (rongyu <= 2499) {
            return "S_将军";
        } else if (rongyu <= 3999) {
            return "S_大将军";
        } else if (rongyu >= 4000) {
            return "S_王";
        }
        return "S_士兵";
    }
    private string GetDuanwei2(int rongyu) {
        if (rongyu <= 129) {
            return "S_1";
        } else if (rongyu <= 159) {
            return "S_2";
        } else if (rongyu <= 189) {
            return "S_3";
        } else if (rongyu <= 219) {
            return "S_4";
        } else if (rongyu <= 249) {
            return "S_5";
        } else if (rongyu <= 309) {
            return "S_1";
        } else if (rongyu <= 379) {
            return "S_2";
        } else if (rongyu <= 459) {
            return "S_3";
        } else if (rongyu <= 549) {
            return "S_4";
        } else if (rongyu <= 699) {
            return "S_5";
        } else if (rongyu <= 799) {
            return "S_1";
        } else if (rongyu <= 949) {
            return "S_2";
        } else if (rongyu <= 1099) {
            return "S_3";
        } else if (rongyu <= 1249) {
            return "S_4";
        } else if (rongyu <= 1499) {
            return "S_5";
        } else if (rongyu <= 1649) {
            return "S_1";
        } else if (rongyu <= 1799) {
            return "S_2";
        } else if (rongyu <= 1949) {
            return "S_3";
        } else if (rongyu <= 2099) {
            return "S_4";
        } else if (rongyu <= 2499) {
            return "S_5";
        } else if (rongyu <= 2699) {
            return "S_1";
        } else if (rongyu <= 2949) {
            return "S_2";
        } else if (rongyu <= 3199) {
            return "S_3";
        } else if (rongyu <= 3499) {
            return "S_4";
        } else if (rongyu <= 3999) {
            return "S_5";
        }
        return "S_1";

    }
}
