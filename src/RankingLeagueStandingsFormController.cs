/*
 * Draws a manager's last five match results as five form buttons and highlights matches on hover.
 * UpdateFormData must run first: it stores the manager info, builds the five-slot arrays and sets
 * win, draw or loss sprites from that manager's side of each match. Hover sends the hovered match
 * by message name to StandingController. RankingLeagueStandingsSetter has handlers of those names
 * that call back into OnChangeFormBackground and OnChangeOriginForm. Sprite names ending in "_r"
 * are the highlighted versions used for hover and press.
 */
using UnityEngine;

public class RankingLeagueStandingsFormController : MonoBehaviour
{
    public UIImageButton Form1;

    public UIImageButton Form2;

    public UIImageButton Form3;

    public UIImageButton Form4;

    public UIImageButton Form5;
	
	public UIImageButton[] ArrayForm;
	
	public UISprite FormBlack1;
	
	public UISprite FormBlack2;
	
	public UISprite FormBlack3;
	
	public UISprite FormBlack4;
	
	public UISprite FormBlack5;
	
	public UISprite[] ArrayFormBlack;
	
	public UISprite FormBack1;
	
	public UISprite FormBack2;
	
	public UISprite FormBack3;
	
	public UISprite FormBack4;
	
	public UISprite FormBack5;
	
	public UISprite[] ArrayFormBack;

    private SimpleUserInfo MyInfo = null;
	
	public RankingLeagueStandingsController StandingController = null;
	
	private long MyCsn = 0;

    // Use this for initialization
    void Start ()
	{
	}
    
    // Update is called once per frame
    void Update ()
	{
	}

    /// <summary>
    /// 해당 form을 가지고있는 유저의 경기 객체를 불러온다.
	/// 불러온 객체의 background sprite 를 변경한다.
    /// </summary>
    /// <param name="nIndex"></param>
    public void SendHoverUpdate (int nIndex)
	{
		// Nothing is sent before UpdateFormData has stored an info; nIndex must be below the
		// number of stored matches.
		if (MyInfo == null)
			return;
		
		SingleLeague Data = MyInfo.lLastFiveMatch[nIndex];
		
		// The whole match is passed, not the index, so the receiver can compare manager CSNs.
		StandingController.SendMessage("OnUpdateFormBackground", Data);
	}

    /// <summary>
    /// 마우스 영역 벗어낫을 시 arryFormBlack Sprites 의 활성화를 해제한다.
    /// </summary>
    public void SendChangeOriginForm ()
	{
		StandingController.SendMessage("OnChangeOriginForm");
	}

    /// <summary>
    /// Form1, Form2, Form3, Form4, Form5
    /// 해당 form 객체
    /// 해당 form 객체의 sprite 변경, 배경 sprite 변경
    /// </summary>
    public void OnChangeOriginForm()
	{
		// Reverts every slot: a highlighted sprite goes back to its plain name at the small scale,
		// and all dark overlays are hidden, including those on slots with no match.
		for (int i = 0; i < ArrayFormBlack.Length; ++i)
		{
			if (ArrayForm[i].normalSprite == "i_w_r")
			{
				ArrayForm[i].normalSprite = "i_w";
				ArrayFormBack[i].spriteName = "i_w";
				ArrayFormBack[i].transform.localScale = new Vector3(18, 18, 1);
				ArrayFormBack[i].MakePixelPerfect();
			}
			else if (ArrayForm[i].normalSprite == "i_d_r")
			{
				ArrayForm[i].normalSprite = "i_d";
				ArrayFormBack[i].spriteName = "i_d";
				ArrayFormBack[i].transform.localScale = new Vector3(18, 18, 1);
				ArrayFormBack[i].MakePixelPerfect();
			}
			else if (ArrayForm[i].normalSprite == "i_l_r")
			{
				ArrayForm[i].normalSprite = "i_l";
				ArrayFormBack[i].spriteName = "i_l";
				ArrayFormBack[i].transform.localScale = new Vector3(18, 18, 1);
				ArrayFormBack[i].MakePixelPerfect();
			}
			ArrayFormBlack[i].gameObject.SetActive(false);	
		}
	}
	
	/// <summary>
    /// SingleLeague From의 배경 sprite를 변경한다.
    /// </summary>
    /// <param name="Data"></param>
    public void OnChangeFormBackground(SingleLeague Data)
	{ 
		// Requires UpdateFormData to have run. A slot counts as the same match when it has the
		// same two manager CSNs in either home/away order, e.g. home A vs away B also matches home
		// B vs away A. Matching slots are highlighted at the larger scale and every other slot
		// gets its dark overlay.
		for (int i = 0; i < MyInfo.lLastFiveMatch.Count; ++i)
		{

			if ((MyInfo.lLastFiveMatch[i].homeUser.nCSN == Data.homeUser.nCSN && MyInfo.lLastFiveMatch[i].awayUser.nCSN == Data.awayUser.nCSN) ||
				(MyInfo.lLastFiveMatch[i].awayUser.nCSN == Data.homeUser.nCSN && MyInfo.lLastFiveMatch[i].homeUser.nCSN == Data.awayUser.nCSN))
			{
				if (ArrayForm[i].normalSprite == "i_w")
				{
					ArrayForm[i].normalSprite = "i_w_r";
					ArrayFormBack[i].spriteName = "i_w_r";
					ArrayFormBack[i].transform.localScale = new Vector3(26, 26, 1);
					ArrayFormBack[i].MakePixelPerfect();
				}
				else if (ArrayForm[i].normalSprite == "i_d")
				{
					ArrayForm[i].normalSprite = "i_d_r";
					ArrayFormBack[i].spriteName = "i_d_r";
					ArrayFormBack[i].transform.localScale = new Vector3(26, 26, 1);
					ArrayFormBack[i].MakePixelPerfect();
				}
				else if (ArrayForm[i].normalSprite == "i_l")
				{
					ArrayForm[i].normalSprite = "i_l_r";
					ArrayFormBack[i].spriteName = "i_l_r";
					ArrayFormBack[i].transform.localScale = new Vector3(26, 26, 1);
					ArrayFormBack[i].MakePixelPerfect();
				}
				ArrayFormBlack[i].gameObject.SetActive(false);
			}
			else
			{
				ArrayFormBlack[i].gameObject.SetActive(true);
				ArrayFormBlack[i].MakePixelPerfect();
			}
		}
	}

    /// <summary>
    /// 각 Form에 따라 결과에 따라 배경 sprite, button sprite를 변경
    /// </summary>
    /// <param name="info"></param>
    public void UpdateFormData(SimpleUserInfo info)
	{
		MyCsn = info.nCSN;
		
		MyInfo = info;
		
		// Rebuilt from the inspector fields on each call; the match list must hold at most five
		// entries, one per slot.
		ArrayForm = new UIImageButton[5] { Form1, Form2, Form3, Form4, Form5 };
		
		ArrayFormBlack = new UISprite[5] { FormBlack1, FormBlack2, FormBlack3, FormBlack4, FormBlack5 };
		
		ArrayFormBack = new UISprite[5] { FormBack1, FormBack2, FormBack3, FormBack4, FormBack5 };
		
		int i = 0;
		
		for (i = 0; i < info.lLastFiveMatch.Count; ++i)
		{
			SingleLeague data = info.lLastFiveMatch[i];
			ArrayForm[i].gameObject.SetActive(true);

			// Results are judged from the stored manager's side, e.g. as the away team in a 1-2
			// match the home goals are fewer, so the slot shows a win. If the CSN is neither home
			// nor away, the slot is shown but keeps its earlier sprites.
			if (MyCsn == data.homeUser.nCSN)
			{
				if (data.nHomeGoal > data.nAwayGoal)
				{
					ArrayForm[i].normalSprite = "i_w";
					ArrayForm[i].hoverSprite = "i_w_r";
					ArrayForm[i].pressedSprite = "i_w_r";
					ArrayFormBack[i].spriteName = "i_w";
				}
				else if (data.nHomeGoal < data.nAwayGoal)
				{
					ArrayForm[i].normalSprite = "i_l";
					ArrayForm[i].hoverSprite = "i_l_r";
					ArrayForm[i].pressedSprite = "i_l_r";
					ArrayFormBack[i].spriteName = "i_l";
				}
				else
				{
					ArrayForm[i].normalSprite = "i_d";
					ArrayForm[i].hoverSprite = "i_d_r";
					ArrayForm[i].pressedSprite = "i_d_r";
					ArrayFormBack[i].spriteName = "i_d";
				}
			}
			else if (MyCsn == data.awayUser.nCSN)
			{
				if (data.nHomeGoal < data.nAwayGoal)
				{
					ArrayForm[i].normalSprite = "i_w";
					ArrayForm[i].hoverSprite = "i_w_r";
					ArrayForm[i].pressedSprite = "i_w_r";
					ArrayFormBack[i].spriteName = "i_w";
				}
				else if (data.nHomeGoal > data.nAwayGoal)
				{
					ArrayForm[i].normalSprite = "i_l";
					ArrayForm[i].hoverSprite = "i_l_r";
					ArrayForm[i].pressedSprite = "i_l_r";
					ArrayFormBack[i].spriteName = "i_l";
				}
				else
				{
					ArrayForm[i].normalSprite = "i_d";
					ArrayForm[i].hoverSprite = "i_d_r";
					ArrayForm[i].pressedSprite = "i_d_r";
					ArrayFormBack[i].spriteName = "i_d";
				}
			}
		}
			
		// 데이터가 없으면 그만큼 디터치
		for (; i < ArrayForm.Length; ++i)
			ArrayForm[i].gameObject.SetActive(false);

    }
}
