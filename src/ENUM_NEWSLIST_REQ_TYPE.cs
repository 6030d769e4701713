/// <summary>
/// Kind of news-list request and answer (CI_RequestNewsList, then the first byte of the news
/// list): REFRESH replaces the whole list, ADD appends news newer than the given serial.
/// </summary>
public enum ENUM_NEWSLIST_REQ_TYPE : byte
{
	REFRESH = 0,
	ADD = 1,
}
