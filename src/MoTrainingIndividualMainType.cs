/*
 * Main-menu tile for one individual-training kind that decides whether the tile can be opened.
 * CheckLock takes the first training of this kind found in the map. It compares the required
 * manager level and, when a facility is required, reads that facility's level and checks whether
 * the team owns it among its training camp sub facilities. Kinds other than EXP show coming soon,
 * and a locked EXP tile shows its requirements. OnClick refuses the base click while either
 * overlay is active, so CheckLock must run before clicks count.
 */
using UnityEngine;

public class MoTrainingIndividualMainType : MoTrainingMainType
{
  public GameObject limitObject;
  public UILabel limitFacilityLv;
  public UILabel limitManagerLv;
  public GameObject goComingSoon;
  
  public void CheckLock() {
    bool lockState = false;
    
    int limitManagerLevel = 0;
    int limitFacilityLevel = 0;
    System.Collections.Generic.Dictionary<int, TFIndividualTraining> map = Singleton<TFPermanentData>.UniqueInstance.GetIndividualTrainingMap();
    foreach (System.Collections.Generic.KeyValuePair<int, TFIndividualTraining> pair in map) {
      // Only the first match in dictionary enumeration order is used, because of the break below.
      if(pair.Value.nKind == trainingType) {
        uint managerLevel = Singleton<UserManager>.UniqueInstance.UserInfo.ManagerLevel;
        
        limitManagerLevel = (int)pair.Value.nLimitManagerLevel;
        // For example, manager level 5 against a limit of 8 locks the tile, and the label reads
        // "Lv. 8".
        if(managerLevel < limitManagerLevel) {
          lockState = true;
        }
        
        if(pair.Value.nLimitStruction != 0)
        {
          TFFacility subFacility = Singleton<TFPermanentData>.UniqueInstance.GetFacilitySubInfo((int)pair.Value.nLimitStruction);
          if(subFacility != null){
            // The facility level is only displayed. The lock itself depends on whether the team
            // owns the facility, not on its level, and the level stays 0 when no facility is
            // required.
            limitFacilityLevel = subFacility.bFacilityLevel;
            
            CFacility myFacility = null;
            if(Singleton<UserManager>.UniqueInstance.TeamInfo.m_mFacilitySubList[(int)Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_TRAINING_CAMP].TryGetValue((int)pair.Value.nLimitStruction, out myFacility) == false) {
              lockState = true;
            }
          }

        }
        
        break;
      }
    }
    
    // The coming soon overlay takes precedence over the lock for non-EXP kinds, so their
    // requirements are never shown.
    if(trainingType != (int)Constant.INDIVIDUAL_TRAINING_KIND.EXP) {
      goComingSoon.SetActive(true);
      limitObject.SetActive(false);
    } else if(lockState) {
      goComingSoon.SetActive(false);
      limitObject.SetActive(true);
      limitManagerLv.text = string.Format("Lv. {0}", limitManagerLevel);
      limitFacilityLv.text = string.Format("Lv. {0}", limitFacilityLevel);
    } else {
      goComingSoon.SetActive(false);
      limitObject.SetActive(false);
    }
  }
  
  protected override void OnClick()
  {
    if(limitObject.activeSelf || goComingSoon.activeSelf)
      return;
    
    base.OnClick();
  }
}
