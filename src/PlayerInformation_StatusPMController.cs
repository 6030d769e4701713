using UnityEngine;

/// <summary>
/// PM page of the player information screen, the sibling of
/// PlayerInformation_StatusDefenseController for the six physical/mental attributes (PVA_FITNESS through PVA_DECISION).
/// Pending changes live in pInfo.caVarAttr and pInfo.UpPoint[2]; the rows are bound in that
/// order to labelScores, spriteScoreGages, buttonPlus and buttonMinus.
/// </summary>
public class PlayerInformation_StatusPMController : MonoBehaviour {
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
		attributeScore.attrPoint = new AttributeScoreSetter.AttributePoint( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_PM, labelAttributePoint);
		attributeScore.attrTotal = new AttributeScoreSetter.AttributeScoreTotal( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_PM, labelTotalScore, spriteTotalScoreGage);
		for (int count = 0; count < 6; ++count)
		{
			attributeScore.attrScores[count] = new AttributeScoreSetter.AttributeScore( Constant.PVAIDX.PVA_FITNESS + count, labelScores[count], spriteScoreGages[count], buttonPlus[count], buttonMinus[count]);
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
			SwitchButtons(pInfo.UpPoint[2] != 0);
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
			bool bActive = bSwitch && pInfo.IsScorePlusAble( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_PM, Constant.PVAIDX.PVA_FITNESS + i);
			buttonPlus[i].gameObject.SetActive(bActive);
			buttonMinus[i].gameObject.SetActive(bActive);
		}
	}

	/// <summary>
	/// Full refresh for a newly shown player.
	/// </summary>
	public void UpdateUI(PlayerInfo pPlayerInfo, bool bProgressEffect)
	{
		Constant.ESCORE_CATEGORY eCategory = Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_PM;
		int nCategory = (int)eCategory;
		pInfo = pPlayerInfo;
		labelLevel.text = pInfo.Level[nCategory] + string.Empty;
		Vector3 fBeforeScale = spriteExpGage.transform.localScale;
		float fRationScore = (float)pInfo.GetExpPercent(eCategory) / 100.0f;
		spriteExpGage.transform.localScale = new Vector3(fMoTotalGaugeSize * fRationScore, fBeforeScale.y, fBeforeScale.z);
		labelExpPercent.text = pInfo.GetExpPercent(eCategory) + "%";

		attributeScore.SetAttributeScore(pPlayerInfo, bProgressEffect);

		UpdateOKCancel();

		if (TriangleController != null)
			TriangleController.SetPMFlag(true, (float)(pInfo.caVarAttr.GetPMStatSum() / (600.0f) * 100.0f));

		bButtonUpdate = true;
	}

	/// <summary>
	/// OK and Cancel are visible only while pInfo has pending physical/mental changes.
	/// </summary>
	void UpdateOKCancel()
	{
		objectOKCancelButton.SetActive(pInfo.IsPMScoreDif());
	}
}
