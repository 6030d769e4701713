/*
 * Shows one treasure box in a city list. Create stores the id and click callback, names the object
 * and sets the open or closed sprite according to whether PveInfo.dictTreasureOpen has the id.
 * Sync reapplies the sprite after that data changes.
 */
using UnityEngine;


public class MoTourTreasure : MonoBehaviour
{
	public int Id { get; internal set; }
	[SerializeField] private UIEventListener infoListener;
	[SerializeField] private UISprite background;
	
	private Action onInfo;
	public delegate void Action(int _treasureId);
	public void Create(int _treasureId, int _cityIndex, Action _onInfo)
	{
		this.Id = _treasureId;
		this.onInfo = _onInfo;
		this.infoListener.onClick = this.OnInfoClick;
		// "{0:00}" pads the city index to two digits, e.g. city 3 with treasure 17 gives
		// "03~~17~Treasure".
		this.gameObject.name = string.Format("{0:00}~~{1}~Treasure", _cityIndex, this.Id);
		this.ChangeState();
	}

	public void Sync()
	{
		this.ChangeState();
	}

	private void OnInfoClick(GameObject _go)
	{
		// A click with no callback registered is ignored.
		if (onInfo == null)
		{
			return;
		}
		onInfo(Id);
	}

	private void ChangeState()
	{
		PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;
		
		bool b = pveInfo.dictTreasureOpen.ContainsKey(this.Id);
		
		this.background.spriteName = b ? "list_treasurebox01" : "list_treasurebox02";
	}
}
