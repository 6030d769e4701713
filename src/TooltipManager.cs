/*
 * Owns one panel per tooltip type and shows the right one for each request. Awake gives every
 * panel's correction component the screen limits for the current scene. SetTooltipType then moves
 * the whole manager to the requested position, fills that type's panel with the text and a payload
 * cast to the type it expects, and activates the panel. Switching to a different type first hides
 * every panel, while repeating the same type refills the visible panel in place.
 */
using UnityEngine;

public class TooltipManager : MonoBehaviour
{
	public TooltipBase goBase;

	public TooltipTitleContents goTitleContents;

	public TooltipPlayerInformation goPlayerBasicInfo;

	public TooltipRating goRating;

	public TooltipRoles goRole;

	public TooltipPlayerScore goPlayerScore;

	public TooltipSquadSkill goSkill;

	public TooltipStatus goStatus;

	public TooltipNational goNational;

	public TooltipLeagueInfo goLeague;

	public TooltipFinanceEquip goFinanceEquip;

	public TooltipFinance goFinance;

	public TooltipCondition goCondition;

	public TooltipContractFee goContractFee;

	public TooltipResetAttributePoint goResetAttributePoint;

	private GameObject[] aToolGameObj;

	private Constant.TOOLTIP_TYPE nOldType;

	private void Awake()
	{
		// In the Match scene, the tooltip may go further down than in other scenes, and its top
		// limit is 300 instead of 287.5.
		if (Application.loadedLevelName != "Match")
		{
			this.SetCorrctionPos(-380f, 287.5f, 380f, -238.5f);
		}
		else
		{
			this.SetCorrctionPos(-380f, 300f, 380f, -355.5f);
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void SetCorrctionPos(float fLeft, float fTop, float fRight, float fBottom)
	{
		// The plain and title-contents panels always get a top limit of 420, whatever top the
		// scene passes in.
		this.goBase.correctionPos.SetLimitValue(fLeft, 420f, fRight, fBottom);
		this.goTitleContents.correctionPos.SetLimitValue(fLeft, 420f, fRight, fBottom);
		this.goPlayerBasicInfo.correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
		this.goRating.correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
		this.goRole.correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
		this.goPlayerScore.correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
		this.goSkill.correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
		this.goStatus.correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
		this.goNational.correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
		this.goLeague.correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
		this.goFinanceEquip.correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
		this.goFinance.correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
		this.goCondition.correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
		this.goContractFee.correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
		this.goResetAttributePoint.correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
	}

	public void InitArrayGameObject()
	{
		// The array is built lazily, once. Its order must match the TOOLTIP_TYPE values, because
		// SetTooltipType activates aToolGameObj[(int)nType].
		if (this.aToolGameObj == null)
		{
			this.aToolGameObj = new GameObject[]
			{
				this.goBase.gameObject,
				this.goTitleContents.gameObject,
				this.goPlayerBasicInfo.gameObject,
				this.goRating.gameObject,
				this.goRole.gameObject,
				this.goPlayerScore.gameObject,
				this.goSkill.gameObject,
				this.goStatus.gameObject,
				this.goNational.gameObject,
				this.goLeague.gameObject,
				this.goFinanceEquip.gameObject,
				this.goFinance.gameObject,
				this.goCondition.gameObject,
				this.goContractFee.gameObject,
				this.goResetAttributePoint.gameObject
			};
		}
	}

	public void OnInActiveGameObject()
	{
		this.InitArrayGameObject();
		for (int i = 0; i < this.aToolGameObj.Length; i++)
		{
			this.aToolGameObj[i].SetActive(false);
		}
	}

	public bool CheckActiveGameObject()
	{
		this.InitArrayGameObject();
		for (int i = 0; i < this.aToolGameObj.Length; i++)
		{
			// Returns true as soon as any one panel is active.
			if (this.aToolGameObj[i].activeSelf)
			{
				return true;
			}
		}
		return false;
	}

	public void SetPivot(UIWidget.Pivot _pivot)
	{
		this.goBase.SetPivot(_pivot);
	}

	public void SetTooltipType(Constant.TOOLTIP_TYPE nType, Vector3 vPos, string strData, object obj)
	{
		this.InitArrayGameObject();
		// nOldType starts at the enum's zero value, so a first request of that type skips the
		// hide-all step.
		if (this.nOldType != nType)
		{
			this.OnInActiveGameObject();
		}
		base.gameObject.transform.localPosition = vPos;
		switch (nType)
		{
		case Constant.TOOLTIP_TYPE.TOOLTIP_NORMAL:
			// The payload is cast without checks, so it must be the type each case expects. A
			// wrong type throws InvalidCastException, and a null payload in the byte or int cases
			// throws NullReferenceException.
			this.goBase.SetTooltipData(strData, (string)obj);
			this.goBase.SetTooltipScale();
			break;
		case Constant.TOOLTIP_TYPE.TOOLTIP_TITLE_NORMAL:
			this.goTitleContents.SetTooltipData(strData, (string)obj);
			this.goTitleContents.SetTooltipScale();
			break;
		case Constant.TOOLTIP_TYPE.TOOLTIP_PLAYERINFO:
			this.goPlayerBasicInfo.SetTooltipData(strData, (PlayerInfo)obj);
			break;
		case Constant.TOOLTIP_TYPE.TOOLTIP_RATING:
			this.goRating.SetTooltipData(strData, (string)obj);
			break;
		case Constant.TOOLTIP_TYPE.TOOLTIP_ROLE:
			// A null role payload returns before activation and before nOldType is updated. On a
			// type change this leaves every panel hidden; on a repeat it leaves the previous role
			// panel showing.
			if (obj == null)
			{
				return;
			}
			this.goRole.SetTooltipRole(strData, (byte)obj);
			this.goRole.SetTooltipScale();
			break;
		case Constant.TOOLTIP_TYPE.TOOLTIP_PLAYERSCORE:
			this.goPlayerScore.SetTooltipData(strData, (string)obj);
			break;
		case Constant.TOOLTIP_TYPE.TOOLTIP_SKILL:
			this.goSkill.SetTooltipData(strData, (PlayerInfo)obj);
			break;
		case Constant.TOOLTIP_TYPE.TOOLTIP_STATUS:
			this.goStatus.SetTooltipData(strData, (PlayerInfo)obj);
			break;
		case Constant.TOOLTIP_TYPE.TOOLTIP_NATIONAL:
			this.goNational.SetTooltipData(strData, (int)obj);
			break;
		case Constant.TOOLTIP_TYPE.TOOLTIP_LEAGUE:
			this.goLeague.SetTooltipData(strData, (SingleLeague)obj);
			break;
		case Constant.TOOLTIP_TYPE.TOOLTIP_FINANCEEQUIP:
			this.goFinanceEquip.SetTooltipData(strData, (FinanceSponsor)obj);
			this.goFinanceEquip.SetTooltipItemInfo((FinanceSponsor)obj);
			break;
		case Constant.TOOLTIP_TYPE.TOOLTIP_FINANCE:
			this.goFinance.SetTooltipData(strData, (FinanceSponsor)obj);
			break;
		case Constant.TOOLTIP_TYPE.TOOLTIP_CONDITION:
			this.goCondition.SetTooltipData(strData, (byte)obj);
			break;
		case Constant.TOOLTIP_TYPE.TOOLTIP_CONTRACTFEE:
			this.goContractFee.SetTooltipData(strData, (string)obj);
			this.goContractFee.SetTooltipScale();
			break;
		case Constant.TOOLTIP_TYPE.TOOLTIP_RESET_ATTRIBUTE_POINT:
			this.goResetAttributePoint.SetTooltipData((PlayerInfo)obj);
			break;
		default:
			Debug.LogWarning("What Tooltip Manager Value");
			break;
		}
		// The panel is shown only after it has been filled, and nOldType is recorded last so the
		// next call compares against this type.
		this.aToolGameObj[(int)nType].SetActive(true);
		this.nOldType = nType;
	}

	public bool SetToolTipTransform(Vector3 vScale, Vector3 vPos)
	{
		try
		{
			// The position is applied before the lookup, so it stays changed even when the method
			// returns false.
			base.gameObject.transform.localPosition = vPos;
			UISprite component = base.gameObject.transform.FindChild("Sprite_Background").GetComponent<UISprite>();
			component.transform.localScale = vScale;
		}
		catch
		{
			// Any failure, such as a missing Sprite_Background child, is reported as false instead
			// of being thrown.
			return false;
		}
		return true;
	}
}
