/*
 * Shows a condition value as one of five bands, each with its own background, label colour, marker
 * line and matching large icon. SetTooltipData resets all five slots to the unselected look, picks
 * a band from the value and highlights it. It then fits the fixed-size box inside the limits given
 * to SetCorrectionPos.
 */
using UnityEngine;

public class TooltipCondition : MonoBehaviour
{
	/// <summary>
	/// These values index spriteBGSelect, labelCondition and spriteLine, so all three arrays must
	/// keep the same best-to-worst order.
	/// </summary>
	private enum CONDITION_INDEX
	{
		CON_IDX1,
		CON_IDX2,
		CON_IDX3,
		CON_IDX4,
		CON_IDX5
	}

	public UILabel labelTitle;

	public UISprite spriteBest;

	public UISprite spriteGood;

	public UISprite spriteNormal;

	public UISprite spritePoor;

	public UISprite spriteWorst;

	public UILabel labelBest;

	public UILabel labelGood;

	public UILabel labelNormal;

	public UILabel labelPoor;

	public UILabel labelWorst;

	public UISprite spriteLine1;

	public UISprite spriteLine2;

	public UISprite spriteLine3;

	public UISprite spriteLine4;

	public UISprite spriteLine5;

	public UISprite spriteCondition;

	public UISprite[] spriteBGSelect;

	public UILabel[] labelCondition;

	public UISprite[] spriteLine;

	public TooltipCorrectionPos correctionPos;

	private bool bFirstCreate = true;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void InitConditionArray()
	{
		// The arrays are built only once from the inspector fields, so reassigning those fields
		// afterwards does not reach the arrays.
		if (this.bFirstCreate)
		{
			this.spriteBGSelect = new UISprite[]
			{
				this.spriteBest,
				this.spriteGood,
				this.spriteNormal,
				this.spritePoor,
				this.spriteWorst
			};
			this.labelCondition = new UILabel[]
			{
				this.labelBest,
				this.labelGood,
				this.labelNormal,
				this.labelPoor,
				this.labelWorst
			};
			this.spriteLine = new UISprite[]
			{
				this.spriteLine1,
				this.spriteLine2,
				this.spriteLine3,
				this.spriteLine4,
				this.spriteLine5
			};
			this.bFirstCreate = false;
		}
	}

	private void InitConditionData()
	{
		this.InitConditionArray();
		// Every call clears all five slots so that only the newly chosen band stays highlighted.
		for (int i = 0; i < 5; i++)
		{
			this.spriteBGSelect[i].spriteName = "textbox_bg";
			this.labelCondition[i].color = Color.white;
			this.spriteLine[i].gameObject.SetActive(false);
		}
	}

	public void SetTooltipData(string strTitle, byte nValue)
	{
		this.labelTitle.text = strTitle;
		this.InitConditionData();
		if (nValue < 0 || nValue > 100)
		{
			Debug.LogWarning(string.Format("TooltipCondition Value is Invalid : {0} ", nValue));
			nValue = 0;
		}
		TooltipCondition.CONDITION_INDEX index;
		string spriteName;
		// The bands are 80-100, 60-79, 40-59, 20-39 and 0-19. A value above 100 is logged and
		// treated as 0, so it lands in the last band. For example, 65 selects the second slot and
		// con2_l.
		if (nValue >= 80)
		{
			index = TooltipCondition.CONDITION_INDEX.CON_IDX1;
			spriteName = "con1_l";
		}
		else if (nValue >= 60)
		{
			index = TooltipCondition.CONDITION_INDEX.CON_IDX2;
			spriteName = "con2_l";
		}
		else if (nValue >= 40)
		{
			index = TooltipCondition.CONDITION_INDEX.CON_IDX3;
			spriteName = "con3_l";
		}
		else if (nValue >= 20)
		{
			index = TooltipCondition.CONDITION_INDEX.CON_IDX4;
			spriteName = "con4_l";
		}
		else
		{
			index = TooltipCondition.CONDITION_INDEX.CON_IDX5;
			spriteName = "con5_l";
		}
		this.spriteBGSelect[(int)index].spriteName = "textbox_bg_activate";
		this.labelCondition[(int)index].color = Color.yellow;
		this.spriteLine[(int)index].gameObject.SetActive(true);
		this.spriteCondition.spriteName = spriteName;
		if (this.correctionPos)
		{
			// The panel is always taken as 222x140, and the X correction of 75 is added after
			// clamping.
			this.correctionPos.SetRectTopLeft(222f, 140f);
			this.correctionPos.CheckIntersectRect(0, 75f, 0f);
		}
	}

	public void SetCorrectionPos(float fLeft, float fTop, float fRight, float fBottom)
	{
		if (this.correctionPos)
		{
			this.correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
		}
	}
}
