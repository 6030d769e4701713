/*
 * Displays one best-player row and sends requests on click. DataSet stores the player serial and
 * manager CSN and fills the labels and emblem. The two Send methods later use those stored values:
 * one asks the shared manager singleton for manager info, the other sends a player-info network
 * packet.
 */
using UnityEngine;
using NetworkModule;
using Protocol;

public class RankingBestPlayerSetter : MonoBehaviour
{
    /// <summary>
    /// 선수명
    /// </summary>
    public UILabel PlayerNameLabel;

    /// <summary>
    /// 팀명
    /// </summary>
    public UILabel TeamNameLabel;

    /// <summary>
    /// 카운트
    /// </summary>
    public UILabel CountLabel;
    public UISprite spriteEmblem = null;
	
	public int nManagerCSN = 0;
	
    private long nPlayerSrl;

    // Use this for initialization
    void Start ()
	{
	}
    
    // Update is called once per frame
    void Update ()
	{
	}

    public void DataSet(long nSrl, string PlayerName, string TeamName, float fCount, int nCSN, uint nEmblem)
    {
		nPlayerSrl = nSrl;

        PlayerNameLabel.text = PlayerName;
		TeamNameLabel.text = TeamName;

        // Whole numbers print as plain integers, e.g. 7 gives "7", while a fractional part prints
        // with one decimal, e.g. 1.5 gives "1.5".
        if (fCount%1.0f > 0)
        {
            CountLabel.text = fCount.ToString("#.#");
        }
        else
        {
            CountLabel.text = fCount.ToString();
        }

		nManagerCSN = nCSN;
		
		// The emblem sprite is looked up under this child path on every call, replacing whatever
		// was assigned in the inspector.
		spriteEmblem = transform.FindChild("Button_Team").FindChild("Sprite_Emblem").GetComponent<UISprite>();
		if( spriteEmblem )
		{
			spriteEmblem.spriteName = string.Format("emblem{0}_ss", Singleton<ShopManager>.UniqueInstance.GetJerseyIconName( ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM, (int)nEmblem ));				
		}
    }

    public void SendMgrInfoPacket()
    {
        // A row filled with a CSN below 1 sends nothing.
        if( nManagerCSN >= 1 )
        {
            Singleton<OtherManager>.UniqueInstance.nCSN = nManagerCSN;
            Singleton<OtherManager>.UniqueInstance.CheckOtherInfo();
        }                
    }

    public void SendPlayerInfoPacket()
    {
        if (nPlayerSrl > 0)
        {
            OutPacket out_packet = new OutPacket(ECLIENTINTER.CI_PlayerInfoDBRequest);
            out_packet.Encode8(nPlayerSrl);
            MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(out_packet, EINTERCLIENT.NUM_IC);
        }
    }
}
