/*
 * Shows one squad player as a row in the individual EXP training player list, and starts training
 * selection for that player. InitializeEXPPlayer must run first: it stores the PlayerInfo, fills
 * the name, position, status and one level row per category, and disables the row when the player
 * cannot train. OnOpenEXPTrainingList later uses that stored player. It hands the player's serial
 * and the PlayerInfo object to IndividualEXPTrainingLogic before switching the UI to training
 * selection.
 */
using UnityEngine;

public class MoIndividualEXPTrainingPlayerInfo : MonoBehaviour {
	/// <summary>
	/// One level row, tied by levelType to one Constant.ESCORE_CATEGORY value, which also indexes
	/// info.Level.
	/// </summary>
	[System.Serializable]
	public class MoIndividualEXPTrainingLevel
	{
		public UILabel labelLv;
		public UILabel progressLabel;
		public UISprite curProgress;
		public int levelType;

		/// <summary>
		/// The bar fill is the percent divided by 100, so 45 percent gives a fillAmount of 0.45 and
		/// the label "45%".
		/// </summary>
		public void SetData( PlayerInfo info )
		{
			labelLv.text = info.Level[levelType].ToString();
			int exp = info.GetExpPercent( (Constant.ESCORE_CATEGORY)levelType );
			curProgress.fillAmount = (info.GetExpPercent( (Constant.ESCORE_CATEGORY)levelType )) / 100.0f;
			progressLabel.text = string.Format( "{0}%", exp );
		}
	}
	[SerializeField] MoRole role = null;
	[SerializeField] UILabel labelName = null;
	[SerializeField] MoIndividualEXPTrainingLevel[] PlayerData = null;
	[SerializeField] MoPlayerStatus status = null;
	[SerializeField] UIImageButton selectButton = null;
	[SerializeField] GameObject goDisable = null;
	MoTrainingIndividualEXPUIController expTrainingUIController = null;
	IndividualEXPTrainingLogic logic = null;
	PlayerInfo pInfo = null;
	
	// Use this for initialization
	void Start () {
		// Both lookups search the scene once at Start. If either object is missing,
		// OnOpenEXPTrainingList does nothing.
		expTrainingUIController = FindObjectOfType(typeof(MoTrainingIndividualEXPUIController)) as MoTrainingIndividualEXPUIController;
		logic = FindObjectOfType(typeof(IndividualEXPTrainingLogic)) as IndividualEXPTrainingLogic;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Needs pInfo to be set by InitializeEXPPlayer beforehand. With no contract days left it shows
	/// a message box instead.
	/// </summary>
	public void OnOpenEXPTrainingList()
	{
		if(expTrainingUIController != null && logic != null)
		{
			if(pInfo.GetRemainContractDay() > 0)
			{
				// The serial and the PlayerInfo object are stored in the logic before the screen
				// changes, because later screens read them from there.
				logic.SetEXPPlayerSrl(pInfo.nPlayerSrl);
				logic.SetPrevPlayer(pInfo);
				expTrainingUIController.OnEnterEXPTrainingSelect();
			}
			else
			{
				Util.AddMessageBox("Contract Time Over!",
				    MessageBox.TYPE.OK,
				    null,
				    null,
				    null);
			}
		}
	}
	
	public void InitializeEXPPlayer(PlayerInfo _pInfo)
	{
		pInfo = _pInfo;
		
		Util.ShortenLabelText(labelName, pInfo.caConstAttr.sLastName, "...");
		role.SetPosition(_pInfo.Position);
		
		status.SetData(pInfo, true, 2);
		for (int iLv = 0 ; iLv < PlayerData.Length ; ++iLv)
		{
			PlayerData[iLv].SetData(pInfo);
		}
		// Expired contract, any injury days or any lock other than NONE each disable the select
		// button and show the disabled overlay. This method only disables the button.
		if (pInfo.GetRemainContractDay() <= 0 ||
		    pInfo.InjuryDays > 0 ||
		    pInfo.ePlayerLock != PlayerInfo.E_LOCK_TYPE.NONE)
		{
			selectButton.isEnabled = false;
			selectButton.UpdateImage();
			goDisable.gameObject.SetActive(true);
		}
	}
}
