/*
 * Offers two ways out of a full player roster: extending slots, enabled only when the team can, or
 * releasing a player. Either choice closes this box.
 */
using UnityEngine;

public class MessageBoxNotEnoughPlayerSlot : MonoBehaviour
{
	[SerializeField] private UIImageButton		buttonExtend		= null;


	private void		Start()
	{
		buttonExtend.isEnabled = Singleton<UserManager>.UniqueInstance.TeamInfo.CanExtendPlayerSlot();
	}

	private void		OnClickExtend()
	{
		MoExtendPlayerSlotPopup popup = MoInstancingPopup<MoExtendPlayerSlotPopup>.Create();
		popup.Activate(null);

		Destroy(gameObject);
	}

	private void		OnClickRelease()
	{
		Instantiate(Resources.Load("Prefabs/ReleasePopup/MoReleasePlayerPopup"));

		Destroy(gameObject);
	}
}
