/*
 * One entry in the friend dropdown. It shades itself by row parity and moves a shared hover
 * highlight onto itself while pointed at. On click it shows its friend's name as the current
 * choice, closes the dropdown and asks the server for that friend's league and friendly-match
 * data. Scene objects are looked up by name in Start, so those named objects must exist when the
 * item starts.
 */
using UnityEngine;

public class F1ComboBoxItem : MonoBehaviour {

    public UILabel labelComboName;
    public UISprite spriteComboBg;
    public UISprite spriteComboHover;

    public UILabel labelNowName;

    public F1ComboBox comboBox;
    /// <summary>
    /// The friend id and the three league ids are filled in by the list that builds the items, and
    /// they go out unchanged in the click requests.
    /// </summary>
    public long nFriendCSN;
    public long nNormalLeagueID;
    public long nChampsLeagueID;
    public long nCupLeagueID;
    public CalenderHideButton hideButton;

    /// <summary>
    /// Row index set by the builder; its parity picks the background, e.g. row 0 gets
    /// combo_list_bg1 and row 3 gets combo_list_bg2.
    /// </summary>
    public int iNum;

	// Use this for initialization
	void Start () {
        labelComboName      = gameObject.transform.FindChild("Label_ComboFriendName").GetComponent<UILabel>();
        spriteComboBg       = gameObject.transform.FindChild("Sprite_ComboBackground").GetComponent<UISprite>();
        // The hover sprite is one shared scene object that every item moves, not a child of this
        // item.
        spriteComboHover    = GameObject.Find("Sprite_ComboHover").GetComponent<UISprite>();

        labelNowName = GameObject.Find("Label_NowFriendName").GetComponent<UILabel>();
        comboBox = GameObject.Find("Panel_ComboBox").GetComponent<F1ComboBox>();
        hideButton = GameObject.Find("Button_Hide").GetComponent<CalenderHideButton>();

        if( iNum % 2 == 0 )
        {
           spriteComboBg.spriteName = "combo_list_bg1";
        }
        else
        {
            spriteComboBg.spriteName = "combo_list_bg2";
        }
	}

    void Awake()
    {
    }

    void Update()
    {

    }

    void OnClick()//콤보리스트중에 클릭한거를 now에 띄우기
    {
        labelNowName.text = labelComboName.text;
        comboBox.CloseComboBox();

        // Four requests go out in this order: cup league info tagged 1, champs tagged 2, the
        // friendly-match schedule, then normal league tagged 0; each long id is cast into a 4-byte
        // int field.
        NetworkModule.OutPacket oPacket1 = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_FriendLeagueInfo);
        oPacket1.Encode4((int)nFriendCSN);
        oPacket1.Encode4((int)nCupLeagueID);
        oPacket1.Encode1(1);
        oPacket1.Encode1((byte)Constant.PVP_RECEIVE_TYPE.RECEIVE_TYPE_FRIEND);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket1, Protocol.EINTERCLIENT.NUM_IC);        

        NetworkModule.OutPacket oPacket2 = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_FriendLeagueInfo);
        oPacket2.Encode4((int)nFriendCSN);
        oPacket2.Encode4((int)nChampsLeagueID);
        oPacket2.Encode1(2);
        oPacket2.Encode1((byte)Constant.PVP_RECEIVE_TYPE.RECEIVE_TYPE_FRIEND);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket2, Protocol.EINTERCLIENT.NUM_IC);       

        NetworkModule.OutPacket oPacket3 = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_FriendlyMatchSchedule);
        oPacket3.Encode4((int)nFriendCSN);
        oPacket3.Encode4((int)Constant.PVP_RECEIVE_TYPE.RECEIVE_TYPE_FRIEND);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket3, Protocol.EINTERCLIENT.NUM_IC);      

        NetworkModule.OutPacket oPacket4 = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_FriendLeagueInfo);
        oPacket4.Encode4((int)nFriendCSN);
        oPacket4.Encode4((int)nNormalLeagueID);
        oPacket4.Encode1(0);
        oPacket4.Encode1((byte)Constant.PVP_RECEIVE_TYPE.RECEIVE_TYPE_FRIEND);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket4, Protocol.EINTERCLIENT.NUM_IC);        

        // The calendar is hidden only after all four requests have been handed to the network
        // manager.
        hideButton.OnOffCalender(false);
    }

    void OnHover(bool isOver)
    {
        if (isOver)
        {
            spriteComboHover.gameObject.SetActive(true);
            // Copies this item's local position, so the highlight takes the same offset in its own
            // parent's space.
            spriteComboHover.transform.localPosition = this.transform.localPosition;
        }
        else
        {
            spriteComboHover.gameObject.SetActive(false);
        }
    }
}
