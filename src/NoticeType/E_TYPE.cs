namespace NoticeType
{
	public enum E_TYPE {
		/// <summary>
		/// Starts at 1, so zero is not a valid notice type.
		/// </summary>
		Notice = 1,
		Event = 2,
		News = 3, 
		Promotion = 4,	// 프로모션은 다른 팝업 인터페이스 형태로 표시
	}
}
