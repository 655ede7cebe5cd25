/*
 * Shows the second skill as unlocked from grade 2 and the third from grade 6; below that, the
 * locked object (index 0) is shown, with an unlock hint and the name copied from the next label.
 */
using UnityEngine;

public class HeroSkillSet:MonoBehaviour{
	public GameObject[] Skill2;
	public GameObject[] Skill3;
	public UILabel[] Lab_des;
    public UILabel[] Lab_name;

	//根据英雄进阶显示技能
	public void SetSkillShow(int grade) {
	    if (grade >= 6) {
	        Skill3[0].SetActive(false);
	        Skill3[1].SetActive(true);
	    }else{
	        Skill3[0].SetActive(true);
	        Skill3[1].SetActive(false);
	        Lab_des[2].text="武将进阶到紫色解锁";
	        Lab_name[2].text=Lab_name[3].text;
	    }
    
	    if (grade >= 2) { //黄色
	        Skill2[0].SetActive(false);
	        Skill2[1].SetActive(true);
	    }else{
	        Skill2[0].SetActive(true);
	        Skill2[1].SetActive(false);
	        Lab_des[0].text="武将进阶到黄色解锁";
	        Lab_name[0].text=Lab_name[1].text;
	    }
	}
}
