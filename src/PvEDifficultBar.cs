/*
 * Sets a difficulty bar's sprite from the selected continent id and its fill from a difficulty
 * number. Continent ids map to the sprites difficulty1 to difficulty7, and difficulty 2 to 5 map
 * to 0.4 to 1.0 fill in steps of 0.2.
 */
using UnityEngine;

public class PvEDifficultBar : MonoBehaviour
{
	public 	UISprite 		spriteBar;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	//난이도 적용
	public void SetDifficult(int _nDifficult)
	{
		// The continent id is cast straight to the gauge enum; an id matching none of the cases
		// leaves spriteNum null.
		Constant.PVE_GAUGECOLOR eGaugeNum = (Constant.PVE_GAUGECOLOR)Singleton<UserManager>.UniqueInstance.PveInfo.SelectedContientId;
		
		string spriteNum = null;
		
		switch(eGaugeNum)
		{
		    case Constant.PVE_GAUGECOLOR.ASIA1_LEVEL1:
		        spriteNum = "difficulty1";
		        break;
		    case Constant.PVE_GAUGECOLOR.ASIA2_LEVEL2:
		        spriteNum = "difficulty2";
		        break;
		    case Constant.PVE_GAUGECOLOR.AFRICA_LEVEL3:
		        spriteNum = "difficulty3";
		        break;
		    case Constant.PVE_GAUGECOLOR.AMERICA1_LEVEL4:
		        spriteNum = "difficulty4";
		        break;
		    case Constant.PVE_GAUGECOLOR.AMERICA2_LEVEL5:
		        spriteNum = "difficulty5";
		        break;
		    case Constant.PVE_GAUGECOLOR.EUROPE1_LEVEL6:
		        spriteNum = "difficulty6";
		        break;
		    case Constant.PVE_GAUGECOLOR.EUROPE2_LEVEL7:
		        spriteNum = "difficulty7";
		        break;
		}
		
		
		float fGauge = 0.0f;
		
		// Difficulty 5 fills the bar and each step down removes 0.2; 1 and every value outside 2
		// to 5, including 0 and negatives, gives 0.2.
		if(_nDifficult == 5)
		{
		    fGauge = 1.0f;
		}
		else if(_nDifficult == 4)
		{
		    fGauge = 0.8f;
		}
		else if(_nDifficult == 3)
		{
		    fGauge = 0.6f;
		}
		else if(_nDifficult == 2)
		{
		    fGauge = 0.4f;
		}
		else
		{
		    fGauge = 0.2f;
		}
		
		
		spriteBar.spriteName	= spriteNum;
		spriteBar.fillAmount	= fGauge;
	}
}
