using UnityEngine;

/// <summary>
/// First tab of the manager-info popup: the viewed manager's name, team, level and league rank.
/// Activate fills it from the fetched OtherManagerInfo and shows it.
/// </summary>
public class MoManagerInfoOverview : MonoBehaviour
{
	[SerializeField]
	private GameObject root;
	[SerializeField]
	private UILabel labelManagerName;
	[SerializeField]
	private UILabel labelTeamName;
	[SerializeField]
	private UILabel labelManagerLevel;
	[SerializeField]
	private UILabel labelRank;

	private OtherManagerInfo info;

	public void Activate(OtherManagerInfo _info)
	{
		info = _info;
		UserInfo userInfo = info.UserInfo;

		if (labelManagerName != null)
			labelManagerName.text = userInfo.StrManagerName;
		if (labelTeamName != null)
			labelTeamName.text = userInfo.StrTeamName;
		if (labelManagerLevel != null)
			labelManagerLevel.text = userInfo.ManagerLevel.ToString();
		if (labelRank != null)
			labelRank.text = info.GetRank().ToString();

		if (root != null)
			root.SetActive(true);
	}
}
