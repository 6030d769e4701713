/*
 * Switches the match list between championship stages and converts between stage types and round
 * numbers. OnChangeData turns the chosen stage into one or two round numbers and has the user's
 * own list and the others' list refresh for those rounds. It hides any list that ends up with no
 * child rows, and shows a no-match message when both are empty. The static helpers map a stage to
 * rounds, a round to a stage, and a stage to a string id.
 */
using UnityEngine;

public class LeagueChampsMatchController : MonoBehaviour
{
	public GameObject GrayBackMine;

	public GameObject GrayBackOther;

	public GameObject goGrid;

	public UIScrollBar scrollBar;
	
	public GameObject NoMatchTextObject;

	// 현재 선택중인 라운드 타입
	public Constant.CHAMPS_MATCH_TYPE CurrentRoundType = Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_ROUND1;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	// Awake 이다.

	void Awake()
	{

	}

	/// <summary>
	/// The byte must be a CHAMPS_MATCH_TYPE value; the cast does not check it.
	/// </summary>
	public void OnChangeData( byte nCurrentRoundType)
	{
		CurrentRoundType = (Constant.CHAMPS_MATCH_TYPE)nCurrentRoundType;

		// OtherType 라운드 설정 
		int FirstRound = -1;

		// Both rounds start at -1, so a stage GetRoundByType does not list leaves them at -1.
		int SecondRound = -1;

		GetRoundByType( CurrentRoundType, ref FirstRound, ref SecondRound );

		RankingTodayItem cMineRankingTodayItem = GrayBackMine.GetComponent<RankingTodayItem>();

		cMineRankingTodayItem.OnUpdateData( FirstRound, SecondRound );

		// Emptiness is judged by the child count of the item's ParentObject after its refresh.
		int topListCnt =cMineRankingTodayItem.ParentObject.transform.childCount;

		if ( topListCnt == 0)
			cMineRankingTodayItem.gameObject.SetActive( false );
		else
			cMineRankingTodayItem.gameObject.SetActive( true );

		RankingTodayItem cOtherRankingTodayItem = GrayBackOther.GetComponent<RankingTodayItem>();

		cOtherRankingTodayItem.OnUpdateData( FirstRound, SecondRound );

		int topListCnt2 = cOtherRankingTodayItem.ParentObject.transform.childCount;

		if ( topListCnt2 == 0 )
			cOtherRankingTodayItem.gameObject.SetActive( false );
		else
			cOtherRankingTodayItem.gameObject.SetActive( true );

		// With both lists empty, this controller's own object is hidden and the no-match text is
		// shown instead.
		if( topListCnt == 0 && topListCnt2 == 0 )
		{
			this.gameObject.SetActive( false );

			NoMatchTextObject.SetActive( true );
		}
		else
		{
			this.gameObject.SetActive( true );
			
			NoMatchTextObject.SetActive( false );
		}
	}

	/// <summary>
	/// Rounds count from 0. ROUND1 to ROUND6 are rounds 0 to 5, one match each. The two-legged
	/// stages take consecutive pairs: TOP16 6 and 7, TOP8 8 and 9, SEMIFINAL 10 and 11. FINAL is 12
	/// alone, and -1 in nRound2 means no second leg. Types not listed leave both ref values
	/// unchanged.
	/// </summary>
	public static void GetRoundByType( Constant.CHAMPS_MATCH_TYPE eType,  ref int nRound1, ref int nRound2  )
	{
		switch( eType )
		{
		case Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_ROUND1:
			nRound1 = 0 ;
			nRound2 = -1;
			break;
		case Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_ROUND2:
			nRound1 = 1 ;
			nRound2 = -1;
			break;
		case Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_ROUND3:
			nRound1 = 2 ;
			nRound2 = -1;
			break;
		case Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_ROUND4:
			nRound1 = 3 ;
			nRound2 = -1;
			break;
		case Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_ROUND5:
			nRound1 = 4 ;
			nRound2 = -1;
			break;
		case Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_ROUND6:
			nRound1 = 5 ;
			nRound2 = -1;
			break;
		case Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_TOP16:
			nRound1 = 6 ;
			nRound2 = 7;
			break;
		case Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_TOP8:
			nRound1 = 8 ;
			nRound2 = 9;
			break;
		case Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_SEMIFINAL:
			nRound1 = 10 ;
			nRound2 = 11;
			break;
		case Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_FINAL:
			nRound1 = 12 ;
			nRound2 = -1;
			break;

		}

	}

	// 최대로 라운드를 얻어 리턴한다.
	public static Constant.CHAMPS_MATCH_TYPE GetRoundTypeByRound( ushort nRound )
	{

		// Inverse of GetRoundByType: both rounds of a two-legged stage give the same type, and any
		// round above 12 gives CHAMPS_MATCH_TYPE_NONE.
		switch( nRound )
		{
		case 0:
		{
			return Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_ROUND1;
		}

		case 1:
		{
			return Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_ROUND2;
		}
		case 2:
		{
			return Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_ROUND3;
		}
		case 3:
		{
			return Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_ROUND4;
		}

		case 4:
		{
			return Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_ROUND5;
		}

		case 5:
		{
			return Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_ROUND6;
		}
			
		case 6:
		case 7:
		{
			// 16강	

			return Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_TOP16;
		}
		case 8:
		case 9:
		{
			// 8강

			return Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_TOP8;
		}
			
		case 10:
		case 11:
		{
			// 준결승
			return Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_SEMIFINAL;
		}	

		case 12:
		{
			// 결승 
			return Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_FINAL;
		}
		}

		return Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_NONE;
	}

	public static  int GetStringId( Constant.CHAMPS_MATCH_TYPE _eType )
	{
		// 150011 ~ 150020
		if( Util.IsInside((int)_eType, 0, (int)Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_FINAL) )
		{
			// Indexed by the type's integer value, so the entries must keep the enum's declaration
			// order.
			int[] arrIndex = {
				0,	// CHAMPS_MATCH_TYPE_NONE - 옵션

				150011,	// CHAMPS_MATCH_TYPE_ROUND1 
				150012,	// CHAMPS_MATCH_TYPE_ROUND2 
				150013,	// CHAMPS_MATCH_TYPE_ROUND3 
				150014,	// CHAMPS_MATCH_TYPE_ROUND4 
				150015,	// CHAMPS_MATCH_TYPE_ROUND5 
				150016,	// CHAMPS_MATCH_TYPE_ROUND6 
				150017,	// CHAMPS_MATCH_TYPE_TOP16	  
				150018,	// CHAMPS_MATCH_TYPE_TOP8		
				150019,	// CHAMPS_MATCH_TYPE_SEMIFINAL 
				150020,	// CHAMPS_MATCH_TYPE_FINAL	
			};

			return arrIndex[(int)_eType];
		}

		// Types outside the checked range give 0.
		return 0;
	}
}
