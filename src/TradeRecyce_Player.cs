/*
 * Shows one player row in the recycle trade list, along with its effects. _OnPlayerInfo fills
 * labels and icons and keeps the PlayerInfo in pInfo for OpenPlayerInfomation. _OnStateChange
 * switches the button between select and eject sprites and text, shows the selected background,
 * and disables the button while locked. _OnHilight shows the effect objects and runs a routine
 * that sweeps a light across three times at random intervals and then hides them. OnDisable hides
 * the effects as well.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using System.Collections;

public class TradeRecyce_Player : TradeRecycle_PlayerBase
{
	[SerializeField] UIRole			position						= null;
	[SerializeField] UILabel		name							= null;
	[SerializeField] UIRole			preferPosition					= null;
	[SerializeField] GradeStar		gradeStar						= null;
	[SerializeField] UILabel		level							= null;
	[SerializeField] UISprite		spriteSkillIcon					= null;
	[SerializeField] UILabel		age								= null;
	[SerializeField] UILabel		recycleQuality					= null;

	[SerializeField] UIImageButton	button							= null;
	[SerializeField] UILabel		buttonLabel						= null;
	
	[SerializeField] GameObject		selectedBg						= null;
	[SerializeField] GameObject		objectEffect					= null;
	[SerializeField] GameObject		objectFirstEffect				= null;
	[SerializeField] GameObject		objectSecondEffect				= null;
	[SerializeField] GameObject		objectLastEffect				= null;
	[SerializeField] GameObject		objectLastEffectSlideLight		= null;
	
	protected override void _OnPlayerInfo(PlayerInfo _info)
	{
		pInfo = _info;
		
		position.Set(pInfo.Position);
		
		// The label shows the shortened last name, while the tooltip gets the full name.
		name.ShortenText(pInfo.caConstAttr.sLastName, "...");
        name.SendMessage("SetTooltipData", pInfo.GetFullName(), SendMessageOptions.DontRequireReceiver);
		
		preferPosition.Set((Position)pInfo.caConstAttr.nPreferPosition1);
		
		gradeStar.SetGrade(pInfo.caVarAttr.GetOffenseStatSum(), pInfo.caVarAttr.GetDefenseStatSum(), pInfo.caVarAttr.GetPMStatSum(), pInfo.caVarAttr.GetStatSum());
		
		level.text = pInfo.GetPlayerLevel().ToString();
		level.SendMessage("SetTooltipData", level.text);

		// A skill id of 0 means the player has no skill, so the icon is hidden.
		if (pInfo.nSkillID != 0)
		{
			spriteSkillIcon.gameObject.SetActive(true);
			F1SimulationEngine.TFSkillLevel skillInfo = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(pInfo.nSkillID);
			spriteSkillIcon.spriteName = skillInfo.sIconS;
			spriteSkillIcon.MakePixelPerfect();
			// This tooltip receives the whole PlayerInfo rather than text.
			spriteSkillIcon.SendMessage("SetTooltipData", pInfo, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			spriteSkillIcon.gameObject.SetActive(false);
		}

		age.text = pInfo.caConstAttr.Age + string.Empty;
		age.SendMessage("SetTooltipData", age.text, SendMessageOptions.DontRequireReceiver);
		recycleQuality.text = pInfo.caConstAttr.recycleQuality.ToString();
		recycleQuality.SendMessage("SetTooltipData", recycleQuality.text, SendMessageOptions.DontRequireReceiver);
	}
	
	protected override void _OnStateChange()
	{
		if (selected)
		{
			button.normalSprite		= "bt_eject";
			button.hoverSprite		= "bt_eject_r";
			button.pressedSprite	= "bt_eject_c";
			// When selected, the disabled sprite is the same as the pressed one.
			button.disabledSprite	= "bt_eject_c";
			
			buttonLabel.stringId	= 92000401;
		 }
		else
		{
			button.normalSprite		= "bt_select";
			button.hoverSprite		= "bt_select_r";
			button.pressedSprite	= "bt_select_c";
			button.disabledSprite	= "bt_select_d";
			
			buttonLabel.stringId	= 92000400;
		}
		
		button.UpdateImage();		
		selectedBg.SetActive(selected);
		// A locked row still shows its selection state, but its button cannot be pressed.
		button.isEnabled = !locked;
	}
	
	protected override void _OnHilight()
	{
		objectEffect.SetActive(true);
		// Only the container and the last effect are turned on; the first and second effects stay
		// hidden.
		objectFirstEffect.SetActive(false);
		objectSecondEffect.SetActive(false);
		objectLastEffect.SetActive(true);

		StartCoroutine(_AsyncHilight());
	}

	public void OpenPlayerInfomation()
	{
		Util.CreatePlayerInfoPopup();
		
		// The popup is found by type after it is created; if none is found, nothing more happens.
		PlayerInformationController playerInformationController = FindObjectOfType(typeof(PlayerInformationController)) as PlayerInformationController;
		if (playerInformationController != null)
		{
			playerInformationController.UpdateUI(pInfo, true, true, true, true);
			playerInformationController.objectFrom = gameObject;
		}
	}
	
	IEnumerator _AsyncHilight()
	{
		int repetingTimes = 3;
		
		for (int i = 0; i < repetingTimes; ++i)
		{
			// A zero-duration tween puts the light at x = -300, then a one-second tween slides it
			// to x = 300, so each pass starts from the left.
			TweenPosition.Begin(objectLastEffectSlideLight, 0f, new Vector3(-300f, 0f, -1f));
			TweenPosition.Begin(objectLastEffectSlideLight, 1f,  new Vector3( 300f, 0f, -1f));

			yield return new WaitForSeconds(Random.RandomRange(2f, 6f));
		}

		yield return new WaitForSeconds(Random.RandomRange(1f, 2f));

		objectEffect.SetActive(false);
		objectFirstEffect.SetActive(false);
		objectSecondEffect.SetActive(false);
		objectLastEffect.SetActive(false);
	}
	
	void OnDisable()
	{
		// Disabling the object stops _AsyncHilight, so the effects are hidden here to keep them
		// from staying visible.
		objectEffect.SetActive(false);
		objectFirstEffect.SetActive(false);
		objectSecondEffect.SetActive(false);
		objectLastEffect.SetActive(false);
	}
}
