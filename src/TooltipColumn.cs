/*
 * Gathers what one hovered element's tooltip should show, and in InitTooltipData (an override from
 * TooltipMouseOver) passes type, position, text and payload to the shared TooltipManager found
 * under Anchor. The text is a string-table entry with an optional suffix appended. The payload
 * must match the type the manager casts it to for nType. The position follows the mouse unless
 * SetCorrectionPos chose the Formation entry, which pins the tooltip to a fixed spot.
 */
using System.Collections.Generic;
using UnityEngine;

public class TooltipColumn : TooltipMouseOver
{
	public int nStringID;

	public string strData;

	public object objData;

	public Constant.TOOLTIP_TYPE nType;

	public string strValue;

	private Vector3 vCorrectionPos = new Vector3(10f, 0f, -100f);

	public Dictionary<string, Vector3> dictToolPosition = new Dictionary<string, Vector3>();

	public float fMarginX = 50f;

	public float fMarginY = -10f;

	public UIWidget.Pivot pivot = UIWidget.Pivot.Top;

	protected override void Awake()
	{
		// If Anchor or TooltipPublic is missing, the exception is swallowed and goTooltip and both
		// timings stay as they were. The position table below is still filled.
		try
		{
			this.goTooltip = GameObject.Find("Anchor").transform.FindChild("TooltipPublic").GetComponent<TooltipManager>();
			this.fAppearTime = 1f;
			this.fDisappearTime = 0.5f;
		}
		catch
		{
		}
		// Dictionary.Add throws on a repeated key, so each key may appear only once here.
		this.dictToolPosition.Add("EnergySetter", new Vector3(70f, 0f, -200f));
		this.dictToolPosition.Add("NaviMain", new Vector3(0f, 40f, -20f));
		this.dictToolPosition.Add("NaviNews", new Vector3(0f, 40f, -20f));
		this.dictToolPosition.Add("NaviTeamManage", new Vector3(0f, 40f, -20f));
		this.dictToolPosition.Add("NaviTraining", new Vector3(0f, 40f, -20f));
		this.dictToolPosition.Add("NaviPvP", new Vector3(0f, 40f, -20f));
		this.dictToolPosition.Add("NaviPrize", new Vector3(0f, 40f, -20f));
		this.dictToolPosition.Add("NaviTour", new Vector3(0f, 40f, -20f));
		this.dictToolPosition.Add("NaviTrade", new Vector3(0f, 40f, -20f));
		this.dictToolPosition.Add("NaviFacility", new Vector3(0f, 40f, -20f));
		this.dictToolPosition.Add("NaviShop", new Vector3(0f, 40f, -20f));
		this.dictToolPosition.Add("NaviFianance", new Vector3(0f, 40f, -20f));
		this.dictToolPosition.Add("NaviClub", new Vector3(0f, 40f, -20f));
		this.dictToolPosition.Add("NaviAchievement", new Vector3(-30f, 40f, -20f));
		this.dictToolPosition.Add("GiftButton", new Vector3(-50f, 0f, -20f));
		this.dictToolPosition.Add("SquadRolePosition", new Vector3(70f, 0f, -200f));
		this.dictToolPosition.Add("MainRolePosition", new Vector3(50f, 0f, -200f));
		this.dictToolPosition.Add("Formation", new Vector3(-10f, 232f, -200f));
	}

	private void Start()
	{
	}

	public override void InitTooltipData()
	{
		Vector3 vTooltipPos = Vector3.zero;
		Vector3 mousePosition = Input.mousePosition;
		// This shifts the mouse position so the screen centre is 0,0. On a 1024x768 screen, a
		// mouse at 612,484 becomes 100,100. Ignoring NGUI's half-pixel offset, the default margins
		// then place the tooltip at 150,90.
		mousePosition.x -= Screen.width * 0.5f;
		mousePosition.y -= Screen.height * 0.5f;
		Vector3 vPixelPos = NGUIMath.ApplyHalfPixelOffset(mousePosition);
		vTooltipPos.x = vPixelPos.x + this.fMarginX;
		vTooltipPos.y = vPixelPos.y + this.fMarginY;
		vTooltipPos.z = -500f;
		// Only the Formation entry can match here, because vCorrectionPos equals it only after
		// SetCorrectionPos("Formation"). In that case the fixed position replaces the mouse-based
		// one.
		if (this.dictToolPosition.ContainsKey("Formation") && this.dictToolPosition["Formation"] == this.vCorrectionPos)
		{
			vTooltipPos = this.vCorrectionPos;
		}
		Vector3 vPos = vTooltipPos;
		string strData = null;
		// With ID 0 the text starts as null. Appending strValue to null yields just strValue, and
		// with neither set, null is passed on.
		if (this.nStringID != 0)
		{
			strData = Singleton<StringTable>.UniqueInstance.GetString(this.nStringID);
		}
		if (this.strValue != null)
		{
			strData += this.strValue;
		}
		// Only the plain tooltip panel has an adjustable pivot.
		if (this.nType == Constant.TOOLTIP_TYPE.TOOLTIP_NORMAL)
		{
			this.goTooltip.SetPivot(this.pivot);
		}
		this.goTooltip.SetTooltipType(this.nType, vPos, strData, this.objData);
	}

	public void SetTooltipData(object _objData)
	{
		this.objData = _objData;
	}

	public void SetTooltipColumnData(string strData)
	{
		this.strValue = strData;
	}

	public void SetTooltipType(Constant.TOOLTIP_TYPE nValue)
	{
		this.nType = nValue;
	}

	public void SetTooltipStringID(int nID)
	{
		this.nStringID = nID;
	}

	public void SetCorrectionPos(string strKey)
	{
		// An unknown key leaves the current correction position unchanged.
		if (this.dictToolPosition.ContainsKey(strKey))
		{
			this.vCorrectionPos = this.dictToolPosition[strKey];
		}
	}
}
