using UnityEngine;

//보간점들을 관리하는 매니저, 클리어시 보간점들을 색상 변경하는 등의 업무 수행
public class PointInterManager : MonoBehaviour
{
	/// <summary>
	/// The yellow-dot walk on the path is armed by onChangePoint and driven from Update.
	/// </summary>
	private bool		bUpdateStart;		// 업데이트를 시작할것인지의 여부
	private float		fUpdateTerm;		// 업데이트 주기 ( 0.25 초간격으로 )
	private int			nStartIndex;		// 노란색으로 변경해 줘야할 시작 인덱스
	
	// Use this for initialization
	void Start ()
	{

	}
	// Update is called once per frame
	void Update ()
	{
		if( bUpdateStart == false )
		{
			return;
		}
		
		// One dot turns yellow every 0.25 s, walking from the last child towards child 0.
		if( fUpdateTerm > 0 )
		{
			fUpdateTerm -= Time.deltaTime;
			return ;
		}
		else
		{
			fUpdateTerm = 0.25f;
			ChangePointSprite();
		}
		
		//end
		if( nStartIndex < 0 )
		{
			Singleton<UserManager>.UniqueInstance.PveInfo.nJustClearStageID = 0;
			bUpdateStart = false;
		}
	}
	
	public void onChangePoint()
	{
		bUpdateStart = true;
		// Starts from the last child; with no children this gives -1, and GetChild then throws on
		// the first tick.
		nStartIndex = transform.childCount - 1;
	}
	
	public void OpenTreasureChest()
	{
		
	}
	
	//보간점을 하나씩 지나면서 한개씩 바꾸어 주는 함수
	void ChangePointSprite()
	{
		Transform obj = transform.GetChild(nStartIndex--);
		obj.GetComponent<UISprite>().spriteName = "dot_yellow";
	}
}
