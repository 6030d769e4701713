/*
 * Runs club creation as four panels shown one at a time by MoveStep: team name, players, emblem,
 * then jersey. The private player-step methods carry the names that
 * MoCreateUserSelectPlayerManager sends by SendMessage, and each hands its stage to the player,
 * emblem or jersey manager. OnCreateManagerButtonClicked gathers all choices into one CI_NewChar
 * packet.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoCreateUserUIController : MonoBehaviour
{
    /// <summary>
    /// Values double as indices into objectStep and objectProgressIcon, and END is the number of
    /// steps.
    /// </summary>
    private enum ECREATE_STEP
    {
        INSERT_TEAMNAME =0,
        SELECT_PLAYER,
        SELECT_EMBLEM,
        SELECT_JERSEY,
        END,
    }

    public GameObject[]     objectStep;
    public MoCreateUserProgressIcon[]       objectProgressIcon;
    public UILabel          labelClubName;
    public MoCreateUserSelectPlayerManager      selectPlayerMgr;
    public MoCreateUserEmblemManager            emblemManager;
    public MoCreateUserJerseyManager            jerseyManager;

    /// Non-Unity member variables ==============================================

    protected string sGuestLoginManagerName = string.Empty;
    /// <summary>
    /// Guest name and country, written at the end of the creation packet; this class leaves them at
    /// an empty name and 0.
    /// </summary>
    protected int nGuestLoginCountry;

    /// =========================================================================

    private void Start()
    {
        MoveStep(ECREATE_STEP.INSERT_TEAMNAME);
    }

    #region STEP
	protected virtual void OnStepSelectAttackerPlayer() 
	{
	    // The tracking event is sent before the name check, so it fires even when the name is
	    // rejected and the step does not change.
	    MonoSingleton<EventTrackingManager>.UniqueInstance.SendTracking(EventTrackingManager.eEventType.TeamNameCompleted);

        //팀이름 없으면 튕겨냄
	    if (!Util.CheckInvalidClubName(labelClubName.text))
        {
	        return;
	    }
	        
        // InitSelectedPlayer must come before SetInfo, because SetInfo's automatic first selection
        // writes into the slots InitSelectedPlayer creates.
        MoveStep(ECREATE_STEP.SELECT_PLAYER);
        selectPlayerMgr.InitSelectedPlayer();
        selectPlayerMgr.SetInfo(Constant.ECREATE_USER_PLAYER_TYPE.ATTACKER);
	}

    private void OnStepSelectMidfielderPlayer()
    {
        selectPlayerMgr.SetInfo(Constant.ECREATE_USER_PLAYER_TYPE.MIDFIELDER);
    }

    private void OnStepSelectDefenderPlayer()
    {
        selectPlayerMgr.SetInfo(Constant.ECREATE_USER_PLAYER_TYPE.DEFENDER);
    }

    private void OnStepMakedPlayerList()
    {
        selectPlayerMgr.OnChangeCompleteMaking();
    } 

    private void OnStepEmblem()
    {
        MonoSingleton<EventTrackingManager>.UniqueInstance.SendTracking(EventTrackingManager.eEventType.BuildSqurdCompleted);
        MoveStep(ECREATE_STEP.SELECT_EMBLEM);
        emblemManager.SetData();
    }

    private void OnStepJersey()
    {
        MonoSingleton<EventTrackingManager>.UniqueInstance.SendTracking(EventTrackingManager.eEventType.EmblemCompleted);
        MoveStep(ECREATE_STEP.SELECT_JERSEY);
        jerseyManager.SetData();
    }

    private void OnCreateManagerButtonClicked()
    {
        MonoSingleton<EventTrackingManager>.UniqueInstance.SendTracking(EventTrackingManager.eEventType.JerseyCompleted);

        if (!Util.CheckInvalidClubName(labelClubName.text))
        {
            return;
        }
        
        Util.LoadingEffect(0.0f);

        jerseyManager.bCreating = true;

        int nUniformId = 1;
        int nEmblemId = 1;
        int nHomeJersyId = 1;
        int nAwayJersyId = 1;

        // The chosen emblem and jersey item IDs are mapped to their nJerseyEmblemId values, which
        // replace the defaults of 1; the uniform ID stays 1.
        ItemInfo emblemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(emblemManager.nChoicedEmblemID);
        nEmblemId = emblemInfo.nJerseyEmblemId;

        ItemInfo homeJerseyInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(jerseyManager.nChoicedHomeJerseyID);
        nHomeJersyId = homeJerseyInfo.nJerseyEmblemId;

        ItemInfo awayJerseyInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(jerseyManager.nChoicedAwayJerseyID);
        nAwayJersyId = awayJerseyInfo.nJerseyEmblemId;

        // making packet
        NetworkModule.OutPacket pPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_NewChar);
        // Field order is the wire format: club name, four 4-byte IDs, a 1-byte player count, one
        // 4-byte ID per squad player in lSavedPlayer order, then the guest name and country.
        pPacket.EncodeStr(labelClubName.text);
        pPacket.Encode4(nUniformId);
        pPacket.Encode4(nEmblemId);
        pPacket.Encode4(nHomeJersyId);
        pPacket.Encode4(nAwayJersyId);

        // The byte cast keeps only the low 8 bits, so the count is exact only for squads of fewer
        // than 256 players.
        pPacket.Encode1((byte)selectPlayerMgr.lSavedPlayer.Count);	// number of players in the squad
        for (int i = 0; i < selectPlayerMgr.lSavedPlayer.Count; i++)
        {
            pPacket.Encode4(selectPlayerMgr.lSavedPlayer[i]);
        }

        pPacket.EncodeStr(sGuestLoginManagerName);
        pPacket.Encode4(nGuestLoginCountry); 

        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(pPacket, Protocol.EINTERCLIENT.NUM_IC);

        MonoSingleton<FacebookController>.UniqueInstance.UseOpenGraph("Appoint", "Club Name", (Dictionary<string, string> query) =>
        {
            Dictionary<string, string> Params = new Dictionary<string, string>();
            Params.Add("name", labelClubName.text);
        });

        var dic = new Dictionary<string, string>();
        dic.Add("registration_method", "NewUsers");        
        MonoSingleton<AppsFlyerManager>.UniqueInstance.SendAppsFlyerInfo(AppsFlyerManager.E_APPSFLYER_ID.COMPLETE_REGISTRATION, dic);
    }
    #endregion

    private void MoveStep(ECREATE_STEP eType)
    {
        // Each step below END shows its panel only when it is the current step, and icons before
        // it are marked passed. Example: SELECT_EMBLEM (2) shows panel 2 and sets icons 0 and 1 to
        // (true, false), icon 2 to (false, true) and icon 3 to (false, false). Both arrays need at
        // least END entries.
        for (int i = 0; i < (int)ECREATE_STEP.END; ++i)
        {
            objectStep[i].SetActive(i == (int)eType);
            objectProgressIcon[i].SetOver((i < (int)eType), (i == (int)eType));
        }
    }
}
