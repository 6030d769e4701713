using UnityEngine;

/// <summary>
/// A page of the player information screen for one attribute category, the sibling of
/// PlayerInformation_StatusDefenseController for the six attributes from eFirstAttribute on.
/// Pending changes live in pInfo.caVarAttr and pInfo.UpPoint[category]; the rows are bound in that
/// order to labelScores, spriteScoreGages, buttonPlus and buttonMinus.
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
		float fRationScore = (float)pInfo.GetExpPercent(eCategory) / 100.0f;
		spriteExpGage.transform.localScale = new Vector3(fMoTotalGaugeSize * fRationScore, fBeforeScale.y, fBeforeScale.z);
		labelExpPercent.text = pInfo.GetExpPercent(eCategory) + "%";

		attributeScore.SetAttributeScore(pPlayerInfo, bProgressEffect);

		UpdateOKCancel();

		if (TriangleController != null)
			SetTriangleFlag();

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
	protected abstract void SetTriangleFlag();
	protected abstract bool HasScoreDif();
}
