/*
 * Drives the defense page of a player information panel. It shows six defense stats (tackle,
 * marking, positioning, heading, jump, handling) as bars and labels, with plus and minus buttons
 * that spend or refund points from pInfo.UpPoint[1]. UpdateUI binds a PlayerInfo and refreshes the
 * level, experience, shared AttributeScoreSetter rows, right gauges and triangle, then sets
 * bButtonUpdate so the next Update toggles the buttons. Edits go straight into pInfo.caVarAttr,
 * and pInfo.caOriginVarAttr holds the values that OnCancel restores and that minus cannot go
 * below. The player record in TFPermanentData holds the base value that sets each stat's
 * point-cost tiers. OnOK sends the raised amounts as a CI_AddStatPoint packet.
 */
using UnityEngine;

/// <summary>
/// The methods use the inspector references below without null checks, TriangleController excepted,
/// so each one must be assigned.
/// </summary>
public class PlayerInformation_StatusDefenseController : MonoBehaviour {
	/// <summary>
	/// UpdateUI replaces this reference. Every handler and Update read it, so it must be set before
	/// bButtonUpdate is raised or any button handler runs.
	/// </summary>
	public PlayerInfo pInfo;
	public UILabel labelLevel;
	public UISprite spriteExpGage;
	public UILabel labelExpPercent;
	public UILabel labelAttributePoint;
	public UISprite spriteTotalScoreGage;
	public UILabel labelTotalScore;
	public UISprite spriteTackleScoreGage;
	public UILabel labelTackleScore;
	public UISprite spriteMarkingScoreGage;
	public UILabel labelMarkingScore;
	public UISprite spritePositioningScoreGage;
	public UILabel labelPositioningScore;
	public UISprite spriteHeadingScoreGage;
	public UILabel labelHeadingScore;
	public UISprite spriteJumpScoreGage;
	public UILabel labelJumpScore;
	public UISprite spriteHandlingScoreGage;
	public UILabel labelHandlingScore;
	public GameObject objectOKCancelButton;
	public UIImageButton buttonTacklePlus;
	public UIImageButton buttonTackleMinus;
	public UISprite spriteTacklePlusBack;
	public UISprite spriteTackleMinusBack;
	public UIImageButton buttonMarkingPlus;
	public UIImageButton buttonMarkingMinus;
	public UISprite spriteMarkingPlusBack;
	public UISprite spriteMarkingMinusBack;
	public UIImageButton buttonPositioningPlus;
	public UIImageButton buttonPositioningMinus;
	public UISprite spritePositioningPlusBack;
	public UISprite spritePositioningMinusBack;
	public UIImageButton buttonHeadingPlus;
	public UIImageButton buttonHeadingMinus;
	public UISprite spriteHeadingPlusBack;
	public UISprite spriteHeadingMinusBack;
	public UIImageButton buttonJumpPlus;
	public UIImageButton buttonJumpMinus;
	public UISprite spriteJumpPlusBack;
	public UISprite spriteJumpMinusBack;
	public UIImageButton buttonHandlingPlus;
	public UIImageButton buttonHandlingMinus;
	public UISprite spriteHandlingPlusBack;
	public UISprite spriteHandlingMinusBack;
	public UIImageButton buttonAverage;
	/// <summary>
	/// This one is optional: SetDefenseTriangle skips the triangle when it is left unassigned.
	/// </summary>
	public BuildFilledCircleMesh TriangleController;
	/// <summary>
	/// UpdateRightGage scales these on x from the base stat in the stored TFPermanentData record,
	/// not from the edited value, so plus and minus do not move them.
	/// </summary>
	public GameObject objectTackleRightGage;
	public GameObject objectMarkingRightGage;
	public GameObject objectPositioningRightGage;
	public GameObject objectHeadingRightGage;
	public GameObject objectJumpRightGage;
	public GameObject objectHandlingRightGage;

	/// <summary>
	/// A one-shot request that the next Update consumes. UpdateUI raises it, SetButtonUpdate can
	/// raise or clear it, and Update clears it after switching the buttons.
	/// </summary>
	private bool bButtonUpdate = false;
	/// <summary>
	/// These are full-width x scales: fMoTotalGaugeSize for the experience bar at 100 percent,
	/// fMoGroupGaugeSize for the total bar at a sum of 600, and fMoSingleGaugeSize for one stat bar
	/// at a score of 100.
	/// </summary>
	private float fMoTotalGaugeSize = 506;
	private float fMoGroupGaugeSize = 630;
	private float fMoSingleGaugeSize = 522;

	/// <summary>
	/// InitAttributeScore fills this with the point label, the total row and six stat rows. Update
	/// ticks it every frame, and UpdateUI refreshes it through SetAttributeScore.
	/// </summary>
	private AttributeScoreSetter attributeScore = new AttributeScoreSetter();
	
	void Awake()
	{
		// The rows are wired in Awake so attributeScore is ready before any UpdateUI or Update
		// call reaches it.
		InitAttributeScore();
	}

	public void InitAttributeScore()
	{
		// It gets the same single-bar width that the per-stat refresh methods below use.
		attributeScore.fMoSingleGaugeSize = fMoSingleGaugeSize;
		attributeScore.attrPoint = new AttributeScoreSetter.AttributePoint( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE, labelAttributePoint);
		attributeScore.attrTotal = new AttributeScoreSetter.AttributeScoreTotal( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE, labelTotalScore, spriteTotalScoreGage);	
		// count fills slots 0 to 5 in the stat order used throughout the class: tackle, marking,
		// positioning, heading, jump, handling.
		int count = 0;
		attributeScore.attrScores[count++] = new AttributeScoreSetter.AttributeScore( Constant.PVAIDX.PVA_TACKLE, labelTackleScore, spriteTackleScoreGage, buttonTacklePlus, buttonTackleMinus);
		attributeScore.attrScores[count++] = new AttributeScoreSetter.AttributeScore( Constant.PVAIDX.PVA_MARKING, labelMarkingScore, spriteMarkingScoreGage, buttonMarkingPlus, buttonMarkingMinus);	
		attributeScore.attrScores[count++] = new AttributeScoreSetter.AttributeScore( Constant.PVAIDX.PVA_POSITIONING, labelPositioningScore, spritePositioningScoreGage, buttonPositioningPlus, buttonPositioningMinus);	
		attributeScore.attrScores[count++] = new AttributeScoreSetter.AttributeScore( Constant.PVAIDX.PVA_HEADING, labelHeadingScore, spriteHeadingScoreGage, buttonHeadingPlus, buttonHeadingMinus);	
		attributeScore.attrScores[count++] = new AttributeScoreSetter.AttributeScore( Constant.PVAIDX.PVA_JUMP, labelJumpScore, spriteJumpScoreGage, buttonJumpPlus, buttonJumpMinus);	
		attributeScore.attrScores[count++] = new AttributeScoreSetter.AttributeScore( Constant.PVAIDX.PVA_HANDLING, labelHandlingScore, spriteHandlingScoreGage, buttonHandlingPlus, buttonHandlingMinus);	
	}

	/// <summary>
	/// Lets other code request or cancel the deferred button switch that Update performs.
	/// </summary>
	public void SetButtonUpdate(bool bSwitch)
	{
		bButtonUpdate = bSwitch;
	}

	void Update()	
	{		
		// for mobile
		// 포인트가 없으면 다 + - 버튼을 끄고
		// 포인트가 생기면 켜줘야 한다.
		if(bButtonUpdate)
		{
			// Even with points left, SwitchButtons(true) still hides any stat that IsScorePlusAble
			// rejects.
			if(pInfo.UpPoint[1] == 0 )
				SwitchButtons(false);
			else
				SwitchButtons(true);

			// Clearing the flag makes the switch happen once per request rather than every frame.
			bButtonUpdate = false;
		}

		// This runs every frame whether or not a button switch was requested.
		attributeScore.UpdateAttributeScore();
	}


	/// <summary>
	/// It reads the plus buttons' active state, so call it only after those buttons have been
	/// switched. The average button shows when at least one plus button is visible.
	/// </summary>
	public void CheckAverageButton() {
		if (buttonTacklePlus.gameObject.activeSelf || buttonMarkingPlus.gameObject.activeSelf || buttonPositioningPlus.gameObject.activeSelf || 
            buttonHeadingPlus.gameObject.activeSelf || buttonJumpPlus.gameObject.activeSelf || buttonHandlingPlus.gameObject.activeSelf) {
			buttonAverage.gameObject.SetActive(true);
		}
		else {
			buttonAverage.gameObject.SetActive(false);
		}
	}
			
	/// <summary>
	/// Unlike SwitchButtons, this ignores the remaining points: each pair is shown exactly when
	/// IsScorePlusAble allows that stat. OnCancel uses it after restoring the point pool.
	/// </summary>
	public void UpAbleCheckButtons()
	{
		bool bActive = pInfo.IsScorePlusAble( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE, Constant.PVAIDX.PVA_TACKLE);
		buttonTacklePlus.gameObject.SetActive(bActive);
		buttonTackleMinus.gameObject.SetActive(bActive);
		
		bActive = pInfo.IsScorePlusAble( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE, Constant.PVAIDX.PVA_MARKING);
		buttonMarkingPlus.gameObject.SetActive(bActive);
		buttonMarkingMinus.gameObject.SetActive(bActive);
		
		bActive = pInfo.IsScorePlusAble( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE, Constant.PVAIDX.PVA_POSITIONING);
		buttonPositioningPlus.gameObject.SetActive(bActive);
		buttonPositioningMinus.gameObject.SetActive(bActive);
		
		bActive = pInfo.IsScorePlusAble( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE, Constant.PVAIDX.PVA_HEADING);
		buttonHeadingPlus.gameObject.SetActive(bActive);
		buttonHeadingMinus.gameObject.SetActive(bActive);
		
		bActive = pInfo.IsScorePlusAble( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE, Constant.PVAIDX.PVA_JUMP);
		buttonJumpPlus.gameObject.SetActive(bActive);
		buttonJumpMinus.gameObject.SetActive(bActive);
		
		bActive = pInfo.IsScorePlusAble( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE, Constant.PVAIDX.PVA_HANDLING);
		buttonHandlingPlus.gameObject.SetActive(bActive);
		buttonHandlingMinus.gameObject.SetActive(bActive);

		CheckAverageButton();
	}
	
	/// <summary>
	/// With bSwitch true this gives the same result as UpAbleCheckButtons. With false every pair
	/// ends up hidden, because a stat that fails IsScorePlusAble is hidden either way.
	/// </summary>
	public void SwitchButtons( bool bSwitch )
{
		if( pInfo.IsScorePlusAble( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE, Constant.PVAIDX.PVA_TACKLE) )
		{
			buttonTacklePlus.gameObject.SetActive(bSwitch);
			buttonTackleMinus.gameObject.SetActive(bSwitch);
		}
		else
		{
			buttonTacklePlus.gameObject.SetActive(false);
			buttonTackleMinus.gameObject.SetActive(false);
		}

		if( pInfo.IsScorePlusAble( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE, Constant.PVAIDX.PVA_MARKING) )
		{			
			buttonMarkingPlus.gameObject.SetActive(bSwitch);
			buttonMarkingMinus.gameObject.SetActive(bSwitch);
		}	
		else
		{
			buttonMarkingPlus.gameObject.SetActive(false);
			buttonMarkingMinus.gameObject.SetActive(false);
		}
		
		if( pInfo.IsScorePlusAble( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE, Constant.PVAIDX.PVA_POSITIONING) )
		{
			buttonPositioningPlus.gameObject.SetActive(bSwitch);
			buttonPositioningMinus.gameObject.SetActive(bSwitch);
		}	
		else
		{
			buttonPositioningPlus.gameObject.SetActive(false);
			buttonPositioningMinus.gameObject.SetActive(false);
		}
		
		if( pInfo.IsScorePlusAble( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE, Constant.PVAIDX.PVA_HEADING) )
		{
			buttonHeadingPlus.gameObject.SetActive(bSwitch);
			buttonHeadingMinus.gameObject.SetActive(bSwitch);
		}	
		else
		{
			buttonHeadingPlus.gameObject.SetActive(false);
			buttonHeadingMinus.gameObject.SetActive(false);
		}
		
		if( pInfo.IsScorePlusAble( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE, Constant.PVAIDX.PVA_JUMP) )
		{
			buttonJumpPlus.gameObject.SetActive(bSwitch);
			buttonJumpMinus.gameObject.SetActive(bSwitch);
		}	
		else
		{
			buttonJumpPlus.gameObject.SetActive(false);
			buttonJumpMinus.gameObject.SetActive(false);
		}

		if( pInfo.IsScorePlusAble( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE, Constant.PVAIDX.PVA_HANDLING) )
		{
			buttonHandlingPlus.gameObject.SetActive(bSwitch);
			buttonHandlingMinus.gameObject.SetActive(bSwitch);
		}	
		else
		{
			buttonHandlingPlus.gameObject.SetActive(false);
			buttonHandlingMinus.gameObject.SetActive(false);
		}
		// This must come last, since it reads the button states just set.
		CheckAverageButton();

    }

	// 오른쪽 게이지 코드 
	public void UpdateYellowRedLine( GameObject objectGage, float fRestPercent )
	{
		// A new YellowRedLine wrapper is built around the gauge object on each call; nothing is
		// kept between calls.
		var yellowRedLineHandler = new PlayerInformation_StatusToolkit.YellowRedLine( objectGage);
		yellowRedLineHandler.Update(fRestPercent);
	}
	
	public void UpdateRightGage()
	{
		// This is the stored player record looked up by nPlayerID, so these gauges reflect base
		// values, not the points being assigned.
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( pInfo.nPlayerID);
		
		// This is two thirds of the headroom above the base, as a fraction that equals
		// u1CriticalSecond / 100 before truncation. A base of 40 gives (1 - 0.4) / 3 * 2 = 0.4,
		// and a base of 100 gives 0.
		float fRestPercent = (1.0f - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE) / (100.0f)) / 3.0f * 2.0f ;
		Vector3 currentScale = objectTackleRightGage.transform.localScale;
		currentScale.x = fRestPercent;
		objectTackleRightGage.transform.localScale = currentScale;
		
		UpdateYellowRedLine (objectTackleRightGage, fRestPercent);
		
		fRestPercent = (1.0f - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING) / (100.0f)) / 3.0f * 2.0f ;
		currentScale = objectMarkingRightGage.transform.localScale;
		currentScale.x = fRestPercent;
		objectMarkingRightGage.transform.localScale = currentScale;
		
		UpdateYellowRedLine (objectMarkingRightGage, fRestPercent);
		
		fRestPercent = (1.0f - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING) / (100.0f)) / 3.0f * 2.0f ;
		currentScale = objectPositioningRightGage.transform.localScale;
		currentScale.x = fRestPercent;
		objectPositioningRightGage.transform.localScale = currentScale;
		
		UpdateYellowRedLine (objectPositioningRightGage, fRestPercent);
		
		fRestPercent = (1.0f - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING) / (100.0f)) / 3.0f * 2.0f ;
		currentScale = objectHeadingRightGage.transform.localScale;
		currentScale.x = fRestPercent;
		objectHeadingRightGage.transform.localScale = currentScale;
		
		UpdateYellowRedLine ( objectHeadingRightGage, fRestPercent);
		
		fRestPercent = (1.0f - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP) / (100.0f)) / 3.0f * 2.0f ;
		currentScale = objectJumpRightGage.transform.localScale;
		currentScale.x = fRestPercent;
		objectJumpRightGage.transform.localScale = currentScale;
		
		UpdateYellowRedLine (objectJumpRightGage, fRestPercent);
		
		fRestPercent = (1.0f - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING) / (100.0f)) / 3.0f * 2.0f ;
		currentScale = objectHandlingRightGage.transform.localScale;
		currentScale.x = fRestPercent;
		objectHandlingRightGage.transform.localScale = currentScale;
		
		UpdateYellowRedLine ( objectHandlingRightGage, fRestPercent);
	}
	
	public void UpdateTackleScore()
	{
		// The bar width is fMoSingleGaugeSize times score/100, so a score of 50 gives 261. The y
		// and z scales are kept.
		Vector3 fBeforeScale = spriteTackleScoreGage.transform.localScale;
		float fRationScore = (float)pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE) / (float)(100.0f);
		spriteTackleScoreGage.transform.localScale = new Vector3(fMoSingleGaugeSize * fRationScore, fBeforeScale.y, fBeforeScale.z);
		// Concatenating string.Empty turns the number into label text.
		labelTackleScore.text = pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE) + string.Empty;
		Util.SetScoreLabelColor(1, ref labelTackleScore, pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE));
		
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( pInfo.nPlayerID);
		// Cost tiers come from the base stat. The first third of the headroom above base costs 1
		// point per raise, the second third costs 2, and the rest costs 3. A base of 40 gives
		// thresholds 20 and 40. The byte casts truncate, so a base of 41 gives 19 and 39.
		byte u1CriticalFirst = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE)) / 3.0f); 
		byte u1CriticalSecond = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE)) / 3.0f * 2); 
		// This margin is the number of raises above base so far. It goes to AdjustButton together
		// with the two thresholds, in the order margin, second, first.
		byte u1StatusMargin = (byte)(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE) - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE)); 
		
		// The five refresh methods below repeat these steps for their own bar, label, record and
		// buttons, so a change to the rules must be made in all six.
		var buttonHandler = new PlayerInformation_StatusToolkit.AdjustButton( buttonTacklePlus, buttonTackleMinus);		

		buttonHandler.Update(u1StatusMargin, u1CriticalSecond, u1CriticalFirst);
	}
	
	/// <summary>
	/// Marking version of UpdateTackleScore, called by OnCancel and by the marking plus and minus
	/// handlers after the score changes.
	/// </summary>
	public void UpdateMarking()
	{
		Vector3 fBeforeScale = spriteMarkingScoreGage.transform.localScale;
		float fRationScore = (float)pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING) / (float)(100.0f);
		spriteMarkingScoreGage.transform.localScale = new Vector3(fMoSingleGaugeSize * fRationScore, fBeforeScale.y, fBeforeScale.z);
		labelMarkingScore.text = pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING) + string.Empty;
		Util.SetScoreLabelColor(1, ref labelMarkingScore, pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING));
		
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( pInfo.nPlayerID);
		byte u1CriticalFirst = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING)) / 3.0f); 
		byte u1CriticalSecond = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING)) / 3.0f * 2); 
		byte u1StatusMargin = (byte)(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING) - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING)); 

		var buttonHandler = new PlayerInformation_StatusToolkit.AdjustButton( buttonMarkingPlus, buttonMarkingMinus);		
		buttonHandler.Update(u1StatusMargin, u1CriticalSecond, u1CriticalFirst);
	}
	
	/// <summary>
	/// Positioning version of UpdateTackleScore, called after the positioning score changes.
	/// </summary>
	public void UpdatePositioning()
	{
		Vector3 fBeforeScale = spritePositioningScoreGage.transform.localScale;
		float fRationScore = (float)pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING) / (float)(100.0f);
		spritePositioningScoreGage.transform.localScale = new Vector3(fMoSingleGaugeSize * fRationScore, fBeforeScale.y, fBeforeScale.z);
		labelPositioningScore.text = pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING) + string.Empty;
		Util.SetScoreLabelColor(1, ref labelPositioningScore, pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING));
		
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( pInfo.nPlayerID);
		byte u1CriticalFirst = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING)) / 3.0f); 
		byte u1CriticalSecond = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING)) / 3.0f * 2); 
		byte u1StatusMargin = (byte)(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING) - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING)); 
		
		var buttonHandler = new PlayerInformation_StatusToolkit.AdjustButton( buttonPositioningPlus, buttonPositioningMinus);		
		buttonHandler.Update(u1StatusMargin, u1CriticalSecond, u1CriticalFirst);
	}
	
	/// <summary>
	/// Heading version of UpdateTackleScore, called after the heading score changes.
	/// </summary>
	public void UpdateHeading()
	{
		Vector3 fBeforeScale = spriteHeadingScoreGage.transform.localScale;
		float fRationScore = (float)pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING) / (float)(100.0f);
		spriteHeadingScoreGage.transform.localScale = new Vector3(fMoSingleGaugeSize * fRationScore, fBeforeScale.y, fBeforeScale.z);
		labelHeadingScore.text = pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING) + string.Empty;
		Util.SetScoreLabelColor(1, ref labelHeadingScore, pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING));
		
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( pInfo.nPlayerID);
		byte u1CriticalFirst = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING)) / 3.0f); 
		byte u1CriticalSecond = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING)) / 3.0f * 2); 
		byte u1StatusMargin = (byte)(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING) - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING)); 
		
		var buttonHandler = new PlayerInformation_StatusToolkit.AdjustButton( buttonHeadingPlus, buttonHeadingMinus);		
		buttonHandler.Update(u1StatusMargin, u1CriticalSecond, u1CriticalFirst);
	}
	
	/// <summary>
	/// Jump version of UpdateTackleScore, called after the jump score changes.
	/// </summary>
	public void UpdateJump()
	{
		Vector3 fBeforeScale = spriteJumpScoreGage.transform.localScale;
		float fRationScore = (float)pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP) / (float)(100.0f);
		spriteJumpScoreGage.transform.localScale = new Vector3(fMoSingleGaugeSize * fRationScore, fBeforeScale.y, fBeforeScale.z);
		labelJumpScore.text = pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP) + string.Empty;
		Util.SetScoreLabelColor(1, ref labelJumpScore, pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP));
		
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( pInfo.nPlayerID);
		byte u1CriticalFirst = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP)) / 3.0f); 
		byte u1CriticalSecond = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP)) / 3.0f * 2); 
		byte u1StatusMargin = (byte)(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP) - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP)); 
		
		var buttonHandler = new PlayerInformation_StatusToolkit.AdjustButton( buttonJumpPlus, buttonJumpMinus);		
		buttonHandler.Update(u1StatusMargin, u1CriticalSecond, u1CriticalFirst);
	}
	
	/// <summary>
	/// Handling version of UpdateTackleScore, called after the handling score changes.
	/// </summary>
	public void UpdateHandling()
	{
		Vector3 fBeforeScale = spriteHandlingScoreGage.transform.localScale;
		float fRationScore = (float)pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING) / (float)(100.0f);
		spriteHandlingScoreGage.transform.localScale = new Vector3(fMoSingleGaugeSize * fRationScore, fBeforeScale.y, fBeforeScale.z);
		labelHandlingScore.text = pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING) + string.Empty;
		Util.SetScoreLabelColor(1, ref labelHandlingScore, pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING));
		
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( pInfo.nPlayerID);
		byte u1CriticalFirst = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING)) / 3.0f); 
		byte u1CriticalSecond = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING)) / 3.0f * 2); 
		byte u1StatusMargin = (byte)(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING) - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING)); 

		var buttonHandler = new PlayerInformation_StatusToolkit.AdjustButton( buttonHandlingPlus, buttonHandlingMinus);		
		buttonHandler.Update(u1StatusMargin, u1CriticalSecond, u1CriticalFirst);
	}
	
	public void UpdateCommon()
	{
		// The total bar is full at a sum of 600, so a sum of 300 gives 630 * 0.5 = 315.
		int nTotal = pInfo.caVarAttr.GetDefenseStatSum();
		Vector3 fBeforeScale = spriteTotalScoreGage.transform.localScale;
		float fRationScore = nTotal / 600.0f;
		spriteTotalScoreGage.transform.localScale = new Vector3(fMoGroupGaugeSize * fRationScore, fBeforeScale.y, fBeforeScale.z);
		labelTotalScore.text = nTotal + string.Empty;
		Util.SetScoreLabelColor(2, ref labelTotalScore, nTotal);
		
		// The points label is redrawn here as well, which OnCancel relies on after it restores
		// UpPoint[1].
		labelAttributePoint.text = pInfo.UpPoint[1] + string.Empty;
	}
	
	public void UpdateUI(PlayerInfo pPlayerInfo, bool bProgressEffect)
	{
		Constant.ESCORE_CATEGORY eCategory = Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE;
		int nCategory = (int)eCategory;
		// pInfo is stored first, since every step below and every later handler reads it.
		pInfo = pPlayerInfo;
		labelLevel.text = pInfo.Level[nCategory] + string.Empty;
		Vector3 fBeforeScale = spriteExpGage.transform.localScale;
		// GetExpPercent is treated as 0..100, so 75 gives a width of 506 * 0.75 = 379.5, and the
		// label shows it with a percent sign.
		float fRationScore = pInfo.GetExpPercent(eCategory) / 100.0f;
		spriteExpGage.transform.localScale = new Vector3(fMoTotalGaugeSize * fRationScore, fBeforeScale.y, fBeforeScale.z);
		labelExpPercent.text = pInfo.GetExpPercent(eCategory) + "%";
		// The tooltip header is a string table entry followed by the level number.
		string strTemp = Singleton<StringTable>.UniqueInstance.GetString(91000082) + pInfo.Level[nCategory];
		// DontRequireReceiver lets these SendMessage calls pass without error when no component on
		// the label handles the tooltip messages.
		labelExpPercent.SendMessage("SetTooltipColumnData", strTemp, SendMessageOptions.DontRequireReceiver);
		labelExpPercent.SendMessage("SetTooltipData", pInfo.GetExpToString(eCategory), SendMessageOptions.DontRequireReceiver);
		
		// After the shared rows are set, the OK/Cancel visibility, base gauges and triangle are
		// refreshed from the new pInfo.
		attributeScore.SetAttributeScore(pPlayerInfo, bProgressEffect);
		
		UpdateOKCancel();
		
		// Button switching is deferred: bButtonUpdate, set at the end of this method, makes the
		// next Update call SwitchButtons.
		UpdateRightGage();
		
		// initialize triangle size
		SetDefenseTriangle(true);
		// initialize triangle size

		bButtonUpdate = true;
	}
	
	// 게이지를 증가 시키는 것이 아닌 삼가형 전체 사이즈를 변경한다.
	private void SetDefenseTriangle(bool bIsUp)
	{
		// Without a triangle, the defense total is shown only by the total bar.
		if( TriangleController == null)
			return;
		// The stat sum goes in as a percentage of 600, so 450 becomes 75. bIsUp is true after
		// UpdateUI and raises, and false after lowering or cancel.
		TriangleController.SetDefenseFlag(bIsUp, (float)(pInfo.caVarAttr.GetDefenseStatSum() / (600.0f) * 100.0f));
	}
	
	void UpdateOKCancel()
	{
		// The buttons are shown only while IsDefenseScoreDif reports true. This is rechecked after
		// every plus, minus, cancel and UpdateUI.
		if(pInfo.IsDefenseScoreDif())
			objectOKCancelButton.SetActive(true);
		else
			objectOKCancelButton.SetActive(false);			
	}
	
	public void OnOK()
	{
		// u1Count counts the stats raised above their origin value. It is encoded ahead of the
		// pairs, so it must equal the number of index and amount pairs written below.
		byte u1Count = 0;
		// The array is indexed by the stat enum value and sized to hold PVA_HANDLING; entries left
		// at zero are skipped when writing.
		ushort[] nDif = new ushort[(int)Constant.PVAIDX.PVA_HANDLING + 1];
		for(Constant.PVAIDX ePVA = Constant.PVAIDX.PVA_TACKLE ;ePVA <= Constant.PVAIDX.PVA_HANDLING; ePVA++)
		{
			// Only raises are counted. A stat at or below its origin leaves its slot at zero.
			if(pInfo.caVarAttr.GetScore(ePVA) > pInfo.caOriginVarAttr.GetScore(ePVA))
			{
				u1Count++;
				nDif[(int)ePVA] = (ushort)(pInfo.caVarAttr.GetScore(ePVA) - pInfo.caOriginVarAttr.GetScore(ePVA));
			}
		}
		
		// 패킷을 전송하고
		NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_AddStatPoint);
		// Layout: serial via Encode8 and count via Encode1, then for each raised stat its index
		// via Encode4 and its amount via Encode1. Raising tackle by 3 and jump by 1 writes count
		// 2, then those two pairs in enum order.
		outPacket.Encode8(pInfo.nPlayerSrl);
		outPacket.Encode1(u1Count);
		for(byte u1Loop = 0; u1Loop < (byte)Constant.PVAIDX.PVA_HANDLING + 1; u1Loop++)
		{
			if(nDif[u1Loop] == 0)
				continue;
			
			outPacket.Encode4(u1Loop);
			outPacket.Encode1((byte)nDif[u1Loop]);
		}
		// Local scores and points are not reset here, so pInfo still holds the edited values after
		// sending.
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket( outPacket, Protocol.EINTERCLIENT.NUM_IC);
	}
	
	public void OnCancel()
	{
		// Every point spent in this session comes back in one step by restoring the origin pool,
		// rather than by summing per-stat refunds.
		pInfo.UpPoint[1] = pInfo.OriginUpPoint[1];
		for(Constant.PVAIDX ePVA = Constant.PVAIDX.PVA_TACKLE ;ePVA <= Constant.PVAIDX.PVA_HANDLING; ePVA++)
		{
			// Only raised stats are reset and redrawn. The minus handlers stop at the origin
			// value, so no stat should sit below it.
			if(pInfo.caVarAttr.GetScore(ePVA) > pInfo.caOriginVarAttr.GetScore(ePVA))
			{
				pInfo.caVarAttr.aScore[(int)ePVA] = pInfo.caOriginVarAttr.aScore[(int)ePVA];
				
				if(ePVA == Constant.PVAIDX.PVA_TACKLE)
					UpdateTackleScore();
				else if(ePVA == Constant.PVAIDX.PVA_MARKING)
					UpdateMarking();
				else if(ePVA == Constant.PVAIDX.PVA_POSITIONING)
					UpdatePositioning();
				else if(ePVA == Constant.PVAIDX.PVA_HEADING)
					UpdateHeading();
				else if(ePVA == Constant.PVAIDX.PVA_JUMP)
					UpdateJump();
				else if(ePVA == Constant.PVAIDX.PVA_HANDLING)
					UpdateHandling();	
			}
		}
		// The per-stat methods do not redraw the total bar or the points label, so they are
		// refreshed once here.
		UpdateCommon();
		
		UpdateOKCancel();
		
		// UpAbleCheckButtons is used instead of SwitchButtons because points have just been
		// restored.
		UpAbleCheckButtons();

		// set defense triangle
		SetDefenseTriangle(false);
		// set defense triangle
	}
	
	public void OnAverage()
	{
		// This first raises the lowest stat repeatedly, then spends what is left round-robin over
		// all six stats.
		RecursiveAverage();
		bool bIsOut = false;
		// Each pass tries one raise per stat in a fixed order. Every success costs at least one
		// point, so the loop ends once no raise is affordable. For example, if two points are left
		// and the lowest stat needs 3, RecursiveAverage stops, but a stat still in its 1-point
		// tier can take them here.
		while(!bIsOut)
		{
			bool bIs1 = OnTacklePlus();
			bool bIs2 = OnMarkingPlus();
			bool bIs3 = OnPositioningPlus();
			bool bIs4 = OnHeadingPlus();
			bool bIs5 = OnJumpPlus();
			bool bIs6 = OnHandlingPlus();
			if(!bIs1 && !bIs2 && !bIs3 && !bIs4 && !bIs5 && !bIs6)
				bIsOut = true;
		}
	}
	
	private void RecursiveAverage()
	{
		//가장 작은놈을 찾아서 
		Constant.PVAIDX eRecursive = Constant.PVAIDX.PVA_TACKLE;
		// Starting at 100 with a strict comparison sends ties to the earliest stat in enum order.
		// When every stat is at 100, tackle stays chosen and its plus fails at the cap, which ends
		// the recursion.
		short u2Temp = 100;
		for(Constant.PVAIDX ePVA = Constant.PVAIDX.PVA_TACKLE; ePVA <= Constant.PVAIDX.PVA_HANDLING; ePVA++)
		{
			if(u2Temp > pInfo.caVarAttr.GetScore(ePVA))
			{
				u2Temp = pInfo.caVarAttr.GetScore(ePVA);
				eRecursive = ePVA;
			}
		}
		//그놈을 재귀적으로 증가시키고 다시 재귀호출
		bool bShutdown = true;
		// The chosen stat is raised by one. A failed raise (no points, tier cost too high, or cap)
		// stops the recursion even if other stats could still be raised.
		switch(eRecursive)
		{
		case Constant.PVAIDX.PVA_TACKLE:
			bShutdown = OnTacklePlus();
			break;
		case Constant.PVAIDX.PVA_MARKING:
			bShutdown = OnMarkingPlus();
			break;
		case Constant.PVAIDX.PVA_POSITIONING:
			bShutdown = OnPositioningPlus();
			break;
		case Constant.PVAIDX.PVA_HEADING:
			bShutdown = OnHeadingPlus();
			break;
		case Constant.PVAIDX.PVA_JUMP:
			bShutdown = OnJumpPlus();
			break;
		case Constant.PVAIDX.PVA_HANDLING:
			bShutdown = OnHandlingPlus();
			break;
		// Any index without a handler stops the recursion.
		default:
			bShutdown = false;
			break;
		}
		// Depth grows by one per successful raise, and each raise costs at least one point, so
		// depth is bounded by the starting pool.
		if(bShutdown)
			RecursiveAverage();
	}
	
	//++
	//--
	public bool OnTacklePlus()
	{
		// Checking for an empty pool here means the 1-point branch below needs no check of its
		// own.
		if(pInfo.UpPoint[1] == 0)
			return false;
		
		//최고치
		if(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE) >= 100)
			return false;
		
		// Tiers come from the base stat in the stored record, while the score being raised is
		// pInfo's edited copy.
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( pInfo.nPlayerID);
		byte u1CriticalFirst = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE)) / 3.0f); 
		byte u1CriticalSecond = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE)) / 3.0f * 2); 
		byte u1StatusMargin = (byte)(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE) - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE)); 
		// margin + 1 is the margin this raise would reach. With a base of 40 (thresholds 20 and
		// 40), a score of 60 has margin 20, and 21 > 20 makes the raise cost 2. At 80 the margin
		// is 40, and 41 > 40 makes it cost 3.
		if(u1StatusMargin + 1 > u1CriticalSecond)
		{
			// It fails without changing anything when the pool cannot pay the full tier cost.
			if(pInfo.UpPoint[1] < 3)
				return false;
			pInfo.UpPoint[1] -= 3;
		}
		else if(u1StatusMargin + 1 > u1CriticalFirst)
		{
			if(pInfo.UpPoint[1] < 2)
				return false;
			pInfo.UpPoint[1] -= 2;
		}
		else
		{
			pInfo.UpPoint[1] -= 1;
		}
		
		// The score is written directly into caVarAttr.aScore. The bar, points label, OK/Cancel
		// and triangle are then redrawn to match.
		pInfo.caVarAttr.aScore[(int)Constant.PVAIDX.PVA_TACKLE]++;
		UpdateTackleScore();
		
		labelAttributePoint.text = pInfo.UpPoint[1] + string.Empty;
		
		UpdateOKCancel();

		// set defense triangle
		SetDefenseTriangle(true);
		// set defense triangle

		return true;
	}
	
	/// <summary>
	/// Undoes the last raise. Returns false when the stat is already at its base or at its origin
	/// value, whichever it reaches first.
	/// </summary>
	public bool OnTackleMinus()
	{
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( pInfo.nPlayerID);

		if(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE) <= tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE))
			return false;
		
		if(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE) <= pInfo.caOriginVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE))
			return false;
		
		byte u1CriticalFirst = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE)) / 3.0f); 
		byte u1CriticalSecond = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE)) / 3.0f * 2); 
		byte u1StatusMargin = (byte)(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE) - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE)); 
		// This compares the margin before lowering, which is the margin the matching plus reached,
		// so the refund equals what that raise cost. At score 81 with base 40 the margin is 41 >
		// 40 and 3 points come back, as charged going from 80 to 81.
		if(u1StatusMargin > u1CriticalSecond)
		{
			pInfo.UpPoint[1] += 3;
		}
		else if(u1StatusMargin > u1CriticalFirst)
		{
			pInfo.UpPoint[1] += 2;
		}
		else
		{
			pInfo.UpPoint[1] += 1;
		}
		
		// Lowering happens after the refund is chosen, since the tier depends on the margin before
		// the change.
		pInfo.caVarAttr.aScore[(int)Constant.PVAIDX.PVA_TACKLE]--;
		UpdateTackleScore();
		
		labelAttributePoint.text = pInfo.UpPoint[1] + string.Empty;
		
		UpdateOKCancel();

		// set defense triangle
		SetDefenseTriangle(false);
		// set defense triangle

		return true;		
	}
	
	//++
	//--
	public bool OnMarkingPlus()
	{
		if(pInfo.UpPoint[1] == 0)
			return false;
		
		//최고치
		if(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING) >= 100)
			return false;
		
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( pInfo.nPlayerID);
		byte u1CriticalFirst = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING)) / 3.0f); 
		byte u1CriticalSecond = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING)) / 3.0f * 2); 
		byte u1StatusMargin = (byte)(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING) - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING)); 
		if(u1StatusMargin + 1 > u1CriticalSecond)
		{
			if(pInfo.UpPoint[1] < 3)
				return false;
			pInfo.UpPoint[1] -= 3;
		}
		else if(u1StatusMargin + 1 > u1CriticalFirst)
		{
			if(pInfo.UpPoint[1] < 2)
				return false;
			pInfo.UpPoint[1] -= 2;
		}
		else
		{
			pInfo.UpPoint[1] -= 1;
		}
		
		pInfo.caVarAttr.aScore[(int)Constant.PVAIDX.PVA_MARKING]++;
		UpdateMarking();
		
		labelAttributePoint.text = pInfo.UpPoint[1] + string.Empty;
		
		UpdateOKCancel();

		// set defense triangle
		SetDefenseTriangle(true);
		// set defense triangle

		return true;
	}
	
	/// <summary>
	/// Follows OnTackleMinus for marking: it stops at the base or origin value, and the refund tier
	/// uses the margin before lowering.
	/// </summary>
	public bool OnMarkingMinus()
	{
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( pInfo.nPlayerID);
		
		if(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING) <= tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING))
			return false;
		
		if(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING) <= pInfo.caOriginVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING))
			return false;
		
		byte u1CriticalFirst = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING)) / 3.0f); 
		byte u1CriticalSecond = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING)) / 3.0f * 2); 
		byte u1StatusMargin = (byte)(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING) - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_MARKING)); 
		if(u1StatusMargin > u1CriticalSecond)
		{
			pInfo.UpPoint[1] += 3;
		}
		else if(u1StatusMargin > u1CriticalFirst)
		{
			pInfo.UpPoint[1] += 2;
		}
		else
		{
			pInfo.UpPoint[1] += 1;
		}
		
		pInfo.caVarAttr.aScore[(int)Constant.PVAIDX.PVA_MARKING]--;
		UpdateMarking();
		
		labelAttributePoint.text = pInfo.UpPoint[1] + string.Empty;
		
		UpdateOKCancel();

		// set defense triangle
		SetDefenseTriangle(false);
		// set defense triangle
		return true;
	}
	
	//++
	//--
	public bool OnPositioningPlus()
	{
		if(pInfo.UpPoint[1] == 0)
			return false;
		
		//최고치
		if(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING) >= 100)
			return false;
		
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( pInfo.nPlayerID);
		byte u1CriticalFirst = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING)) / 3.0f); 
		byte u1CriticalSecond = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING)) / 3.0f * 2); 
		byte u1StatusMargin = (byte)(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING) - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING)); 
		if(u1StatusMargin + 1 > u1CriticalSecond)
		{
			if(pInfo.UpPoint[1] < 3)
				return false;
			pInfo.UpPoint[1] -= 3;
		}
		else if(u1StatusMargin + 1 > u1CriticalFirst)
		{
			if(pInfo.UpPoint[1] < 2)
				return false;
			pInfo.UpPoint[1] -= 2;
		}
		else
		{
			pInfo.UpPoint[1] -= 1;
		}
		
		pInfo.caVarAttr.aScore[(int)Constant.PVAIDX.PVA_POSITIONING]++;
		UpdatePositioning();
		
		labelAttributePoint.text = pInfo.UpPoint[1] + string.Empty;
		
		UpdateOKCancel();

		// set defense triangle
		SetDefenseTriangle(true);
		// set defense triangle
		return true;
	}
	
	/// <summary>
	/// Follows OnTackleMinus for positioning, refunding the tier the last raise paid.
	/// </summary>
	public bool OnPositioningMinus()
	{
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( pInfo.nPlayerID);
		
		if(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING) <= tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING))
			return false;
		
		if(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING) <= pInfo.caOriginVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING))
			return false;
		
		byte u1CriticalFirst = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING)) / 3.0f); 
		byte u1CriticalSecond = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING)) / 3.0f * 2); 
		byte u1StatusMargin = (byte)(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING) - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING)); 
		if(u1StatusMargin > u1CriticalSecond)
		{
			pInfo.UpPoint[1] += 3;
		}
		else if(u1StatusMargin > u1CriticalFirst)
		{
			pInfo.UpPoint[1] += 2;
		}
		else
		{
			pInfo.UpPoint[1] += 1;
		}
		
		pInfo.caVarAttr.aScore[(int)Constant.PVAIDX.PVA_POSITIONING]--;
		UpdatePositioning();
		
		labelAttributePoint.text = pInfo.UpPoint[1] + string.Empty;
		
		UpdateOKCancel();

		// set defense triangle
		SetDefenseTriangle(false);
		// set defense triangle
		return true;
	}
	
	//++
	//--
	public bool OnHeadingPlus()
	{
		if(pInfo.UpPoint[1] == 0)
			return false;
		
		//최고치
		if(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING) >= 100)
			return false;
		
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( pInfo.nPlayerID);
		byte u1CriticalFirst = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING)) / 3.0f); 
		byte u1CriticalSecond = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING)) / 3.0f * 2); 
		byte u1StatusMargin = (byte)(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING) - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING)); 
		if(u1StatusMargin + 1 > u1CriticalSecond)
		{
			if(pInfo.UpPoint[1] < 3)
				return false;
			pInfo.UpPoint[1] -= 3;
		}
		else if(u1StatusMargin + 1 > u1CriticalFirst)
		{
			if(pInfo.UpPoint[1] < 2)
				return false;
			pInfo.UpPoint[1] -= 2;
		}
		else
		{
			pInfo.UpPoint[1] -= 1;
		}
		
		pInfo.caVarAttr.aScore[(int)Constant.PVAIDX.PVA_HEADING]++;
		UpdateHeading();
		
		labelAttributePoint.text = pInfo.UpPoint[1] + string.Empty;
		
		UpdateOKCancel();

		// set defense triangle
		SetDefenseTriangle(true);
		// set defense triangle
		return true;
	}
	
	/// <summary>
	/// Follows OnTackleMinus for heading, refunding the tier the last raise paid.
	/// </summary>
	public bool OnHeadingMinus()
	{
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( pInfo.nPlayerID);
		
		if(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING) <= tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING))
			return false;
		
		if(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING) <= pInfo.caOriginVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING))
			return false;
		
		byte u1CriticalFirst = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING)) / 3.0f); 
		byte u1CriticalSecond = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING)) / 3.0f * 2); 
		byte u1StatusMargin = (byte)(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING) - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HEADING)); 
		if(u1StatusMargin > u1CriticalSecond)
		{
			pInfo.UpPoint[1] += 3;
		}
		else if(u1StatusMargin > u1CriticalFirst)
		{
			pInfo.UpPoint[1] += 2;
		}
		else
		{
			pInfo.UpPoint[1] += 1;
		}
		
		pInfo.caVarAttr.aScore[(int)Constant.PVAIDX.PVA_HEADING]--;
		UpdateHeading();
		
		labelAttributePoint.text = pInfo.UpPoint[1] + string.Empty;
		
		UpdateOKCancel();

		// set defense triangle
		SetDefenseTriangle(false);
		// set defense triangle
		return true;
	}
	
	//++
	//--
	public bool OnJumpPlus()
	{
		if(pInfo.UpPoint[1] == 0)
			return false;
		
		//최고치
		if(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP) >= 100)
			return false;
		
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( pInfo.nPlayerID);
		byte u1CriticalFirst = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP)) / 3.0f); 
		byte u1CriticalSecond = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP)) / 3.0f * 2); 
		byte u1StatusMargin = (byte)(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP) - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP)); 
		if(u1StatusMargin + 1 > u1CriticalSecond)
		{
			if(pInfo.UpPoint[1] < 3)
				return false;
			pInfo.UpPoint[1] -= 3;
		}
		else if(u1StatusMargin + 1 > u1CriticalFirst)
		{
			if(pInfo.UpPoint[1] < 2)
				return false;
			pInfo.UpPoint[1] -= 2;
		}
		else
		{
			pInfo.UpPoint[1] -= 1;
		}
		
		pInfo.caVarAttr.aScore[(int)Constant.PVAIDX.PVA_JUMP]++;
		UpdateJump();
		
		labelAttributePoint.text = pInfo.UpPoint[1] + string.Empty;
		
		UpdateOKCancel();

		// set defense triangle
		SetDefenseTriangle(true);
		// set defense triangle
		return true;
	}
	
	/// <summary>
	/// Follows OnTackleMinus for jump, refunding the tier the last raise paid.
	/// </summary>
	public bool OnJumpMinus()
	{
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( pInfo.nPlayerID);
		
		if(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP) <= tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP))
			return false;
		
		if(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP) <= pInfo.caOriginVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP))
			return false;
		
		byte u1CriticalFirst = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP)) / 3.0f); 
		byte u1CriticalSecond = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP)) / 3.0f * 2); 
		byte u1StatusMargin = (byte)(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP) - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_JUMP)); 
		if(u1StatusMargin > u1CriticalSecond)
		{
			pInfo.UpPoint[1] += 3;
		}
		else if(u1StatusMargin > u1CriticalFirst)
		{
			pInfo.UpPoint[1] += 2;
		}
		else
		{
			pInfo.UpPoint[1] += 1;
		}
		
		pInfo.caVarAttr.aScore[(int)Constant.PVAIDX.PVA_JUMP]--;
		UpdateJump();
		
		labelAttributePoint.text = pInfo.UpPoint[1] + string.Empty;
		
		UpdateOKCancel();

		// set defense triangle
		SetDefenseTriangle(false);
		// set defense triangle
		return true;
	}
	
	//++
	//--
	public bool OnHandlingPlus()
	{
		if(pInfo.UpPoint[1] == 0)
			return false;
		
		//최고치
		if(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING) >= 100)
			return false;
		
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( pInfo.nPlayerID);
		byte u1CriticalFirst = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING)) / 3.0f); 
		byte u1CriticalSecond = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING)) / 3.0f * 2); 
		byte u1StatusMargin = (byte)(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING) - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING)); 
		if(u1StatusMargin + 1 > u1CriticalSecond)
		{
			if(pInfo.UpPoint[1] < 3)
				return false;
			pInfo.UpPoint[1] -= 3;
		}
		else if(u1StatusMargin + 1 > u1CriticalFirst)
		{
			if(pInfo.UpPoint[1] < 2)
				return false;
			pInfo.UpPoint[1] -= 2;
		}
		else
		{
			pInfo.UpPoint[1] -= 1;
		}
		
		pInfo.caVarAttr.aScore[(int)Constant.PVAIDX.PVA_HANDLING]++;
		UpdateHandling();
		
		labelAttributePoint.text = pInfo.UpPoint[1] + string.Empty;
		
		UpdateOKCancel();

		// set defense triangle
		SetDefenseTriangle(true);
		// set defense triangle
		return true;
	}
	
	/// <summary>
	/// Follows OnTackleMinus for handling: it stops at the base or origin value, and a margin above
	/// u1CriticalSecond refunds 3 points.
	/// </summary>
	public bool OnHandlingMinus()
	{
		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( pInfo.nPlayerID);
		
		if(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING) <= tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING))
			return false;
		
		if(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING) <= pInfo.caOriginVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING))
			return false;
		
		byte u1CriticalFirst = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING)) / 3.0f); 
		byte u1CriticalSecond = (byte)((100 - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING)) / 3.0f * 2); 
		byte u1StatusMargin = (byte)(pInfo.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING) - tfPlayer.caVarAttr.GetScore(Constant.PVAIDX.PVA_HANDLING)); 
		if(u1StatusMargin > u1CriticalSecond)
		{
			pInfo.UpPoint[1] += 3;
		}
		else if(u1StatusMargin > u1CriticalFirst)
		{
			pInfo.UpPoint[1] += 2;
		}
		else
		{
			pInfo.UpPoint[1] += 1;
		}
		
		pInfo.caVarAttr.aScore[(int)Constant.PVAIDX.PVA_HANDLING]--;
		UpdateHandling();
		
		labelAttributePoint.text = pInfo.UpPoint[1] + string.Empty;
		
		UpdateOKCancel();

		// set defense triangle
		SetDefenseTriangle(false);
		// set defense triangle
		return true;
	}
}
