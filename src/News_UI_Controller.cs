/*
 * Builds the main-screen news list from the first list in NewsInfo.lNewsArray, making one prefab
 * instance per entry under the grid, and shows a placeholder when that list is empty. Update
 * rebuilds the list when the grid has no children but news has arrived, and keeps the slider
 * panel's x at zero on every frame.
 */
using UnityEngine;

public class News_UI_Controller : MonoBehaviour
{
	private int TotalNewsCount { get; set; }
	/// <summary>
	/// Starts at 1000 and goes up by one for each inserted item to name the instance; a rebuild
	/// does not reset it.
	/// </summary>
	private int NewsCount = 1000;
	private float MaxPositionY { get; set; }
	private float CurrentPositionY { get; set; }
	public UIDraggablePanel NewsDraggablePanel;
	public GameObject NewsGridObject;
	public GameObject noNewObject;
	public UIGrid NewsGrid;
	public UIPanel NewsSliderPanel;

	// Use this for initialization
	void Start ()
	{
		InitNewsData ();

	}

	// Update is called once per frame
	void Update ()
	{
		// Expects lNewsArray to hold at least one list; this check runs on every frame.
		if (NewsGridObject.transform.childCount == 0 && Singleton<UserManager>.UniqueInstance.NewsInfo.lNewsArray [0].Count != 0) {
			InitNewsData ();
		}
		Vector3 pos = this.NewsSliderPanel.transform.localPosition;
		if (pos.x != 0) {
			pos.x = 0f;
			NewsSliderPanel.transform.localPosition = pos;
		}
	}

	public void InitNewsData ()
	{
		NewsInfo newsInfo = Singleton<UserManager>.UniqueInstance.NewsInfo;
		Debug.Log("[Newx_UI_Controller::InitNewsData] start. " + newsInfo.lNewsArray[0].Count);

		// 파괴후 초기화
		for (int i = 0; i < NewsGrid.transform.childCount; ++i) {
			Object.DestroyObject (NewsGrid.transform.GetChild (i).gameObject);
		}
		// Destroy takes effect later, so detaching makes childCount read zero at once, before the
		// new items are added.
		NewsGrid.transform.DetachChildren ();

		// 데이터 셋팅
		for (int i = 0; i < newsInfo.lNewsArray[0].Count; ++i) {
			InsertGrid(i, newsInfo.lNewsArray[0][i] );
		}

		noNewObject.SetActive (newsInfo.lNewsArray [0].Count == 0);
	}

	void InsertGrid(int iIndex, NewsData newsData)
	{
		// An exception is logged and swallowed, so one failed item does not stop the loop over the
		// remaining entries.
		try{
		GameObject goInst = (GameObject)Instantiate (Resources.Load ("Prefabs/Main/MoMainNewsItem"));
		goInst.transform.parent = NewsGridObject.transform;
		Vector3 pos = goInst.transform.localPosition;
		
		goInst.transform.localScale = Vector3.one;
		goInst.transform.localPosition = new Vector3(pos.x, pos.y,-2);
		
		goInst.name = NewsCount + string.Empty;
		
		News_MainPrefab mainPrefab = goInst.GetComponent<News_MainPrefab> ();
		mainPrefab.SetMainNewsData(iIndex,  newsData);
		goInst.transform.localScale = new Vector3(1f, 1f, 1f);

		NewsCount++;
		NewsGrid.Reposition ();
		
		
		NewsSliderPanel.alpha=0.9f;
		NewsSliderPanel.alpha = 1f;
		
		
		TotalNewsCount = NewsGrid.transform.childCount;
		if (TotalNewsCount>6) {
			// Six items fit without scrolling. With 10 items the limit is (10 - 6) * -22 = -88;
			// with six or fewer, MaxPositionY keeps its previous value.
			MaxPositionY=(TotalNewsCount-6)*-22;
		}
		} catch (System.Exception ex)
		{
			Debug.Log("EXCEPTION " + ex);
		}
	}
}
