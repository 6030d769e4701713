/*
 * Player card popup. Create loads and instantiates the prefab. SetData fills the info, score and
 * grade effect from the player id. The grade effect starts hidden and EndEffect reveals it.
 * Destroying the popup fires onClickEvent.
 */
using System;
using UnityEngine;

public class MoPlayerCardPopup : MonoBehaviour
{
	[SerializeField] private MoPlayerCardPopupPlayerInfo playerInfo;

	[SerializeField] private MoCreateUserSelectPlayerStat playerScore;

	[SerializeField] private MoPlayerCardGradeEffect gradeEffect;

	public InstantActionEvent onClickEvent = new InstantActionEvent();

	/// <summary>
	/// NUM means no player data was set; EndEffect then shows nothing.
	/// </summary>
	private TFPlayer.E_PLAYERPACK_GRADE eGrade = TFPlayer.E_PLAYERPACK_GRADE.NUM;

	private void Start()
	{
		if (gradeEffect != null)
		{
			((Component)gradeEffect).gameObject.SetActive(false);
		}
	}

	public void SetData(int _nPlayerId)
	{
		TFPlayer playerInfo = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(_nPlayerId);
		if (playerInfo != null)
		{
			this.playerInfo.SetData(playerInfo);
			playerScore.SetData(playerInfo);
			if (gradeEffect != null)
			{
				gradeEffect.SetData(playerInfo);
			}
			eGrade = playerInfo.GetPlayerPackGrade();
		}
	}

	private void EndEffect()
	{
		// The effect is shown only after SetData has stored a grade below NUM.
		if (eGrade < TFPlayer.E_PLAYERPACK_GRADE.NUM)
		{
			((Component)gradeEffect).gameObject.SetActive(true);
		}
	}

	private void OnClose()
	{
		UnityEngine.Object.Destroy((UnityEngine.Object)((Component)this).gameObject);
	}

	private void OnDestroy()
	{
		// Firing on destroy notifies listeners however the popup closes, including through
		// OnClose.
		onClickEvent.Fire();
	}

	public static MoPlayerCardPopup Create()
	{
		// Loads from a Resources path, so the prefab must be in a Resources folder under that
		// name.
		GameObject prefab = UnityEngine.Resources.Load("Prefabs/M_PlayerCardPopup") as GameObject;
		GameObject popup = UnityEngine.Object.Instantiate((UnityEngine.Object)prefab) as GameObject;
		return popup.GetComponent<MoPlayerCardPopup>();
	}
}
