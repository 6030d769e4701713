/*
 * Detail popup for buying a scouted player. Show stores the PlayerInfo and both prices in fields,
 * fills the labels, and sets the three-axis chart from the offense, defense and PM stat sums.
 * OnBuyBtnClicked later reads those stored prices, checks the balances and the player slot, sends
 * the purchase request with the player's serial number, and hides the popup.
 */
using UnityEngine;
using Protocol;
using NetworkModule;

public class MoScoutPlayerBuyPopup : MonoBehaviour
{
  public UITexture texturePlayer;
  public HorizontalLayout layout;
  public MoPreferedRole role;
  public UILabel labelPlayerName;
  public UILabel labelHeight;
  public UILabel labelWeight;
  public UILabel labelBodyType;
  public UISprite spriteFoot;
  public UILabel labelFoot;
  public UILabel labelAge;
  public UILabel labelPS;
  public UILabel labelCost;
  public UILabel labelConstract;
  public UILabel labelTotalCost;
  public UILabel labelTotalContract;
  public BuildFilledCircleMesh triangleController;

  PlayerInfo playerInfo;
  long nScoutCash;
  long nContractPoint;

  public void Show(PlayerInfo info)
  {
	playerInfo = info;

	gameObject.SetActive(true);

	texturePlayer.gameObject.SetActive(false);
	LargePlayerPhotoUi.Build(texturePlayer, info.nPlayerID);

	role.SetPosition(info.GetPreferPosition());
	labelPlayerName.text = info.GetFullName();
	layout.Reposition();

	labelHeight.text = string.Format("{0}cm", info.caConstAttr.nHeight);
	labelWeight.text = string.Format("{0}Kg", info.caConstAttr.nWeight);
	labelBodyType.text = info.GetBodyTypeString();

	labelPS.text = info.GetStatSum().ToString();
	Util.SetScoreLabelColor(3, ref labelPS, info.GetStatSum());

	// The right foot reuses the left-foot sprite mirrored by a 180-degree Y rotation. Any other
	// value uses the neutral sprite.
	if (info.caConstAttr.nPreferredFoot == Foot.LEFT)
	{
	  spriteFoot.spriteName = "foot_left";
	  spriteFoot.transform.localRotation = Quaternion.Euler(0, 0, 0);
	  labelFoot.text = "Left";
	}
	else if (info.caConstAttr.nPreferredFoot == Foot.RIGHT)
	{
	  spriteFoot.spriteName = "foot_left";
	  spriteFoot.transform.localRotation = Quaternion.Euler(0, 180, 0);
	  labelFoot.text = "Right";
	}
	else
	{
	  spriteFoot.spriteName = "foot";
	  spriteFoot.transform.localRotation = Quaternion.Euler(0, 0, 0);
	  labelFoot.text = "Either";
	}

	labelAge.text = info.GetAge().ToString();
	

	nScoutCash = info.GetScoutCash();
	int nPlayerSaleRatio = 0;
	int nPlayerSaleRatioBal = 0;
	int nPlayerClubSaleRatio = 0;
	nContractPoint = info.GetContractPrice(Constant.CONTRACT_TYPE.CONTRACT_TYPE_30, out nPlayerSaleRatio, out nPlayerSaleRatioBal, out nPlayerClubSaleRatio);

	// Each price is written to both its own label and its total label.
	labelTotalCost.text = labelCost.text = nScoutCash.ToString("N0");
	labelTotalContract.text = labelConstract.text = nContractPoint.ToString("N0");

	triangleController.RecalculateMesh();

	// Each stat sum is scaled as a percentage of 600; for example, an offense sum of 300 gives 50.
	triangleController.SetAttackFlag(true, info.caVarAttr.GetOffenseStatSum() / 600f * 100f);
	triangleController.SetDefenseFlag(true, info.caVarAttr.GetDefenseStatSum() / 600f * 100f);
	triangleController.SetPMFlag(true, info.caVarAttr.GetPMStatSum() / 600f * 100f);
  }

  public void OnBuyBtnClicked()
  {
	// Point and cash shortfalls return without a message here. The list's buy handler already
	// shows messages for those before opening this popup. A missing player slot does show a
	// message.
	UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;

	if (userInfo.Point < nContractPoint)
	{
	  return;
	}

	if (userInfo.Cash < nScoutCash)
	{
	  return;
	}

	if (Singleton<UserManager>.UniqueInstance.TeamInfo.HasEnoughPlayerSlot() == false)
	{
	  Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_PLAYER_SLOT);
	  return;
	}

	// Request
	Util.LoadingEffect(0f);

	// The request identifies the player by its 8-byte serial, not by the player ID.
	OutPacket oPacket = new OutPacket(Protocol.ECLIENTINTER.CI_AgentGetPlayer);
	oPacket.Encode8(playerInfo.nPlayerSrl);
	MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);

	gameObject.SetActive(false);
  }
}
