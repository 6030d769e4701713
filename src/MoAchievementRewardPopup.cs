/*
 * Shows the name, step and first two reward slots of one achievement row. On confirm it sends the
 * stored reward ID to the server in a reward request, hides itself and starts the loading effect.
 */
using UnityEngine;
using Protocol;

public class MoAchievementRewardPopup : MonoBehaviour 
{
	public UILabel labelName = null;
	public UILabel labelStepCount = null;

	public GameObject[] objectStep = null;
	public CMoAchievmentRewardItem[] rewardItem = null;

	private int nRewardID = 0;

	public void SetReward(int _nRewardID, string _name, int _step, CMoAchievmentRewardItem[] _rewardItem)
	{
		nRewardID = _nRewardID;
		labelName.text = _name;

		// Clears all markers first, then switches on the first _step of them, capped at the array
		// length.
		for(int i = 0; i < objectStep.Length; ++i)
		{
			objectStep[i].SetActive(false);
		}
		
		for(int i = 0; i < _step; ++i)
		{
			if(i >= objectStep.Length)
				break;

			objectStep[i].SetActive(true);
		}

		string sStep = Singleton<StringTable>.UniqueInstance.GetString(20011);
		labelStepCount.text = Util.GetCombineString(new string[]{sStep, " ", _step.ToString()});

		int nCheckCount = 2;

		// Copies at most two slots, fewer if either array is shorter; each label becomes the
		// reward name followed by the row's count text.
		if(rewardItem.Length < nCheckCount)
				nCheckCount = rewardItem.Length;

		if(_rewardItem.Length < nCheckCount)
				nCheckCount = _rewardItem.Length;
		
		for(int i = 0; i < nCheckCount; ++i)
		{
				rewardItem[i].itemUI.id = _rewardItem[i].itemUI.id;
				rewardItem[i].labelItemCount.text = string.Format("{0} x [FFFF00]{1}[-]", Singleton<StringTable>.UniqueInstance.GetString(_rewardItem[i].sItemID),  _rewardItem[i].labelItemCount.text);
		}
		
		gameObject.SetActive(true);
	}

	public void OnSendReward()
	{
        // Zero is the initial ID, so a popup that was never given a reward sends nothing.
        if (nRewardID == 0)
			return;
		
		NetworkModule.OutPacket kPacket = new NetworkModule.OutPacket( ECLIENTINTER.CI_RewardAchievement );

		// Writes the ID as a four-byte value.
		kPacket.Encode4(nRewardID);

		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket( kPacket, EINTERCLIENT.NUM_IC );
		
		this.gameObject.SetActive(false);

		Util.LoadingEffect(0f);
    }
}
