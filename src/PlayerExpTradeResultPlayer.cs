/*
 * Animates a player's experience gain after a trade. SetPlayerInfo takes the pre-trade snapshot
 * and fetches the current record from the team by serial. It fills the static header, then primes
 * one PlayerExpInfo per score category and one PlayerTotalExpInfo. Update then advances all of
 * them every frame, blending from old to new experience and redrawing labels and bars. A progress
 * sound starts with the animation and stops once no category is still moving, or when the object
 * is destroyed.
 */
using UnityEngine;

public class PlayerExpTradeResultPlayer : MonoBehaviour
{
	[SerializeField]	LargePlayerPhotoUi playerPhoto;
	[SerializeField]	HorizontalLayout roleNameLayout;
	[SerializeField]	GameObject role;
	[SerializeField]	UILabel labelPlayerName;
	[SerializeField]	GameObject flag;
	[SerializeField]	UILabel labelNationality;
	[SerializeField]	UILabel labelPlayerLv;
	/// <summary>
	/// Indexed by score category, so it needs at least ESCORE_CATEGORY.MAX entries, because
	/// SetPlayerInfo and Update index it up to that bound.
	/// </summary>
	[SerializeField]	PlayerExpInfo[] expInfo;
	[SerializeField]	PlayerTotalExpInfo totalExpInfo;

	[System.Serializable]
	public class PlayerExpInfo
	{
		public UILabel labelExp;
		public UILabel labelLv;
		public UILabel labelPercent;
		public UISlider progressExpPrev;
		public UISlider progressExpNext;

		/// <summary>
		/// Fraction of the animation covered per second; its reciprocal is the duration in seconds.
		/// It is public so the owner can read every category's rate and pick the fastest one for
		/// the total row.
		/// </summary>
		[System.NonSerialized]	public float amountPerDelta;
		Constant.ESCORE_CATEGORY	eType;
		long	nPlayerSrl;
		int 	finalExp;
		int 	finalLv;
		float	prevExp;
		int 	prevLv;
		float	curExp;
		/// <summary>
		/// Interpolation progress; Update keeps it within 0 to 1.
		/// </summary>
		float	factor;
		bool	needUpdate;

		public void Set(int _eType, PlayerInfo _prevPlayerInfo, PlayerInfo _playerInfo)
		{
			eType = (Constant.ESCORE_CATEGORY)_eType;
			nPlayerSrl = _playerInfo.nPlayerSrl;
			finalExp = _playerInfo.Exp[_eType];
			finalLv = _playerInfo.Level[_eType];
			prevExp = curExp = _prevPlayerInfo.Exp[_eType];
			prevLv = _prevPlayerInfo.Level[_eType];

			// Duration scales with levels gained and is held between one and five seconds. A gain
			// of 3 levels gives 1/3 per second, so three seconds. No gain, or a drop, clamps to 1
			// and takes one second; 8 levels clamps to 5.
			float n = finalLv - prevLv;
			float clamped = Mathf.Clamp(n, 1, 5);
			amountPerDelta = 1f / clamped;

			needUpdate = true;
		}

		/// <summary>
		/// Returns true while this category is still animating; once it has finished it returns
		/// false without touching the UI.
		/// </summary>
		public bool Update()
		{
			if(!needUpdate)
				return needUpdate;

			// Reached or passed the target, which is also true on the first call if the new value
			// is not above the old one, so draw the exact final values and stop.
			if(curExp >= finalExp)
			{
				needUpdate = false;

				labelExp.text = finalExp.ToString();
				labelLv.text = string.Format("Level {0}", finalLv);
				float percent = PlayerInfo.GetExpPercent(eType, finalLv, finalExp);
				labelPercent.text = string.Format("{0}%", (int)percent);
				progressExpPrev.sliderValue = progressExpNext.sliderValue = percent / 100f;
			}
			else
			{
				factor += Time.deltaTime * amountPerDelta;
				factor = Mathf.Clamp01(factor);
				// Linear blend from the old to the new value, with Min keeping float rounding from
				// overshooting finalExp. When factor reaches 1, curExp equals finalExp, so the
				// next call takes the finishing branch.
				curExp = Mathf.Min(prevExp * (1 - factor) + finalExp * factor, finalExp);
				labelExp.text = ((int)curExp).ToString();

				// The level is recomputed from the interpolated value, so the label climbs through
				// each level passed during the animation.
				int lv = Singleton<TFPermanentData>.UniqueInstance.GetPlayerLevelbyExp((int)curExp, eType, prevLv);
				labelLv.text = string.Format("Level {0}", lv);
				progressExpPrev.sliderValue = PlayerInfo.GetExpPercent(eType, lv, (int)curExp) / 100f;
				// While still below the final level the next bar stays full; in the final level it
				// shows where the animation will stop, while the prev bar fills beneath it.
				progressExpNext.sliderValue = (lv != finalLv) ? 1f : PlayerInfo.GetExpPercent(eType, lv, finalExp) / 100f;
				// The percent text follows the moving bar, not the final value.
				labelPercent.text = string.Format("{0}%", (int)(progressExpPrev.sliderValue * 100));
			}

			return needUpdate;
		}
	}

	/// <summary>
	/// Same interpolation as PlayerExpInfo, but for summed experience with no levels; the caller
	/// supplies the rate.
	/// </summary>
	[System.Serializable]
	public class PlayerTotalExpInfo
	{
		public UILabel labelTotalExp;

		float	prevExp;
		float	curExp;
		long	finalExp;
		float	amountPerDelta;
		float	factor;
		bool	needUpdate;

		public void Set(long _curExp, long _finalExp, float _amountPerDelta)
		{
			prevExp = curExp = _curExp;
			finalExp = _finalExp;
			amountPerDelta = _amountPerDelta;

			needUpdate = true;
		}

		public void Update()
		{
			if(!needUpdate)
				return;

			if(curExp >= finalExp)
			{
				needUpdate = false;
				labelTotalExp.text = finalExp.ToString();
			}
			else
			{
				factor += Time.deltaTime * amountPerDelta;
				factor = Mathf.Clamp01(factor);
				curExp = Mathf.Min(prevExp * (1 - factor) + finalExp * factor, finalExp);
				labelTotalExp.text = ((int)curExp).ToString();
			}
		}
	}

	bool isPlayingSound;

	public void SetPlayerInfo(PlayerInfo _prevPlayerInfo)
	{
		PlayerInfo playerInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(_prevPlayerInfo.nPlayerSrl);
		// A player missing from the team list is logged, and the method returns before any
		// animation or sound starts, so Update stays idle.
		if(playerInfo == null)
		{
			F1Logger.Logger.LogError(string.Format("PlayerExpTradeResultPlayer, No Result Player {0}", _prevPlayerInfo.nPlayerSrl));
			return;
		}

		role.SendMessage("Set", playerInfo.GetPreferPosition(), SendMessageOptions.DontRequireReceiver);
		UILabelExtension.ShortenNameText(labelPlayerName, playerInfo.caConstAttr.sFirstName, playerInfo.caConstAttr.sLastName, "...");
		roleNameLayout.Reposition();
		FlagUi.SetFlagUi(flag, playerInfo.GetNationality());
		UILabelExtension.ShortenText(labelNationality, Singleton<TFPermanentData>.UniqueInstance.GetCountry(playerInfo.GetNationality()).sCountryName, "...");
		PlayerExpTradePlayerUI.SetPlayerPhoto(playerPhoto, playerInfo.GetPlayerId());
		labelPlayerLv.text = playerInfo.GetPlayerLevel().ToString();

		// These names are reversed from their contents: prevExp sums the current record and
		// finalExp sums the pre-trade one. Set takes them in swapped order, so the total still
		// counts from old to new, e.g. old 500 and new 800 gives Set(500, 800, …).
		long prevExp = 0;
		long finalExp = 0;
		float maxAmountPerDelta = 0f;
		for(int i=0; i<(int)Constant.ESCORE_CATEGORY.MAX; i++)
		{
			prevExp += playerInfo.Exp[i];
			finalExp += _prevPlayerInfo.Exp[i];

			expInfo[i].Set(i, _prevPlayerInfo, playerInfo);
			// Taking the highest rate means the total row finishes as soon as the quickest
			// category would.
			maxAmountPerDelta = Mathf.Max(maxAmountPerDelta, expInfo[i].amountPerDelta);
		}
		totalExpInfo.Set(finalExp, prevExp, maxAmountPerDelta);

		MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.SFX_Progress, false);
		// Remembered so StopSound stops the effect only once.
		isPlayingSound = true;
	}

	public void Update()
	{
		// Runs every frame. Before SetPlayerInfo every category returns false, so this only
		// reaches StopSound, which does nothing until the sound has started.
		bool needUpdatePlayerInfo = false;
		for(int i=0, end=(int)Constant.ESCORE_CATEGORY.MAX; i<end; ++i)
		{
			if(expInfo[i].Update())
				needUpdatePlayerInfo = true;
		}
		totalExpInfo.Update();

		// The sound stops in the first frame in which no category is still animating.
		if(!needUpdatePlayerInfo)
		{
			StopSound();
		}
	}

	void StopSound()
	{
		if(isPlayingSound)
		{
			isPlayingSound = false;
			MonoSingleton<SoundManager>.UniqueInstance.StopEffectSound();
		}
	}

	void OnDestroy()
	{
		// Stops the effect if the object is destroyed mid-animation.
		StopSound();
	}
}
