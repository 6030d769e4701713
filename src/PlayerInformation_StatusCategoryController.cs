using UnityEngine;

/// <summary>
/// A page of the player information screen for one attribute category, the sibling of
/// PlayerInformation_StatusDefenseController for the six attributes from eFirstAttribute on.
/// Pending changes live in pInfo.caVarAttr and pInfo.UpPoint[category]; the rows are bound in that
/// order to labelScores, spriteScoreGages, buttonPlus and buttonMinus. caOriginVarAttr and
/// OriginUpPoint hold the values to fall back to on cancel; the permanent player record from
/// TFPermanentData is the base that sets the cost tiers.
/// </summary>
public abstract class PlayerInformation_StatusCategoryController : MonoBehaviour {
	public PlayerInfo pInfo;
	public UILabel labelLevel;
	public UISprite spriteExpGage;
	public UILabel labelExpPercent;
	public UILabel labelAttributePoint;
	public UISprite spriteTotalScoreGage;
	public UILabel labelTotalScore;
	public UILabel[] labelScores = new UILabel[6];
	public UISprite[] spriteScoreGages = new UISprite[6];
	public UIImageButton[] buttonPlus = new UIImageButton[6];
	public UIImageButton[] buttonMinus = new UIImageButton[6];
	public GameObject objectOKCancelButton;
	public UIImageButton buttonAverage;
	public BuildFilledCircleMesh TriangleController;

	private bool bButtonUpdate = false;
	private float fMoTotalGaugeSize = 506;
	private float fMoSingleGaugeSize = 522;

	private AttributeScoreSetter attributeScore = new AttributeScoreSetter();

	void Awake()
	{
		InitAttributeScore();
	}

	public void InitAttributeScore()
	{
		attributeScore.fMoSingleGaugeSize = fMoSingleGaugeSize;
		attributeScore.attrPoint = new AttributeScoreSetter.AttributePoint( eCategory, labelAttributePoint);
		attributeScore.attrTotal = new AttributeScoreSetter.AttributeScoreTotal( eCategory, labelTotalScore, spriteTotalScoreGage);
		for (int count = 0; count < 6; ++count)
		{
			attributeScore.attrScores[count] = new AttributeScoreSetter.AttributeScore( eFirstAttribute + count, labelScores[count], spriteScoreGages[count], buttonPlus[count], buttonMinus[count]);
		}
	}

	/// <summary>
	/// Asks the next Update to re-evaluate the plus and minus buttons once.
	/// </summary>
	public void SetButtonUpdate(bool bSwitch)
	{
		bButtonUpdate = bSwitch;
	}

	void Update()
	{
		// With no spare points left every plus and minus button is hidden.
		if(bButtonUpdate)
		{
			SwitchButtons(pInfo.UpPoint[(int)eCategory] != 0);
			bButtonUpdate = false;
		}

		attributeScore.UpdateAttributeScore();
	}

	/// <summary>
	/// An attribute that pInfo does not allow raising always has both buttons hidden; the others
	/// follow bSwitch.
	/// </summary>
	public void SwitchButtons(bool bSwitch)
	{
		for (int i = 0; i < 6; ++i)
		{
			bool bActive = bSwitch && pInfo.IsScorePlusAble( eCategory, eFirstAttribute + i);
			buttonPlus[i].gameObject.SetActive(bActive);
			buttonMinus[i].gameObject.SetActive(bActive);
		}
		CheckAverageButton();
	}

	/// <summary>
	/// The even-spread button is shown only while at least one plus button is visible.
	/// </summary>
	public void CheckAverageButton()
	{
		buttonAverage.gameObject.SetActive(System.Array.Exists(buttonPlus, button => button.gameObject.activeSelf));
	}

	/// <summary>
	/// One +1 to the attribute of row nIndex (0 to 5), paid from the category's pool at the tier
	/// PlayerInfo.ScorePlus charges (1, 2 or 3 by the margin over the base, up to 100); false, with
	/// nothing changed, when the pool can't pay it.
	/// </summary>
	public bool OnPlus(int nIndex)
	{
		if (!pInfo.ScorePlus(eCategory, eFirstAttribute + nIndex))
			return false;
		UpdateScores(true);
		return true;
	}

	/// <summary>
	/// Takes back one point of row nIndex, never below the permanent base nor below the value the
	/// page opened with, refunding the tier the margin before the decrement sets, what the matching
	/// plus charged.
	/// </summary>
	public bool OnMinus(int nIndex)
	{
		Constant.PVAIDX ePVA = eFirstAttribute + nIndex;
		short nBase = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(pInfo.nPlayerID).caVarAttr.GetScore(ePVA);
		if (pInfo.caVarAttr.GetScore(ePVA) <= nBase || !pInfo.IsAttributeDiff((int)ePVA))
			return false;
		byte u1CriticalFirst = (byte)((100 - nBase) / 3.0f);
		byte u1CriticalSecond = (byte)((100 - nBase) / 3.0f * 2);
		byte u1StatusMargin = (byte)(pInfo.caVarAttr.GetScore(ePVA) - nBase);
		pInfo.UpPoint[(int)eCategory] += u1StatusMargin > u1CriticalSecond ? 3 : u1StatusMargin > u1CriticalFirst ? 2 : 1;
		pInfo.caVarAttr.aScore[(int)ePVA]--;
		UpdateScores(false);
		return true;
	}

	/// <summary>
	/// Sends only this page's attributes raised above their original value, each as its index and
	/// the increase in one byte (CI_AddStatPoint: serial, count, then the entries).
	/// </summary>
	public void OnOK()
	{
		var raised = new System.Collections.Generic.List<Constant.PVAIDX>();
		for (Constant.PVAIDX ePVA = eFirstAttribute; ePVA < eFirstAttribute + 6; ePVA++)
			if (pInfo.IsAttributeDiff((int)ePVA))
				raised.Add(ePVA);
		NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_AddStatPoint);
		outPacket.Encode8(pInfo.nPlayerSrl);
		outPacket.Encode1((byte)raised.Count);
		foreach (Constant.PVAIDX ePVA in raised)
		{
			outPacket.Encode4((int)ePVA);
			outPacket.Encode1((byte)(pInfo.caVarAttr.GetScore(ePVA) - pInfo.caOriginVarAttr.GetScore(ePVA)));
		}
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
	}

	/// <summary>
	/// Restores the pool and the raised attributes, then redraws and shows the buttons of the
	/// attributes that can be raised again.
	/// </summary>
	public void OnCancel()
	{
		pInfo.UpPoint[(int)eCategory] = pInfo.OriginUpPoint[(int)eCategory];
		for (Constant.PVAIDX ePVA = eFirstAttribute; ePVA < eFirstAttribute + 6; ePVA++)
			if (pInfo.IsAttributeDiff((int)ePVA))
				pInfo.caVarAttr.aScore[(int)ePVA] = pInfo.caOriginVarAttr.aScore[(int)ePVA];
		UpdateScores(false);
		SwitchButtons(true);
	}

	/// <summary>
	/// Even spread: raises the lowest attribute until that fails, then gives one point to each in
	/// turn until a full pass raises nothing, which spends what the lowest could not afford.
	/// </summary>
	public void OnAverage()
	{
		pInfo.ScoreAverage(eCategory);
		UpdateScores(true);
	}

	/// <summary>
	/// Redraws the rows, the total and the points left after a change, then OK/Cancel and the
	/// triangle (bIsUp: raised or lowered).
	/// </summary>
	void UpdateScores(bool bIsUp)
	{
		attributeScore.SetAttributeScore(pInfo, false);
		UpdateOKCancel();
		if (TriangleController != null)
			SetTriangleFlag(bIsUp);
	}

	/// <summary>
	/// Full refresh for a newly shown player.
	/// </summary>
	public void UpdateUI(PlayerInfo pPlayerInfo, bool bProgressEffect)
	{
		int nCategory = (int)eCategory;
		pInfo = pPlayerInfo;
		labelLevel.text = pInfo.Level[nCategory] + string.Empty;
		Vector3 fBeforeScale = spriteExpGage.transform.localScale;
		float fRationScore = pInfo.GetExpPercent(eCategory) / 100.0f;
		spriteExpGage.transform.localScale = new Vector3(fMoTotalGaugeSize * fRationScore, fBeforeScale.y, fBeforeScale.z);
		labelExpPercent.text = pInfo.GetExpPercent(eCategory) + "%";

		attributeScore.SetAttributeScore(pPlayerInfo, bProgressEffect);

		UpdateOKCancel();

		if (TriangleController != null)
			SetTriangleFlag(true);

		bButtonUpdate = true;
	}

	/// <summary>
	/// OK and Cancel are visible only while pInfo has pending changes in this page's category.
	/// </summary>
	void UpdateOKCancel()
	{
		objectOKCancelButton.SetActive(HasScoreDif());
	}

	/// <summary>The category this page shows, and the first of its six attributes.</summary>
	protected abstract Constant.ESCORE_CATEGORY eCategory { get; }
	protected abstract Constant.PVAIDX eFirstAttribute { get; }
	/// <summary>Marks this category's share on the triangle.</summary>
	protected abstract void SetTriangleFlag(bool bIsUp);
	protected abstract bool HasScoreDif();
}
