/*
 * Builds the scrollable list of scout agents and handles their start and reset requests. Start
 * hides the cost popup and fills the grid with one MoScoutAgent card per shown agent, wiring each
 * card's callbacks back to this class. A click checks the player's balances, stores the agent ID
 * in nAgentId and opens the cost popup. Confirming the popup sends a start or cooldown-reset
 * packet naming that stored ID.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocol;
using NetworkModule;

public class MoScoutAgentUIController : MonoBehaviour
{
  public F1GridHelper grid;
  public GameObject agentPrefab;

  public MoCostUsePopup costUsePopup;

  /// <summary>
  /// Shared by the click handlers and the send methods, so the last click before confirmation
  /// decides which agent the packet names.
  /// </summary>
  int nAgentId;

  //-----------------------------------------------------------------------
  //-----------------------------------------------------------------------
  // MonoBehaviour
  //-----------------------------------------------------------------------
  //-----------------------------------------------------------------------
  void Start() 
  {
	costUsePopup.gameObject.SetActive(false);
	InitAllAgentData();
  }

  #region Initial
  /// <summary>
  /// Clears the grid first, so calling this again rebuilds the cards instead of duplicating them.
  /// FREE_ONLY agents appear only while their event runs, NONE agents are skipped, and any other
  /// enable value is shown.
  /// </summary>
  public void InitAllAgentData()
  {
	grid.RemoveChild();

	Dictionary<int, TFAgent> agentData = Singleton<TFPermanentData>.UniqueInstance.GetAgentMap();
	foreach(var item in agentData)
	{
	  //  FreeOnly Agent is only visually in SCOUT Event Period
	  if(item.Value.bEnable == (byte)TFAgent.E_ENABLE.FREE_ONLY)
	  {
		if(item.Value.IsEvent() == false)
		  continue;
	  }
	  //  Server Synchronization if event over
	  else if(item.Value.bEnable == (byte)TFAgent.E_ENABLE.NONE)
	  {
		continue;
	  }
	  
	  AddAgent(item.Key);
	}

	grid.Reposition();
	// Requires the grid's parent to carry a UIDraggablePanel.
	grid.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
  }

  private void AddAgent(int nAgentID)
  {
	GameObject agentItemObj = GameObject.Instantiate(agentPrefab) as GameObject;
	agentItemObj.transform.parent = grid.transform;
	agentItemObj.transform.localPosition = Vector3.zero;
	agentItemObj.transform.localScale = Vector3.one;

	// Objects are named by zero-padded ID; for example, ID 7 is named "0007".
	agentItemObj.name = nAgentID.ToString("D4");

	agentItemObj.SetActive(true);

	MoScoutAgent scoutAgent = agentItemObj.GetComponent<MoScoutAgent>();
	scoutAgent.UpdateUI(nAgentID);
	// The callbacks are assigned after UpdateUI has filled the card.
	scoutAgent.onAgentStartClick = OnAgentStartClicked;
	scoutAgent.onAgentResetClick = OnAgentResetClicked;
  }

  void OnAgentStartClicked(TFAgent agentData)
  {
	if(CheckEnoughCost(agentData.nPriceCash, agentData.nPricePoint, agentData.nPriceFP) == true)
	{
	  nAgentId = agentData.nID;
	  costUsePopup.Show(Singleton<StringTable>.UniqueInstance.GetString(200013)
		, Singleton<StringTable>.UniqueInstance.GetString(200014)
		, agentData.nPriceCash
		, agentData.nPricePoint
		, agentData.nPriceFP
		, SendAgentStart);
	}
  }

  void OnAgentResetClicked(TFAgent agentData)
  {
	// Resets have no FP cost, so 0 is passed for FP.
	if(CheckEnoughCost(agentData.nResetCash, agentData.nResetPoint, 0) == true)
	{
	  nAgentId = agentData.nID;
	  costUsePopup.Show(Singleton<StringTable>.UniqueInstance.GetString(200013)
		, Singleton<StringTable>.UniqueInstance.GetString(200014)
		, agentData.nResetCash
		, agentData.nResetPoint
		, 0
		, SendAgentReset);
	}
  }

  /// <summary>
  /// Checks point, then cash, then FP, and shows a message only for the first shortfall found.
  /// </summary>
  bool CheckEnoughCost(long nCash, long nPoint, long nFP)
  {
	UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;

	if (userInfo.Point < nPoint)
	{
	    Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_POINT);
	  return false;
	}

	if (userInfo.Cash < nCash)
	{
	  Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_CASH);
	  return false;
	}

	if (userInfo.FriendPoint < nFP)
	{
	  Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_FP);
	  return false;
	}

	return true;
  }

  void SendAgentStart()
  {
	OutPacket oPacket = new OutPacket(Protocol.ECLIENTINTER.CI_AgentStart);
	oPacket.Encode4(nAgentId);
	MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);
  }

  void SendAgentReset()
  {
	OutPacket oPacket = new OutPacket(Protocol.ECLIENTINTER.CI_AgentCooldownReset);
	oPacket.Encode4(nAgentId);
	MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);
  }
  #endregion
}
