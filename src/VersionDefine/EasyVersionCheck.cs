namespace VersionDefine
{
	/// <summary>
	/// The client reports this major and minor pair for version checks.
	/// </summary>
	public enum E_VERSION {
		E_MAJOR_VERSION = 1,
		E_MINOR_VERSION = 17,
	}

	public enum E_PLATFORM {
		E_UNKNOWN = 0,			/// 알수 없는 플랫폼 형태
		E_WEB,					/// Web 플랫폼(클라이언트)
		E_ANDROID,				/// Android 단말
		E_IOS,					/// iphone ipod ipad
	}

	public enum E_VERSION_RESULT {
		/// <summary>
		/// Zero means invalid, so an unset result is never read as a valid version.
		/// </summary>
		E_INVALID_VERSION = 0,	/// 유효하지 않은 버전
		E_NO_CHANGED,					/// 버전 맞음
		E_MINOR_CHANGED,				/// 버전은 다르나 게임 플레이에 이상 없음
		E_MAJOR_CHANGED,				/// 버전은 다르면서 게임 플레이 불가능
		E_INALID_PLATFORM,			/// 유효하지 않은 플랫폼
	}
}
