/*
 * Draws one player row in the recycle list and answers the base class hooks: _OnPlayerInfo fills
 * the row, _OnStateChange swaps the button between the select and eject looks according to
 * selected and disables it while locked, and _OnHilight plays a sliding light effect. Clicking the
 * row opens the player info popup.
 */
using System;
using UnityEngine;
using System.Collections;

public class MoRecyclePlayer : TradeRecycle_PlayerBase
{
	[SerializeField]
	MoRole position;
	[SerializeField]
	UILabel name;
	[SerializeField]
	MoPreferedRole preferPosition;
	[SerializeField]
	UILabel gradeStar;
	[SerializeField]
	UILabel level;
	[SerializeField]
	MoSkillUi skillUi;
	[SerializeField]
	UILabel age;
	[SerializeField]
	UILabel recycleQuality;

	[SerializeField]
	UIImageButton button;
	[SerializeField]
	UILabel buttonLabel;

	[SerializeField]
	GameObject selectedBg;

	[SerializeField]
	GameObject objectEffect;
	[SerializeField]
	GameObject objectFirstEffect;
	[SerializeField]
	GameObject objectSecondEffect;
	[SerializeField]
	GameObject objectLastEffect;
	[SerializeField]
	GameObject objectLastEffectSlideLight;
	
	protected override void _OnPlayerInfo(PlayerInfo _info)
	{
		pInfo = _info;

		position.SetPosition(pInfo.Position);
		UILabelExtension.ShortenText(name, pInfo.caConstAttr.sLastName);
		preferPosition.SetPosition((Position)pInfo.caConstAttr.nPreferPosition1);
		int statSum = pInfo.GetStatSum();
		gradeStar.text = statSum.ToString();
		Util.SetScoreLabelColor(3, ref gradeStar, statSum);
		level.text = pInfo.GetPlayerLevel().ToString();
		skillUi.id = pInfo.nSkillID;
		age.text = pInfo.caConstAttr.Age + string.Empty;
		recycleQuality.text = pInfo.caConstAttr.recycleQuality.ToString();
	}
	
	protected override void _OnStateChange()
	{
		selectedBg.SetActive(selected);
		if (selected)
		{
			button.normalSprite = "bt_eject";
			button.hoverSprite = "bt_eject_r";
			button.pressedSprite = "bt_eject_c";
			button.disabledSprite = "bt_eject";
			buttonLabel.stringId = 200063;
		}
		else
		{
			button.normalSprite = "bt_select";
			button.hoverSprite = "bt_select_r";
			button.pressedSprite = "bt_select_c";
			button.disabledSprite = "bt_select_d";
			buttonLabel.stringId = 200062;
		}
		button.isEnabled = !locked;
		// Copies the new normal sprite onto the target and refreshes the image, so the swapped set
		// shows right away.
		button.target.spriteName = button.normalSprite;
		button.UpdateImage();
	}
	
	protected override void _OnHilight()
	{
		objectEffect.SetActive(true);
		objectFirstEffect.SetActive(false);
		objectSecondEffect.SetActive(false);
		objectLastEffect.SetActive(true);
		
		StartCoroutine(_AsyncHilight());
	}
	
	IEnumerator _AsyncHilight()
	{
		// Three sweeps: each snaps the light to x -800 with a zero-length tween, tweens it to 1280
		// over one second, then pauses a random 2 to 6 seconds; one more such pause follows before
		// all effects are hidden, so the effect lasts about 8 to 24 seconds.
		int repetingTimes = 3;
		for (int i = 0; i < repetingTimes; i++)
		{
			TweenPosition.Begin(objectLastEffectSlideLight, 0f, new Vector3(-800f, 0f, -1f));
			TweenPosition.Begin(objectLastEffectSlideLight, 1f, new Vector3(1280f, 0f, -1f));
			yield return new WaitForSeconds(UnityEngine.Random.RandomRange(2f, 6f));
		}
		yield return new WaitForSeconds(UnityEngine.Random.RandomRange(2f, 6f));
		objectEffect.SetActive(false);
		objectFirstEffect.SetActive(false);
		objectSecondEffect.SetActive(false);
		objectLastEffect.SetActive(false);
	}
	
	/// <summary>
	/// Unity stops this object's coroutines when it is disabled, so a highlight cut short would
	/// otherwise leave its effects on.
	/// </summary>
	void OnDisable()
	{
		objectEffect.SetActive(false);
		objectFirstEffect.SetActive(false);
		objectSecondEffect.SetActive(false);
		objectLastEffect.SetActive(false);
	}

	void OnClick()
	{
		MoFullMaskPopup<MoPlayerInfoPopup>.instance.Show(pInfo, false);
	}
}
