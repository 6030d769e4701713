/*
 * Read-only slot for the other user's formation view. Awake and Init find the player list,
 * formation and squad objects by fixed scene paths and child names, so renaming those objects
 * breaks them. OnPress, OnClick and OnDrag have empty bodies, so pressing, clicking or dragging
 * these slots does nothing here.
 */
using UnityEngine;

public class MgrInfoSquadFormationChild : SquadFormationInfo
{
	private void Start()
	{
	}

	private void Awake()
	{
		this.pPlayerList = GameObject.Find("1_Squad/Squad/Panel_PlayerList/Panel_PlayerList/PlayerList_Slider/Grid").gameObject;
		this.pPlayerListController = this.pPlayerList.transform.GetComponent<MgrInfo_UI_Controller>();
	}

	public override void Init(PlayerInfo pInfo)
	{
		this.playerInfo = pInfo;
		this.GlobalObject = GameObject.Find("1_Squad/Squad/Panel_Formation").GetComponent<GlobalFormationObject>();
		this.SquadFunctionObject = GameObject.Find("1_Squad/Squad").GetComponent<SquadFunction>();
		this.MyPanel = base.gameObject.GetComponent<UIPanel>();
		this.formationMgr = this.GlobalObject.AlignFormation.GetComponent<MgrInfoSquadFormation>();
		this.labelFormationName = base.gameObject.transform.Find("Label_FormationPositionName").GetComponent<UILabel>();
		this.labelFormationNumber = base.gameObject.transform.Find("Label_FormationPositionNumber").GetComponent<UILabel>();
		this.spriteFormationBackground = base.gameObject.transform.Find("Sprite_FormationPositionBackground").GetComponent<UISprite>();
		// The tendency marker is always hidden on these slots.
		this.TendencySprite.gameObject.SetActive(false);
	}

	public override void OnPress(bool isPressed)
	{
	}

	protected override void OnClick()
	{
	}

	protected override void OnDrag(Vector2 delta)
	{
	}
}
