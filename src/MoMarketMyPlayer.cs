/*
 * Shows one of the user's own players as a row in the market sell list, and opens either the sell
 * popup or the player info popup from that row. SetPlayerInfo stores the market type and player
 * that both click handlers later read, so it has to run before any click reaches the row. The sell
 * click checks the manager's level against the market minimum before it loads and fills the sell
 * popup.
 */
using UnityEngine;

public class MoMarketMyPlayer : MonoBehaviour
{
	[SerializeField] private MoPreferedRole		role;
	[SerializeField] private UILabel			labelName;
	[SerializeField] private GradeStar			gradeStar;
	[SerializeField] private UILabel			labelLevel;
	[SerializeField] private MoSkillUi			skillUi;
	
	[SerializeField] private PlayerFootUI		playerFoot;
	[SerializeField] private UILabel			labelAge;
	[SerializeField] private UILabel			labelHeight;
	[SerializeField] private UILabel			labelWeight;

	private market.E_TYPE						marketType;
	public PlayerInfo							playerInfo;

	public void SetPlayerInfo(market.E_TYPE _marketType, PlayerInfo player)
	{
		marketType = _marketType;

		playerInfo = player;

		role.SetPosition(player.GetPreferPosition());
		Util.ShortenLabelText(labelName, player.GetFullName(), "...");
		// The grade stars come from the player's stat sum.
		gradeStar.SetGrade(player.GetStatSum());
		labelLevel.text = player.GetPlayerLevel().ToString();

		SetSkill(player.nSkillID);

		playerFoot.Set(player.GetFoot(), true);
		labelAge.text = player.GetAge().ToString();
		labelHeight.text = player.GetHeight().ToString();
		labelWeight.text = player.GetWeight().ToString();
	}

	private void SetSkill(int _skillId)
	{
		// A skill id of 0 means the player has no skill, so the skill widget is hidden and its id
		// is left unchanged.
		if (_skillId != 0)
		{
			skillUi.gameObject.SetActive(true);
			skillUi.id = _skillId;
		}
		else
		{
			skillUi.gameObject.SetActive(false);
		}
	}
	
	private void OnClickSell()
	{
		// This level check runs first, so a manager below the minimum gets an error message and no
		// popup is created.
		if (Singleton<UserManager>.UniqueInstance.UserInfo.ManagerLevel < MarketManager.MARKET_MINIMUM_USER_LEVEL)
		{
			Util.AddMessageBox(ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_USER_LEVEL);
			return;
		}
		
		GameObject popup = Instantiate(Resources.Load("Prefabs/Popup/M_MarketSellPopup")) as GameObject;
		if (popup != null)
		{
			// The popup gets the market type and player stored by SetPlayerInfo, so it acts on
			// this row's player.
			popup.GetComponent<MoMarketUISellPopup>().SetData(marketType, playerInfo);
		}
		else
		{
			Util.Error("[MoMarketMyPlayer::OnClickSell]", "popup is null");
		}
	}

	private void OnClickNameButton()
	{
		MoFullMaskPopup<MoPlayerInfoPopup>.instance.Show(playerInfo, false);
	}
}
