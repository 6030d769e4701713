/*
 * Sends the input text to the server as a system command, either on submit or from Update while
 * Return is held, then hides this object; a command starting with "joinmatch " also clears the
 * stage-select state and loads the Match level.
 */
using UnityEngine;

using Protocol;

public class CheatMessage : MonoBehaviour {
	public UIInput	message;


	void Awake() {
		message.onSubmit = new UIInput.OnSubmit(OnSubmitCheat);
	}

	void OnSubmitCheat( string val ) {
		NetworkModule.OutPacket _cheatPacket = new NetworkModule.OutPacket(ECLIENTINTER.CI_SystemCommand);
		_cheatPacket.EncodeStr(val);
		NetworkManager.UniqueInstance.SendPacket(_cheatPacket, EINTERCLIENT.NUM_IC);

		gameObject.SetActive(false);

		if(val.StartsWith("joinmatch ")) {
			UserManager.UniqueInstance.PveInfo.State = StateStageSelect.STATE_NONE;
			Util.LoadLevel( "Match" );
		}
	}

	void Start() {
	}

	void Update() {
		if(Input.GetKey(KeyCode.Return)) {
			OnSubmitCheat( message.text );
		}
	}
}
