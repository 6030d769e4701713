/*
 * Animates a player's experience change after a bottle is used. SetPlayerInfo takes the pre-use
 * snapshot, looks up the current record by serial, fills the profile labels, and prepares one
 * PlayerExpInfo per score category plus a total counter. Each frame, Update advances every
 * category and the total. When no category is still animating, it stops the progress sound started
 * in SetPlayerInfo.
 */
using UnityEngine;

public class PlayerExpBottleResultPlayer : MonoBehaviour
{
    [SerializeField]
    LargePlayerPhotoUi playerPhoto;

    [SerializeField]
    HorizontalLayout roleNameLayout, nationLayout;

    [SerializeField]
    GameObject role;

    [SerializeField]
    UILabel labelPlayerName;

    [SerializeField]
    GameObject flag;

    [SerializeField]
    UILabel labelNationality;

    [SerializeField]
    UILabel labelPlayerLv;

    [SerializeField]
    PlayerExpInfo[] expInfo;

    [SerializeField]
    PlayerTotalExpInfo totalExpInfo;

    /// <summary>
    /// Guards StopSound so the sound effect is stopped only once, whether the animation finishes or
    /// the object is destroyed.
    /// </summary>
    bool isPlayingSound = false;

    [System.Serializable]
    public class PlayerExpInfo
    {
        public UILabel labelExp;
        public UILabel labelLv;
        public UILabel labelPercent;

        public UISlider progressExpPrev;
        public UISlider progressExpNext;

        /// <summary>
        /// The per-second rate at which the interpolation factor grows. Its reciprocal is the
        /// category's animation length in seconds.
        /// </summary>
        [System.NonSerialized]
        public float amountPerDelta;

        Constant.ESCORE_CATEGORY eType;
        long nPlayerSrl;
        int finalExp, finalLv, prevLv;

        float prevExp, curExp, factor;
        bool needUpdate;

        public void Set(int _eType, PlayerInfo _prevPlayerInfo, PlayerInfo _playerInfo)
        {
            eType = (Constant.ESCORE_CATEGORY)_eType;
            nPlayerSrl = _playerInfo.nPlayerSrl;

            finalExp = _playerInfo.Exp[_eType];
            finalLv = _playerInfo.Level[_eType];
            prevExp = curExp = _prevPlayerInfo.Exp[_eType];
            prevLv = _prevPlayerInfo.Level[_eType];

            int deltaLv = finalLv - prevLv;
            // The level gain is clamped to 1..5, so the animation lasts 1 to 5 seconds. A gain of
            // 3 levels gives 1/3 per second and 3 seconds, while a gain of 0 or 1 takes 1 second.
            int clampedDeltaLv = Mathf.Clamp(deltaLv, 1, 5);
            amountPerDelta = 1f / clampedDeltaLv;

            needUpdate = true;
        }

        /// <summary>
        /// Returns true while the category is still animating. Once curExp reaches finalExp it
        /// snaps every label to the final values and returns false from then on.
        /// </summary>
        public bool Update()
        {
            if (!needUpdate)
            {
                return needUpdate;
            }

            // If the previous experience is already at or above the final value, the first call
            // finishes immediately.
            if (curExp >= finalExp)
            {
                needUpdate = false;
                labelExp.text = finalExp.ToString();
                labelLv.text = string.Format("Level {0}", finalLv);
                float percent = PlayerInfo.GetExpPercent(eType, finalLv, finalExp);
                labelPercent.text = string.Format("{0}%", (int)percent);
                progressExpNext.sliderValue = progressExpPrev.sliderValue = percent / 100f;
            }
            else
            {
                factor += Time.deltaTime * amountPerDelta;
                factor = Mathf.Clamp01(factor);

                // Linear interpolation from prevExp to finalExp, capped at finalExp. With prev
                // 100, final 300 and factor 0.25, curExp is 150.
                curExp = Mathf.Min(prevExp * (1 - factor) + finalExp * factor, finalExp);
                labelExp.text = ((int)curExp).ToString();

                // The displayed level is derived from the interpolated experience, so it ticks up
                // as thresholds are crossed. prevLv is passed as the starting level.
                int curLv = Singleton<TFPermanentData>.UniqueInstance.GetPlayerLevelbyExp((int)curExp, eType, prevLv);
                labelLv.text = string.Format("Level {0}", curLv);
                progressExpPrev.sliderValue = PlayerInfo.GetExpPercent(eType, curLv, (int)curExp) / 100f;

                // While lower levels are still being passed, the next bar shows full. Only on the
                // final level does it show the final percentage.
                if (curLv == finalLv)
                {
                    progressExpNext.sliderValue = PlayerInfo.GetExpPercent(eType, curLv, finalExp) / 100f;
                }
                else
                {
                    progressExpNext.sliderValue = 1f;
                }

                labelPercent.text = string.Format("{0}%", (int)(progressExpPrev.sliderValue * 100f));
            }

            return needUpdate;
        }
    }

    [System.Serializable]
    public class PlayerTotalExpInfo
    {
        public UILabel labelTotalExp;

        float prevExp;
        float curExp;
        long finalExp;
        float amountPerDelta;

        float factor;
        bool needUpdate;

        /// <summary>
        /// Interpolates the summed experience of all categories using the same factor scheme as
        /// PlayerExpInfo.
        /// </summary>
        public void Set(long _curExp, long _finalExp, float _amountPerDelta)
        {
            prevExp = curExp = _curExp;
            finalExp = _finalExp;
            amountPerDelta = _amountPerDelta;
            needUpdate = true;
        }

        public void Update()
        {
            if (!needUpdate)
            {
                return;
            }

            if (curExp >= finalExp)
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

    public void SetPlayerInfo(PlayerInfo _prevPlayerInfo)
    {
        PlayerInfo playerInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(_prevPlayerInfo.nPlayerSrl);
        if (playerInfo == null)
        {
            F1Logger.Logger.LogError(string.Format("PlayerExpTradeResultPlayer, No Result Player {0}", _prevPlayerInfo.nPlayerSrl));
            return;
        }

        role.SendMessage("Set", playerInfo.GetPreferPosition(), SendMessageOptions.DontRequireReceiver);
        labelPlayerName.ShortenNameText(playerInfo.caConstAttr.sFirstName, playerInfo.caConstAttr.sLastName);
        roleNameLayout.Reposition();

        FlagUi.SetFlagUi(flag, playerInfo.GetNationality());
        labelNationality.ShortenText( Singleton<TFPermanentData>.UniqueInstance.GetCountry(playerInfo.GetNationality()).sCountryName );
        nationLayout.Reposition();

        PlayerExpBottlePlayerUI.SetPlayerPhoto(playerPhoto, playerInfo.GetPlayerId());
        labelPlayerLv.text = playerInfo.GetPlayerLevel().ToString();

        // The totals are summed in long so adding several categories cannot overflow int.
        long totalFinalExp = 0;
        long totalPrevExp = 0;

        float maxAmountPerDelta = 0;

        for (int i = 0, max = Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_NUM.GetHashCode(); i < max; ++i)
        {
            totalFinalExp += playerInfo.Exp[i];
            totalPrevExp += _prevPlayerInfo.Exp[i];

            expInfo[i].Set(i, _prevPlayerInfo, playerInfo);

            // The total uses the fastest category rate. With gains of 1, 3 and 5 levels, the rates
            // are 1, 1/3 and 1/5, so the total finishes in 1 second.
            maxAmountPerDelta = Mathf.Max(maxAmountPerDelta, expInfo[i].amountPerDelta);
        }

        totalExpInfo.Set(totalPrevExp, totalFinalExp, maxAmountPerDelta);

        MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.SFX_Progress);
        isPlayingSound = true;
    }



    public void Update()
    {
        // Only the categories decide when the sound stops. The total counter is advanced, but its
        // completion is not checked here.
        bool needUpdate = false;
        for (int i = 0, max = Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_NUM.GetHashCode(); i < max; ++i)
        {
            if (expInfo[i].Update())
            {
                needUpdate = true;
            }
        }

        totalExpInfo.Update();

        if (!needUpdate)
        {
            StopSound();
        }
    }

    void StopSound()
    {
        if (isPlayingSound)
        {
            isPlayingSound = false;
            MonoSingleton<SoundManager>.UniqueInstance.StopEffectSound();
        }
    }

    /// <summary>
    /// Stops the progress sound if the view is destroyed mid-animation.
    /// </summary>
    void OnDestroy()
    {
        StopSound();
    }
}
