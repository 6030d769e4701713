/*
 * Drives the finance screen's sponsor tab, the lock-condition badges and the ticket price picker.
 * MoFinanceUISponsorController builds one MoFinanceUISponsorItem for each sponsor of its type,
 * selects the contracted item or the first one, and passes that id to MoFinanceUISponsorInfo,
 * which shows the details and sends the accept request. The server's reply arrives in
 * OnFinanceAcceptResult, which updates FinanceInfo and refreshes the detail panel, the matching
 * list item and the day-quest popup. MoFinanceUITicket clamps a chosen price to the league's
 * range, records it as the pending price in FinanceInfo, and sends it only when it differs from
 * the confirmed price.
 */
using Protocol;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoFinanceUISponsorController : MonoBehaviour
{
	public FinanceSponsorInfo.E_TYPE type;
	public UIGrid grid;
	public MoSimpleBoundDraggablePanel dragPanel;
	public GameObject sponsorItemPrefab;
	public MoFinanceUISponsorInfo uiSponsorInfo;
	public MoFinanceUIDayQuestController dayQuestController;

	/// <summary>
	/// Set by the tab's post-check callback or by the InitNow setter; Update consumes it to rebuild
	/// the list once.
	/// </summary>
	private bool fInitNow;
	private MoTabContent tabContent;

	public bool InitNow { set { fInitNow = value; } }

	private void Start()
	{
		tabContent = gameObject.GetComponent<MoTabContent>();

		// Building is deferred to the next Update rather than done inside the tab callback. Update
		// clears the callback, so later tab checks do not rebuild unless InitNow is set again.
		tabContent.postChecked = delegate
		{
			fInitNow = true;
		};
	}

	private void Update()
	{
		if (fInitNow)
		{
			tabContent.postChecked = null;
			fInitNow = false;
			InitSponsorItem();
		}
	}

	public void InitSponsorItem()
	{
		// Existing items are removed first so that repeated calls do not stack duplicate rows.
		ClearSponsorItem();
		List<FinanceSponsorInfo> sponsorList = Singleton<TFPermanentData>.UniqueInstance.GetFinanceList(type);
		// Sorted in place by FinanceSponsorInfo's own ordering, which decides the order of the
		// rows.
		sponsorList.Sort();

		for (int i = 0; i < sponsorList.Count; ++i)
		{
			int nSponsorId = sponsorList[i].nSponsorId;
			GameObject newGameObject = Instantiate(sponsorItemPrefab) as GameObject;
			// Setting parent keeps the world transform, so local position and scale are reset
			// afterwards to let the grid place each item at its nominal size.
			newGameObject.transform.parent = grid.transform;
			newGameObject.name = nSponsorId.ToString();
			newGameObject.transform.localPosition = Vector3.zero;
			newGameObject.transform.localScale = Vector3.one;
			newGameObject.SetActive(true);
			newGameObject.GetComponent<MoFinanceUISponsorItem>().SetSponsorData(nSponsorId, this);
		}

		// Reposition must come before AdjustPanelClipping, because the clipping step reads the
		// child positions that the grid sets.
		grid.Reposition();
		AdjustPanelClipping();
	}

	private void OnEnable()
	{
		// Accept results are handled here while the tab is enabled; clipping is redone on every
		// enable so the view returns to the contracted sponsor.
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(Protocol.EINTERCLIENT.IC_FinanceAcceptResult, OnFinanceAcceptResult);
		AdjustPanelClipping();
	}

	private void ClearSponsorItem()
	{
		// Destroy is deferred to the end of the frame, so DetachChildren empties the grid at once
		// and the items built right after are the only children that Reposition and the child
		// loops see.
		for (int i = 0; i < grid.transform.childCount; ++i)
			DestroyObject(grid.transform.GetChild(i).gameObject);
		grid.transform.DetachChildren();
	}

	/// <summary>
	/// Selects the contracted sponsor of this type and scrolls to it. When there is no contract, it
	/// selects the first item and scrolls to y 0.
	/// </summary>
	private void AdjustPanelClipping()
	{
		int acceptedSponsorId = Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsorId(type);

		Vector3 vAcceptedPos = Vector3.zero;
		int nSelectSponsorId = 0;
		for (int i = 0; i < grid.transform.childCount; ++i)
		{
			Transform childTransform = grid.transform.GetChild(i);
			int childSponsorId = childTransform.GetComponent<MoFinanceUISponsorItem>().SponsorId;

			// The first child is the fallback selection; the loop stops at the first child whose
			// id matches the accepted id.
			if (i == 0)
				nSelectSponsorId = childSponsorId;
			if (childSponsorId != acceptedSponsorId)
				continue;

			nSelectSponsorId = childSponsorId;
			vAcceptedPos = childTransform.localPosition;
			break;
		}

		// Moving the panel up by the item's offset while moving the clip center by the same amount
		// keeps the clip window over that item. For example, an item at y -240 puts the panel at
		// 240 and the clip center at -240, and RestrictWithinBounds pulls it back if this
		// overshoots the content.
		if (dragPanel.panel != null && grid.transform.childCount > 0)
		{
			Vector3 dragPin = dragPanel.transform.localPosition;
			dragPin.y = -vAcceptedPos.y;
			dragPanel.transform.localPosition = dragPin;

			Vector4 clip = dragPanel.panel.clipRange;
			clip.y = vAcceptedPos.y;
			dragPanel.panel.clipRange = clip;
			dragPanel.RestrictWithinBounds(true);
		}
		// With no children this passes 0; the detail panel keeps its previous contents if no
		// sponsor data is found for that id.
		OnClickSponsorItem(nSelectSponsorId);
	}

	/// <summary>
	/// Highlights only the item with the given id and loads that sponsor into the detail panel.
	/// </summary>
	public void OnClickSponsorItem(int _nSponsorId)
	{
		MoFinanceUISponsorItem[] sponsorItems = grid.transform.GetComponentsInChildren<MoFinanceUISponsorItem>();

		for (int i = 0; i < sponsorItems.Length; i++)
		{
			if (sponsorItems[i] != null)
				sponsorItems[i].UpdateUISelectImage(_nSponsorId);
		}

		uiSponsorInfo.SetSponsorData(_nSponsorId);
	}

	/// <summary>
	/// The packet starts with a 4-byte error code. FINANCE_ERROR_CODE_BEGIN is treated as success
	/// and is followed by the accepted sponsor; any other code shows a message box. If the
	/// sponsor's static data is not found, nothing is updated.
	/// </summary>
	private void OnFinanceAcceptResult(NetworkModule.InPacket iPacket)
	{
		ErrorCode.E_TYPE eErrorCode = (ErrorCode.E_TYPE)iPacket.Decode4();
		if (eErrorCode == ErrorCode.E_TYPE.FINANCE_ERROR_CODE_BEGIN)
		{
			FinanceSponsor sponsor = new FinanceSponsor();
			sponsor.DecodeFrom(iPacket);
			FinanceSponsorInfo sponsorInfo = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor(sponsor.m_nSponsorId);
			if (sponsorInfo != null)
			{
				MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.SFX_Contract, false);

				// The list item is refreshed only after FinanceInfo.AcceptSponsor, because the
				// item compares its id with the stored contract to decide whether to show the
				// stamp.
				uiSponsorInfo.AcceptSponsor(sponsor.m_nSponsorId);
				Singleton<UserManager>.UniqueInstance.financeInfo.AcceptSponsor(sponsor);
				MoFinanceUISponsorItem[] sponsorItems = grid.transform.GetComponentsInChildren<MoFinanceUISponsorItem>();
				for (int i = 0; i < sponsorItems.Length; i++)
				{
					if (sponsorItems[i].SponsorId == sponsor.m_nSponsorId)
					{
						sponsorItems[i].SetSponsorData(sponsor.m_nSponsorId, this);
						break;
					}
				}

				Debug.Log(string.Format("[FinanceUISponsorController::OnFinanceAcceptResult] sponsorInfo.nDayQuestCount[{0}]", sponsorInfo.nDayQuestCount));
				// For a sponsor with day quests, the day-quest sponsor id and a SUCCESS popup
				// state are set before the day-quest controller is asked to process the popup.
				if (sponsorInfo.nDayQuestCount > 0)
				{
					Singleton<UserManager>.UniqueInstance.financeInfo.nDayQuestSponsorId = sponsor.m_nSponsorId;
					Singleton<UserManager>.UniqueInstance.financeInfo.eDayQuestPopupState = FinanceInfo.E_DAYQUEST_POPUP.SUCCESS;
					dayQuestController.ProcessPopup();
				}

				// A bottom notice is added when the sponsor grants any special jersey or emblem
				// item.
				if (sponsorInfo.aSpecialJerseyItemId.Count > 0 || sponsorInfo.aSpecialEmblemItemId.Count > 0)
				{
					MonoSingleton<BottomNoticeManager>.UniqueInstance.AddSpecialSponsor();
				}
			}
		}
		else
		{
			Util.AddMessageBox(eErrorCode);
		}
	}
}

/// <summary>
/// Detail panel for one sponsor id. Each refresh re-reads the static sponsor data and the current
/// contract from FinanceInfo, so it can be called again after a contract changes.
/// </summary>
public class MoFinanceUISponsorInfo : MonoBehaviour
{
	public UILabel labelName;
	public UILabel labelDuration;
	public UITexture sponsorLogo;
	public UISprite[] spriteDifficulty;
	public UISprite spriteStamp;
	public GameObject goRewardItem;
	public GameObject goRewardPoint;
	public UITexture textureRewardItem;
	public UILabel labelRewardItemCount;
	public UISprite spritePoint;
	public UILabel labelSumPoint;
	public UIImageButton btnAccept;
	public GameObject goDesc;
	public VerticalLayout termLayout;
	public SponsorTerms generalTerms;
	public SponsorTerms specialTerms;
	public UIScrollBar scrollbar;

	/// <summary>
	/// The id on display now; AcceptSponsor compares against it so that only the displayed sponsor
	/// is animated.
	/// </summary>
	int nSponsorId;

	/// <summary>
	/// A block of term rows in which each label's parent object is the row that gets toggled;
	/// labelTerms needs at least three entries, since row 2 is always addressed.
	/// </summary>
	[Serializable]
	public class SponsorTerms
	{
		public GameObject goTerms;
		public UISprite bg;
		public VerticalLayout layout;
		public UILabel[] labelTerms;

		/// <summary>
		/// Rows 0 and 1 always show the duration and the signing reward; row 2 appears only when
		/// the sponsor has an unlock condition.
		/// </summary>
		public void SetGeneralTermsData(FinanceSponsorInfo sponsor)
		{
			goTerms.SetActive(true);
			labelTerms[0].transform.parent.gameObject.SetActive(true);
			labelTerms[0].text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(-101096), sponsor.nDurationDays);

			labelTerms[1].transform.parent.gameObject.SetActive(true);
			labelTerms[1].text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(-101097), sponsor.GetRewardStringWhenYouSign());

			if (sponsor.ExistUnlockCondition() == true)
			{
				labelTerms[2].transform.parent.gameObject.SetActive(true);
				labelTerms[2].text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(-101098), sponsor.GetUnlockConditionString());
			}
			else
			{
				labelTerms[2].transform.parent.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Day-quest cash takes priority over special jerseys; a sponsor with neither hides the
		/// whole block.
		/// </summary>
		public void SetSpecialTermsData(FinanceSponsorInfo sponsor)
		{
			if (sponsor.nRewardDayQuestCash > 0)
			{
				goTerms.SetActive(true);
				labelTerms[0].transform.parent.gameObject.SetActive(true);
				labelTerms[0].text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(-101099), sponsor.nRewardDayQuestCash.ToString("N0"), sponsor.nDayQuestCount);

				// Integer division decides the extra row: 30 days with 10 quests gives 3 and shows
				// it, while 7 days with 5 quests gives 1 and hides it.
				if ((sponsor.nDurationDays / sponsor.nDayQuestCount) >= 2)
				{
					labelTerms[1].transform.parent.gameObject.SetActive(true);
					labelTerms[1].stringId = -101100;
				}
				else
					labelTerms[1].transform.parent.gameObject.SetActive(false);
				labelTerms[2].transform.parent.gameObject.SetActive(false);
			}
			else if (sponsor.aSpecialJerseyItemId.Count > 0)
			{
				goTerms.SetActive(true);
				labelTerms[0].transform.parent.gameObject.SetActive(true);
				labelTerms[0].text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(-101107), sponsor.sName);

				labelTerms[1].transform.parent.gameObject.SetActive(true);
				labelTerms[1].stringId = -101108;
				labelTerms[2].transform.parent.gameObject.SetActive(false);
			}
			else
			{
				goTerms.SetActive(false);
			}
		}

		/// <summary>
		/// Background height follows the laid-out rows: a layout 100 units tall gives 73 + 100 + 12
		/// = 185, and the width stays 474.
		/// </summary>
		public void SetBgScale()
		{
			layout.Reposition();
			float fHeight = 73f + Util.GetNGUIWidgetSize(layout.gameObject).y + 12f; //아래 여백주기
			bg.transform.localScale = new Vector3(474f, fHeight, 1f);
		}
	}

	public void SetSponsorData(int _nSponsorId)
	{
		nSponsorId = _nSponsorId;
		UpdateUI();
	}

	/// <summary>
	/// Returns early for an unknown id, leaving the previous display in place.
	/// </summary>
	public void UpdateUI()
	{
		FinanceSponsorInfo sponsor = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor(nSponsorId);
		if (sponsor == null)
			return;

		int nAcceptedSponsorId = Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsorId(sponsor.eFinanceType);
		labelName.stringId = sponsor.nNameStringId;
		labelDuration.text = sponsor.GetDuraion();

		sponsorLogo.gameObject.SetActive(false);
        MoSponsorUi.Build(sponsorLogo, nSponsorId);

		// The stamp marks the sponsor that is already contracted for this sponsor's type.
		spriteStamp.gameObject.SetActive(nSponsorId == nAcceptedSponsorId);

		// Shows the first nDifficulty sprites, so a difficulty of 3 with five sprites shows three
		// and hides two.
		for (int i = 0;i < spriteDifficulty.Length ;++i)
		{
			spriteDifficulty[i].gameObject.SetActive(i < sponsor.nDifficulty);
		}

		SetReward(sponsor);

		// Depends on SetReward having run; when an item reward is shown, the terms shift down 50
		// units to make room for it.
		float fmargin = goRewardItem.activeSelf ? -50f : 0f;
		termLayout.transform.localPosition = new Vector3(termLayout.transform.localPosition.x, fmargin, termLayout.transform.localPosition.z);
		generalTerms.SetGeneralTermsData(sponsor);
		specialTerms.SetSpecialTermsData(sponsor);

		// Accept is offered only for an unlocked sponsor when no sponsor of the same type is
		// contracted, which is a stored id of 0.
		btnAccept.gameObject.SetActive(sponsor.IsUnlock() && nAcceptedSponsorId == 0);

		scrollbar.scrollValue = 0f;
		// Sizes are measured after the end of the frame so that the labels set above have been
		// laid out first.
		StartCoroutine(AdjustScale());
	}

	/// <summary>
	/// Each term background is scaled before the outer layout is repositioned, because the outer
	/// layout stacks those blocks by their sizes.
	/// </summary>
	IEnumerator AdjustScale()
	{
		yield return new WaitForEndOfFrame();
		generalTerms.SetBgScale();
		specialTerms.SetBgScale();

		termLayout.Reposition();
		BoxCollider col = NGUITools.AddWidgetCollider(goDesc);
		Vector3 colSize = col.size;
		col.size = colSize;
	}

	/// <summary>
	/// Cash takes priority over points, and points over an item; if none is set, the reward objects
	/// keep their previous state. The cash total adds day-quest cash over the contract: 1000 cash,
	/// 200 per quest, 30 days and 10 quests gives 1000 + 200 × 3 = 1600.
	/// </summary>
	private void SetReward(FinanceSponsorInfo financeSponsor)
	{
		if (financeSponsor.nRewardCash > 0)
		{
			goRewardPoint.SetActive(true);
			goRewardItem.SetActive(false);
			spritePoint.spriteName = "i_c";
			int nRewardCash = financeSponsor.nRewardCash;
			if (financeSponsor.nRewardDayQuestCash > 0 && financeSponsor.nDayQuestCount > 0)
			{
				nRewardCash += financeSponsor.nRewardDayQuestCash * (financeSponsor.nDurationDays / financeSponsor.nDayQuestCount);
			}
			labelSumPoint.text = ((nRewardCash).ToString("N0"));
		}
		else if (financeSponsor.nRewardPoint > 0)
		{
			goRewardPoint.SetActive(true);
			goRewardItem.SetActive(false);
			spritePoint.spriteName = "i_p";
			labelSumPoint.text = ((financeSponsor.nRewardPoint).ToString("N0"));
		}
		else if (financeSponsor.nRewardItemId > 0)
		{
			// When the item is not found, the icon and count keep their old values but the item
			// object is still shown.
			ItemInfo item = Singleton<ShopManager>.UniqueInstance.GetItemInfo(financeSponsor.nRewardItemId);
			if (item != null)
			{
				MoItemUi.Build(textureRewardItem, item.nItemId);
				labelRewardItemCount.text = string.Format("x {0}", financeSponsor.nRewardItemCount);
			}

            goRewardPoint.SetActive(false);
            goRewardItem.SetActive(true);
		}
	}

	/// <summary>
	/// Sends the accept request only for a known, unlocked sponsor whose type has no contract yet;
	/// the reply is handled by MoFinanceUISponsorController.OnFinanceAcceptResult.
	/// </summary>
	private void OnClickAccept()
	{
		FinanceSponsorInfo sponsorInfo = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor(nSponsorId);
		if (sponsorInfo == null)
		{
			Debug.LogError(string.Format("[FinanceUISponsorInfo::OnClickAccept] sponsorInfo is null. nSponsorId[{0}]", nSponsorId));
			return;
		}

		FinanceSponsor sponsor = Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsor(sponsorInfo.eFinanceType);
		if (sponsor != null)
		{
			Debug.LogError(string.Format("[FinanceUISponsorInfo::OnClickAccept] error. exist accept sponsor. sponsor[{0}]", sponsor));
			return;
		}

		if (!sponsorInfo.IsUnlock())
		{
			Debug.LogError(string.Format("[FinanceUISponsorInfo::OnClickAccept] sponsorInfo.IsUnlock(). nSponsorId[{0}]", nSponsorId));
			return;
		}

		NetworkModule.OutPacket oPacket = new NetworkModule.OutPacket(ECLIENTINTER.CI_FinanceAccept);
		oPacket.Encode4(nSponsorId);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);
	}

	/// <summary>
	/// Each TweenAlpha and TweenScale pair first applies the start value with a zero-length tween,
	/// then animates over 0.5 seconds: alpha goes from 0 to 1, and scale shrinks from five times
	/// the original back to it.
	/// </summary>
	public void AcceptSponsor(int _SponsorId)
	{
		if (nSponsorId == _SponsorId)
		{
			GameObject gameObj = spriteStamp.gameObject;
			gameObj.SetActive(true);
			TweenAlpha.Begin(gameObj, 0f, 0f);
			TweenAlpha.Begin(gameObj, 0.5f, 1f);

			Vector3 vOrgScale = gameObj.transform.localScale;
			TweenScale.Begin(gameObj, 0f, vOrgScale * 5f);
			TweenScale.Begin(gameObj, 0.5f, vOrgScale);

			btnAccept.gameObject.SetActive(false);
		}
	}
}

/// <summary>
/// List row for one sponsor. Clicks are forwarded to the controller passed to SetSponsorData, so
/// SetSponsorData must run before any click.
/// </summary>
public class MoFinanceUISponsorItem : MonoBehaviour
{
	public UISprite bg;
	public UISprite bgSelected;
	public UILabel sponsorName;
	public MoSponsorUi sponsorLogo;
	public GameObject goActive;
	public UISprite spriteStamp;
	public VerticalLayout infoLayout;
	public UILabel labelDuration;
	public UILabel labelIncome;
	public UISprite spriteIncome;
	public MoFinanceUISponsorItemUnlock financeSponsorUnlock;
	public EventOrNew eventOrNew;

	private int nSponsorId;
	private MoFinanceUISponsorController controller;

	public int SponsorId { get { return nSponsorId; } }

	public void SetSponsorData(int _nSponsorId, MoFinanceUISponsorController _controller)
	{
		nSponsorId = _nSponsorId;
		controller = _controller;
		UpdateUI();
	}

	void UpdateUI()
	{
		FinanceSponsorInfo sponsor = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor(nSponsorId);
		if (sponsor == null)
			return;

		sponsorName.ShortenText(Singleton<StringTable>.UniqueInstance.GetString(sponsor.nNameStringId), "...");

		sponsorLogo.gameObject.SetActive(false);
		sponsorLogo.id = sponsor.nSponsorId;

		eventOrNew.Set(sponsor);

		// A row is active when its sponsor is unlocked or is already the contract for its type, so
		// a contracted sponsor still shows its details even if it no longer meets its unlock
		// rules.
		if (sponsor.IsUnlock() || sponsor.nSponsorId == Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsorId(sponsor.eFinanceType))
		{
			goActive.SetActive(true);
			UpdateActiveData(sponsor);
			financeSponsorUnlock.gameObject.SetActive(false);
		}
		else
		{
			goActive.SetActive(false);
			UpdateBg(0);
			financeSponsorUnlock.gameObject.SetActive(true);
			financeSponsorUnlock.SetUnlockData(nSponsorId);
		}
	}

	/// <summary>
	/// The index is the sponsor type value, with 0 for the lock background and 1 to 3 for the three
	/// type backgrounds.
	/// </summary>
	void UpdateBg(int index)
	{
		string[] arraySpriteNames = { "bt_lock", "bt_tvrights", "bt_mainsponsor", "bt_equipmentsponsor" };
		bg.spriteName = arraySpriteNames[index];
	}

	void UpdateActiveData(FinanceSponsorInfo financeSponsor)
	{
		UpdateBg((int)financeSponsor.eFinanceType);

		labelDuration.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(140055), financeSponsor.nDurationDays);
		// Cash and point sponsors show their per-day reward; other sponsors hide the income row
		// and ask the layout to reflow.
		if (financeSponsor.nRewardCash > 0)
		{
			labelIncome.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(140056), financeSponsor.GetRewardPerDay().ToString("N0"));
			spriteIncome.spriteName = "i_c";
		}
		else if (financeSponsor.nRewardPoint > 0)
		{
			labelIncome.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(140056), financeSponsor.GetRewardPerDay().ToString("N0"));
			spriteIncome.spriteName = "i_p";
		}
		else
		{
			labelIncome.transform.parent.gameObject.SetActive(false);
			infoLayout.repositionNow = true;
		}

		// The stamp image is chosen by type value, as in UpdateBg; index 0 has no image.
		if (financeSponsor.nSponsorId == Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsorId(financeSponsor.eFinanceType))
		{
			spriteStamp.gameObject.SetActive(true);
			string[] images = { string.Empty, "stamp_tvrights", "stamp_mainsponsor", "stamp_equipmentsponsor" };
			spriteStamp.spriteName = images[(int)financeSponsor.eFinanceType];
		}
		else
			spriteStamp.gameObject.SetActive(false);
	}

	void OnClick()
	{
		controller.OnClickSponsorItem(nSponsorId);
	}

	public void UpdateUISelectImage(int _nSponsorId)
	{
		bgSelected.gameObject.SetActive(nSponsorId == _nSponsorId);
	}

	[Serializable]
	public class EventOrNew
	{
		public GameObject go;
		public UISprite bg;
		public UILabel labelType;

		/// <summary>
		/// Event sponsors always show the event label. Other sponsors show the new label unless
		/// their id is in the list stored under FINANCE_NEW_UNLOCK_SPONSOR, and they show it when
		/// that data is absent.
		/// </summary>
		public void Set(FinanceSponsorInfo financeSponsor)
		{
			if (financeSponsor.fUnlockEvent == true)
			{
				bg.spriteName = "label_event";
				labelType.stringId = 140057;
				go.SetActive(true);
			}
			else
			{
				bg.spriteName = "label_new";
				labelType.stringId = 140058;

				FreeData freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.FINANCE_NEW_UNLOCK_SPONSOR);
				if (freeData != null)
				{
					List<int> aCheckedUnlockSponsorIds = freeData.GetStrArgToIntArray();
					go.SetActive(!aCheckedUnlockSponsorIds.Contains(financeSponsor.nSponsorId));
				}
				else
					go.SetActive(true);
			}
		}
	}
}

/// <summary>
/// Shows the lock-condition badge for one sponsor; aObjectUnlock and aLabelUnlock are indexed by
/// the UNLOCK_TYPE value.
/// </summary>
public class MoFinanceUISponsorItemUnlock : MonoBehaviour
{
	public GameObject[] aObjectUnlock;
	public UILabel[] aLabelUnlock;

	int nSponsorId;

	public void SetUnlockData(int _nSponsorId)
	{
		nSponsorId = _nSponsorId;
		UpdateUI();
	}

	/// <summary>
	/// All badges are hidden first, then conditions are checked in a fixed order and only the first
	/// unmet one is shown; when every condition is met, nothing is shown.
	/// </summary>
	void UpdateUI()
	{
		FinanceSponsorInfo sponsor = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor(nSponsorId);
		if (sponsor != null)
		{
			for (int i = 0; i < aObjectUnlock.Length; i++)
			{
				if (aObjectUnlock[i] != null)
					aObjectUnlock[i].SetActive(false);
			}

			if (!sponsor.IsUnlock(FinanceSponsorInfo.UNLOCK_TYPE.MANAGER_LEVEL))
			{
				SetUnlockText(FinanceSponsorInfo.UNLOCK_TYPE.MANAGER_LEVEL, sponsor.nUnlockManagerLevel.ToString());
				return;
			}

			if (!sponsor.IsUnlock(FinanceSponsorInfo.UNLOCK_TYPE.PAST_RANKING))
			{
				SetUnlockText(FinanceSponsorInfo.UNLOCK_TYPE.PAST_RANKING, string.Format(Singleton<StringTable>.UniqueInstance.GetString(140046), Util.GetLeagueName(sponsor.eUnlockPastLeagueType), sponsor.nUnlockPastRanking));
				return;
			}

			if (!sponsor.IsUnlock(FinanceSponsorInfo.UNLOCK_TYPE.LEAGUE_LEVEL))
			{
				SetUnlockText(FinanceSponsorInfo.UNLOCK_TYPE.LEAGUE_LEVEL, sponsor.nUnlockLeagueLevel.ToString());
				return;
			}

			if (!sponsor.IsUnlock(FinanceSponsorInfo.UNLOCK_TYPE.TEAM_SCORE))
			{
				SetUnlockText(FinanceSponsorInfo.UNLOCK_TYPE.TEAM_SCORE, sponsor.nUnlockTeamScore.ToString());
				return;
			}

			if (!sponsor.IsUnlock(FinanceSponsorInfo.UNLOCK_TYPE.TOP_PLAYER_SCORE))
			{
				SetUnlockText(FinanceSponsorInfo.UNLOCK_TYPE.TOP_PLAYER_SCORE, sponsor.nUnlockTopPlayerScore.ToString());
				return;
			}
		}
	}

	void SetUnlockText(FinanceSponsorInfo.UNLOCK_TYPE unlockType, string text)
	{
		int i = (int)unlockType;
		aObjectUnlock[i].SetActive(true);
		aLabelUnlock[i].text = text;

		HorizontalLayout layout = aObjectUnlock[i].GetComponent<HorizontalLayout>();
		if (layout != null)
			layout.repositionNow = true;
	}
}

/// <summary>
/// Ticket price picker for one league; eLeagueType selects which pending and confirmed price it
/// edits.
/// </summary>
public class MoFinanceUITicket : MonoBehaviour
{
	public Constant.LEAGUE_TYPE eLeagueType;
	public UILabel labelCurPrice;
	public UIImageButton btnOK;
	public UILabel labelSpectator;
	public UILabel labelIncome;
	public UILabel labelPriceRange;
	public HorizontalLayout[] layouts;
	public MoDropDownList dropdownList;

	int nCurPrice;
	int nMinPrice;
	int nMaxPrice;

	void Start()
	{
		Init();
	}

	/// <summary>
	/// The range runs from 1 up to the maximum for the user's league level; the stored price is
	/// clamped into it and becomes the pending price.
	/// </summary>
	public void Init()
	{
		nMinPrice = 1;
		nMaxPrice = FinanceTicketPrice.GetMaxTicketPrice((int)Singleton<UserManager>.UniqueInstance.UserInfo.LeagueLevel);

		UpdatePrice(Singleton<UserManager>.UniqueInstance.financeInfo.GetTicketPrice(eLeagueType));

		int nLastSpectator = Singleton<UserManager>.UniqueInstance.financeInfo.GetLastSpectator(eLeagueType);
		// The spectator cap shown is at least 100, even if facilities add less.
		int nMaxSpectator = Mathf.Max(100, Singleton<UserManager>.UniqueInstance.TeamInfo.GetEffectValueSumFromFacility(Constant.FACILITY_EFFECT.FACILITY_EFFECT_MAX_SPECTATOR));
		labelSpectator.text = string.Format("{0:N0} / {1:N0}", nLastSpectator, nMaxSpectator);
		labelSpectator.color = Color.black;

		labelIncome.text = Util.GetCostLabelString(Singleton<UserManager>.UniqueInstance.financeInfo.GetLastIncome(eLeagueType));
		labelIncome.color = Color.black;

		labelPriceRange.text = string.Format("{0}~{1}", nMinPrice, nMaxPrice);
		labelPriceRange.color = Color.black;

		for (int i = 0; i < layouts.Length; i++)
			layouts[i].repositionNow = true;
	}

	void UpdatePrice(int _price)
	{
		// Clamping keeps the pending price within range, so with a maximum of 50 a value of 80
		// becomes 50.
		nCurPrice = Mathf.Clamp(_price, nMinPrice, nMaxPrice);
		labelCurPrice.text = nCurPrice.ToString("N0");
		labelCurPrice.color = Color.yellow;

		Singleton<UserManager>.UniqueInstance.financeInfo.SetChangeTicketPrice(eLeagueType, nCurPrice);

		UpdateOkButtonActive();
	}

	void UpdateOkButtonActive()
	{
		btnOK.gameObject.SetActive(Singleton<UserManager>.UniqueInstance.financeInfo.IsChangePrice(eLeagueType));
	}

	/// <summary>
	/// Builds one entry for each price from min to max, so a maximum of 50 yields 50 entries, and
	/// preselects the current price; the list writes the chosen text into labelCurPrice.
	/// </summary>
	void OnPriceBtnClicked()
	{
		dropdownList.labelGroup.label = labelCurPrice;

		int count = nMaxPrice - nMinPrice + 1;

		string[] items = new string[count];
		for (int i = 0; i < count; i++)
		{
			int val = i + nMinPrice;
			items[i] = val.ToString("N0");
			if (val == nCurPrice)
				dropdownList.selectedIndex = i;
		}

		dropdownList.visible = true;
		dropdownList.onEndSelect = OnChangePrice;
		dropdownList.SetDropDownListItem(items);
		dropdownList.BeginSelect();
	}

	void OnChangePrice(bool changed)
	{
		if (!changed)
			return;

		// The new price is read back from the label text that the dropdown wrote.
		UpdatePrice(Util.GetOnlyNumber(labelCurPrice.text));
	}

	public void UpdateUI()
	{
		UpdateOkButtonActive();
	}

	/// <summary>
	/// Sends only when the pending price differs from the confirmed one; the confirmed price in
	/// FinanceInfo is not changed here.
	/// </summary>
	void OnClickOk()
	{
		if (nCurPrice != Singleton<UserManager>.UniqueInstance.financeInfo.GetTicketPrice(eLeagueType))
		{
			NetworkModule.OutPacket oPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_UpdateFinanceTicketPrice);
			oPacket.Encode4(1);
			oPacket.Encode4((int)eLeagueType);
			oPacket.Encode4(nCurPrice);
			oPacket.EncodeStr(string.Empty);
			MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);
		}
	}
}
