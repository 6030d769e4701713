using UnityEngine;

/// <summary>
/// Tabs of the player information screen: the spec page (attack, defense and PM status with the
/// skills) and the CS page (contract and statistics). It hands the shown player to each page.
/// </summary>
public class PlayerInformationTabManager : MonoBehaviour
{
	public GameObject objectSpecPage;
	public GameObject objectCSPage;
	public UIImageButton buttonSpec;
	public UIImageButton buttonCS;

	public PlayerInformation_StatusController pStatusController;
	public PlayerInformation_SpecSkillController pSkillController;
	public PlayerInformation_ContractController pContractController;
	public PlayerInformationContractSecond pContractSecond;

	private PlayerInfo pInfo;

	public void SetPlayerInfo(PlayerInfo pPlayerInfo)
	{
		pInfo = pPlayerInfo;
		if (pStatusController != null)
			pStatusController.UpdateUI(pInfo);
	}

	/// <summary>
	/// Refreshes the chosen status panels; bProgressEffect lets the scores run up to their values.
	/// </summary>
	public void UpdateSpecUI(bool bAttack, bool bDefense, bool bPM, bool bProgressEffect)
	{
		if (pStatusController != null)
		{
			if (bAttack && pStatusController.objectAttack != null)
				pStatusController.objectAttack.UpdateUI(pInfo, bProgressEffect);
			if (bDefense && pStatusController.objectDefense != null)
				pStatusController.objectDefense.UpdateUI(pInfo, bProgressEffect);
			if (bPM && pStatusController.objectPM != null)
				pStatusController.objectPM.UpdateUI(pInfo, bProgressEffect);
		}
		if (pSkillController != null)
			pSkillController.OnSkillUpdate(pInfo);
	}

	public void UpdateContractUI()
	{
		if (pContractController != null)
			pContractController.UpdateUI(pInfo);
		if (pContractSecond != null)
			pContractSecond.SetPlayerInfo(pInfo);
	}

	/// <summary>
	/// After every page has the player, each status panel re-evaluates its plus and minus buttons
	/// against the points left.
	/// </summary>
	public void CheckAllScoreChanged()
	{
		if (pStatusController == null)
			return;
		if (pStatusController.objectAttack != null)
			pStatusController.objectAttack.SetButtonUpdate(true);
		if (pStatusController.objectDefense != null)
			pStatusController.objectDefense.SetButtonUpdate(true);
		if (pStatusController.objectPM != null)
			pStatusController.objectPM.SetButtonUpdate(true);
	}

	public void OnCSPress()
	{
		ShowPage(false);
	}

	public void OnSpecPress()
	{
		ShowPage(true);
	}

	void ShowPage(bool bSpec)
	{
		if (objectSpecPage != null)
			objectSpecPage.SetActive(bSpec);
		if (objectCSPage != null)
			objectCSPage.SetActive(!bSpec);
		if (buttonSpec != null)
			buttonSpec.isEnabled = !bSpec;
		if (buttonCS != null)
			buttonCS.isEnabled = bSpec;
	}
}
