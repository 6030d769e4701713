/*
 * Plays the result music and fills the reward panel from the match scene manager's rewardInfo.
 * InitRewardData sets manager level, experience and progress first, then each reward label with
 * its event icon, then the tooltips on those icons, and last the reward item when one is assigned.
 * SetEventTooltip skips inactive icons, so it must run after CheckRewardValue has shown or hidden
 * them.
 */
using UnityEngine;

public class MatchResultPvPReward : MonoBehaviour
{
	public UILabel labelMgrLevel;
	public UILabel labelMgrExp;
	public RewardProgressBar rewardProgress;
	
	public UILabel labelPlayerExp;
	public UISprite spritePlayerEvent;
	public UILabel labelPoint;
	public UISprite spritePoint;
	public UILabel labelSpectators;
	public UISprite spriteSpectators;
	public UILabel labelCash;
	public UISprite spriteCash;
	public UILabel labelFriendPoint;
	public UISprite spriteFriendPoint;
	
	public MatchSceneManager matchSceneMgr;
	public MatchResultItem item;
	
	public virtual void Start()
	{
		MonoSingleton<SoundManager>.UniqueInstance.PlaySound(Sound.E_TYPE.BGM, Sound.E_AUDIOCLIP_TYPE.BGM_Match_Result, false);
		MonoSingleton<SoundManager>.UniqueInstance.StopEffectSound();
		MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.SFX_Match_Result, false);
	}
	
	/// <summary>
	/// Stops the music started in Start whenever the object is disabled.
	/// </summary>
	public virtual void OnDisable()
	{
		MonoSingleton<SoundManager>.UniqueInstance.StopBgm();
	}
	
	// Update is called once per frame
	void Update() 
	{
	}
	
	public void InitRewardData()
	{
		RewardInfo info = matchSceneMgr.rewardInfo;
		labelMgrLevel.text = info.nManagerLevel.ToString();
		// The label shows base and event manager experience added together, so 120 and 30 show
		// 150.
		labelMgrExp.text = (info.nManagerExp + info.nManagerExpEvent).ToString();
		rewardProgress.InitProgressBar((uint)info.nManagerLevel, (ulong)info.nManagerExp, (ulong)info.nManagerExpEvent, (uint)info.nPrevManagerLevel, (ulong)info.nPrevManagerExp);
		
		CheckRewardValue(ref labelPlayerExp, ref spritePlayerEvent, info.nAllPlayerExp, info.nAllPlayerExpEvent);
		CheckRewardValue(ref labelPoint, ref spritePoint, info.nPoint, info.nPointEvent);
		CheckRewardValue(ref labelSpectators, ref spriteSpectators, info.nSpectatorIncome, info.nSpectatorIncomeEvent);
		CheckRewardValue(ref labelCash, ref spriteCash, info.nCash, info.nCashEvent); 
		CheckRewardValue(ref labelFriendPoint, ref spriteFriendPoint, info.nFriendPoint, info.nFriendPointEvent);
		
		int managerExpPercent = 0;
		int playerExpPercent = 0;
		int pointPercent = 0;
		
		GetEventPercent(info, out managerExpPercent, out playerExpPercent, out pointPercent);
		
		SetEventTooltip(spritePlayerEvent, 93000004, playerExpPercent);
		SetEventTooltip(spritePoint, 93000005, pointPercent);
		// The cash and friend-point tooltips always show +0%.
		SetEventTooltip(spriteCash, 93000006, 0);
		SetEventTooltip(spriteFriendPoint, 93000007, 0);
		
		if (item != null)
		{
			item.SetRewardItemInfo(info.nRewardItemID, info.nRewardItemQuantity);
		}
	}
	
	public void SetEventTooltip(UISprite spriteObj, int nID, int percent)
	{
		if (spriteObj == null)
		{
			return;
		}
		
		if (!spriteObj.gameObject.activeSelf)
		{
			return;
		}
		
		string colorStr = "[ffff00]";
		string eventStr = Singleton<StringTable>.UniqueInstance.GetString(nID);
		string percentStr = string.Format(" (+{0}%)", percent);
		
		string str = Util.GetCombineString(colorStr, eventStr, percentStr);
		spriteObj.SendMessage("SetTooltipData", str, SendMessageOptions.DontRequireReceiver);
	}
	
	public void CheckRewardValue(ref UILabel labelValue, ref UISprite spriteEvent, int nBaseValue, int nEventValue)
	{
		if (labelValue == null || spriteEvent == null)
		{
			return;
		}
		
		// An event value of 0 shows the base alone and hides the icon. Otherwise the bonus follows
		// the base after an NGUI colour tag: base 100 with bonus 20 gives "100[ffff00] + 20", with
		// the bonus part in yellow.
		if (nEventValue == 0)
		{
			labelValue.text = nBaseValue.ToString();
			spriteEvent.gameObject.SetActive(false);
		}
		else
		{
			labelValue.text = nBaseValue + "[ffff00] + " + nEventValue;
			spriteEvent.gameObject.SetActive(true);
		}
	}
	
	private void GetEventPercent(RewardInfo reward, out int managerExpPercent, out int playerExpPercent, out int pointPercent)
	{
		managerExpPercent = playerExpPercent = pointPercent = 0;
		
		if (reward.lEventSrlList.Count == 0)
		{
			return;
		}
		
		// An empty list leaves all three percents at 0. Otherwise arg2, arg3 and arg4 are summed
		// over each serial found in the event list, and unknown serials add nothing; events with
		// arg3 of 10 and 5 give a player-experience percent of 15.
		foreach (var srl in reward.lEventSrlList)
		{
			int eventSrl = srl;
			TFEvent evt = Singleton<TFEventManager>.UniqueInstance.eventList.Find(temp => temp.eventSrl == eventSrl);		
			if (evt != null)
			{
				managerExpPercent += evt.arg2;
				playerExpPercent += evt.arg3;
				pointPercent += evt.arg4;
			}
		}
	}
}
