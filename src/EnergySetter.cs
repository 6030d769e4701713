/*
 * Keeps the energy label, recovery countdown and progress bar in sync with the user's energy. Set
 * reads current energy and the time to the next recovery from UserManager, and compares the new
 * value with the number shown in the label to queue a change effect. Update calls Set every frame
 * and then formats the countdown. The maximum comes from the manager-level table that Set looks
 * up, and CheckEnergyFull swaps the countdown for a full-energy string once that maximum is
 * reached.
 */
using UnityEngine;

public class EnergySetter : MonoBehaviour
{
    public UILabel          energy;                 // Energy양 표시
    public UILabel          energyRecoveryTime;     // 에너지의 시간 표시
    public UISlider         energyProgress;         // 에너지 진행률
    /// <summary>
    /// Seconds until the next recovery, refreshed from server time on each Set call.
    /// </summary>
    double                  EnergyTimer;            // 에너지 회복 시간
    int                     EnergyCount;            // 에너지양
    TFManagerExp            managerConst;           // 감독 레벨 데이터

    void Start()
    {
        Set(false);        
    }

    void CheckEnergyFull()
    {
        if (managerConst != null) //nullchk
        {
            // Fill ratio against the level maximum, e.g. 30 of 60 gives 0.5.
            energyProgress.sliderValue = (float)EnergyCount / (float)managerConst.nLevelupEnergy;

            if (EnergyCount >= managerConst.nLevelupEnergy)
            {
                string strText = Singleton<StringTable>.UniqueInstance.GetString(110007);
                // Overwrites the countdown text that Update wrote earlier in the same frame.
                energyRecoveryTime.text = strText;
            }
        }
    }

    public void Set(bool fDeltaEffect = true)
    {
        // Sets the label's current value with no effect, so the first display does not pop a
        // change.
        int nEnergy = (int)Singleton<UserManager>.UniqueInstance.UserInfo.Energy;
        // Can be negative once the recovery time has passed.
        float fSecond = (float)(Singleton<UserManager>.UniqueInstance.UserInfo.EnergyRemainDateTime - ServerTimer.Now).TotalSeconds;

        UserInfo userInfo = Singleton<UserManager>.UniqueInstance.GetUserInfo();

        // 매니저 레벨 테이블을 찾습니다.       
        managerConst = Singleton<TFPermanentData>.UniqueInstance.GetManagerExp((int)userInfo.ManagerLevel);//각 구단 감독 레벨 정보 Util_Container 참조

        // The previous value is read back from the label text before it is overwritten, so the
        // effect shows the gap between what was on screen and the new value.
        int nBefore = Util.GetOnlyNumber(energy.text);

        energy.text = nEnergy.ToString();

        if (fDeltaEffect == true && nEnergy != nBefore)
        {
            DeltaMoneyEffectManager.UniqueInstance.AddDeltaMoney(Constant.E_USERINFO_SETTER.ENERGY, nEnergy - nBefore);
        }      

        EnergyCount = nEnergy;
        // A value of exactly zero leaves the previous timer as it was.
        if (fSecond != 0f)
        {
            EnergyTimer = fSecond;
        }

        if (managerConst == null)
        {
            F1Logger.Logger.LogWarning("managerConst is null : EnergySetter");
            return;
        }

            string strEnergy = energy.text + " / " + managerConst.nLevelupEnergy.ToString();

        // These messages reach any receiver components on the same GameObject; none is required.
        gameObject.SendMessage("SetTooltipData", strEnergy, SendMessageOptions.DontRequireReceiver);
        gameObject.SendMessage("SetCorrectionPos", "EnergySetter", SendMessageOptions.DontRequireReceiver);

        CheckEnergyFull();       
    }

    void Update()
    {
        Set();

        // At 999 or more the countdown is cleared and the bar is filled by count over 999.
        if (EnergyCount >= 999)
        {
            //원활한 테스트 및 이벤트 추후 변경 가능성을 고려하여 Update에 값을 넣어줌
            energyProgress.sliderValue = EnergyCount / (float)999;
            energyRecoveryTime.text = string.Empty;
            return;
        }

        if (EnergyTimer == 0 || EnergyTimer <= 0)
        {
            return;
        }

        int minutes = (int)(EnergyTimer / 60);
        int secounds = (int)(EnergyTimer % 60);

        // 125 seconds gives "02:05".
        energyRecoveryTime.text = minutes.ToString("D2") + ":" + secounds.ToString("D2");

        CheckEnergyFull();
    }
}
