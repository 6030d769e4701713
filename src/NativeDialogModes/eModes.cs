namespace NativeDialogModes
{
	/// <summary>
	/// Native 팝업을 열 때 필요한 선택 모드.
	/// </summary>
	public enum eModes
	{
		/// <summary>
		/// Facebook Mobile Web View Dialog
		/// 1. 모바일웹에서 원하는 Feed를 보낼 수 있다. Dialog 호출 시점에 App이 Installed되어 있다면
		/// 페북 App이 FG로 올라오며, Feed를 공유한다. 공유 완료 후 이전 App으로 자동으로 전환된다.
		/// 2. App Center에 게임이 Installed되어 있지 않다면, SuccessCallback이 생성이 되지 않는다. 이를 위해서
		/// 버튼을 추가하고 다시 한 번 Feed 연결은 해주어야 한다.
		/// </summary>
		WEBVIEW_DIALOG_MODE,

		/// <summary>
		/// Facebook Mobile App Fast App Switching Share Dialog
		/// 1. 페북 App이 설치되어 있어야 가능하다.
		/// </summary>
		FAST_APP_SWITCH_SHARE_DIALOG,
	}
}
