namespace option
{
	// 옵션 타입
	public enum E_TYPE
	{
		/// <summary>
		/// NUM is the count of option kinds and can size option arrays.
		/// </summary>
		BGM = 0,				// 배경 음악
		EFFECT_SOUND,			// 효과음
		SCREEN,					// 스크린 타입 - FullScreen and Window
		LANGUAGE,
		NOTIFICATIONS,			/// 어떤 메세지 타입들을 보낼 것인지
		NUM,
		MAX = NUM,
	}

	// 화면 타입 - FullScreen and Window
	public enum E_SCREEN_TYPE
	{
		/// <summary>
		/// FULL is zero, so an unset value reads as full screen.
		/// </summary>
		FULL = 0,	// Full Screen				
		WINDOW,		// Window Screen
	}

	// 알림 수신 여부
	public enum E_NOTIFICATION_TYPE
	{
		/// <summary>
		/// ON is zero, so an unset value reads as notifications on.
		/// </summary>
		ON = 0,
		OFF = 1,
	}

}
