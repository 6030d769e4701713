/*
 * One player row in the individual-training list. SetData stores the player, fills the attached
 * MoTrainingPlayerInfo, clears the check and disables the checker for players without a skill.
 * Checker clicks and row clicks both go to onClickDelegate, so the owning list decides selection.
 * OnAddSkillClicked opens the skill-insert popup and listens for player updates until the popup
 * calls back. A matching update then refreshes the row.
 */
using UnityEngine;

public class MoTrainingIndividualPlayer : MonoBehaviour
{
	[System.Serializable]
	public class MoPlayerChecker
	{
		[SerializeField] public UIEventListener eventListener;
		[SerializeField] public GameObject spriteCheck;
		[SerializeField] public GameObject goDisabled;
		private BoxCollider collider;

		/// <summary>
		/// The check state lives in the active flag of spriteCheck, so it cannot differ from what
		/// is shown. A disabled checker cannot be set to true, but it can always be cleared.
		/// </summary>
		public bool IsChecked
		{
			get
			{
				return spriteCheck.activeSelf;
			}
			
			set
			{
				if(IsDisabled == true && value == true)
					return;
				
				spriteCheck.SetActive(value);
			}
		}
		
		public bool IsDisabled
		{
			get
			{
				return goDisabled.activeSelf;
			}
			
			// Disabling also turns off the listener's collider so that it stops receiving clicks.
			// The collider is looked up once and cached.
			set
			{
				goDisabled.SetActive(value);

				if(collider == null)
				{
					collider = eventListener.GetComponent<BoxCollider>();
				}

				collider.enabled = !(value);
			}
		}
	}

	public MoPlayerChecker	checker;
	private MoTrainingPlayerInfo trainingPlayerInfo;
	private PlayerInfo _playerInfo;

	public System.Action<MoTrainingIndividualPlayer> onClickDelegate;

	public PlayerInfo playerInfo
	{
		get { return _playerInfo; }
	}

	public void SetData(PlayerInfo info)
	{
		_playerInfo = info;

		if (null == trainingPlayerInfo)
			trainingPlayerInfo = GetComponent<MoTrainingPlayerInfo>();

		trainingPlayerInfo.SetData(info, info);
		
		checker.IsChecked = false;
		// A skill ID of 0 means no skill, and such rows start disabled.
		checker.IsDisabled = info.nSkillID == 0;
		checker.eventListener.onClick = OnCheckClicked;
	}

	/// <summary>
	/// Routes a click on the row itself through the same path as the checker, passing null for the
	/// clicked object.
	/// </summary>
	private void OnClick()
	{
		OnCheckClicked(null);
	}

	public void OnCheckClicked(GameObject go)
	{
		if(onClickDelegate == null)
			return;
		
		this.onClickDelegate(this);
	}

	private void OnAddSkillClicked()
	{
		// START untradeable players get a message and no popup.
		if( playerInfo.eUntradeableType == PlayerInfo.E_UNTRADEABLE_TYPE.START )
		{
			Util.AddMessageBox(210063, MessageBox.TYPE.OK);
			return;
		}
		
		// The handler is subscribed before the popup opens, and the popup's callback removes it,
		// so updates are handled only while the popup is in use.
		Singleton<PacketHandler>.UniqueInstance.OnUpdatePlayerAction += OnUpdatePlayer;
		MoInstancingPopup<MoSkillInsertPopup>.Create().Request(playerInfo,
		                                                       delegate()
		{
			Singleton<PacketHandler>.UniqueInstance.OnUpdatePlayerAction -= OnUpdatePlayer;
		});
	}

	private void OnUpdatePlayer(long nPlayerSrl)
	{
		// The update event fires for any player, so it is filtered by serial. SetData clears the
		// check sprite again.
		if(nPlayerSrl != playerInfo.nPlayerSrl)
			return;
		
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		SetData(teamInfo.GetPlayerBySrl(playerInfo.nPlayerSrl));
	}
}
