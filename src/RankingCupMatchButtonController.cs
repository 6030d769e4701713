/*
 * Shows seven cup-round tabs, highlights one, and tells LeagueCupMatchController which round type
 * to display. Awake collects the seven labels, buttons and backing sprites into three parallel
 * arrays. It then highlights the tab for the user's latest cup round. Each button handler picks a
 * fixed tab. Handlers and SetDataFromRound pass OnChangeData a value one greater than the
 * highlighted tab index, so tab 0 pairs with 1 and tab 6 with 7.
 */
using UnityEngine;

public class RankingCupMatchButtonController : MonoBehaviour 
{	
	public LeagueCupMatchController MatchController;
		
	public UIScrollBar scroll;
	
	public UILabel RoundLabel1;
	public UILabel RoundLabel2;
	public UILabel RoundLabel3;
	public UILabel RoundLabel4;
	public UILabel RoundLabel5;
	public UILabel RoundLabel6;
	public UILabel RoundLabel7;
	/// <summary>
	/// Built in Awake. Index i of this array and of the other two arrays refers to the same tab,
	/// because ChangeButtonCollor indexes all three by one position.
	/// </summary>
	public UILabel[] ArrayRoundLabel;
	
	public UISprite RoundButtonBack1;
	public UISprite RoundButtonBack2;
	public UISprite RoundButtonBack3;
	public UISprite RoundButtonBack4;
	public UISprite RoundButtonBack5;
	public UISprite RoundButtonBack6;
	public UISprite RoundButtonBack7;
	public UISprite[] ArrayRoundButtonBack;
	
	public UIImageButton RoundButton1;
	public UIImageButton RoundButton2;
	public UIImageButton RoundButton3;
	public UIImageButton RoundButton4;
	public UIImageButton RoundButton5;
	public UIImageButton RoundButton6;
	public UIImageButton RoundButton7;
	public UIImageButton[] ArrayRoundButton;
	
	void Start () 
	{		
		
	}
	
	void Update () 
	{	
		
	}
	
	/// <summary>
	/// Marks tab nIndex as selected, using "tab3_long_c" for every button state and a black label
	/// with no effect. Every other tab gets the normal, hover and pressed sprites and a grey
	/// shadowed label. An index outside 0..6 leaves every tab unselected.
	/// </summary>
	void ChangeButtonCollor(int nIndex)
	{
		// Scrolls back to the start on every tab change, including the initial selection from
		// Awake.
		scroll.scrollValue = 0.0f;
		
		for(int i=0; i<ArrayRoundButton.Length; i++)
		{
			if(i == nIndex)
			{
				ArrayRoundButton[i].normalSprite = "tab3_long_c";
				ArrayRoundButton[i].hoverSprite = "tab3_long_c";
				ArrayRoundButton[i].pressedSprite = "tab3_long_c";
				
				ArrayRoundButtonBack[i].spriteName = "tab3_long_c";
				
				ArrayRoundLabel[i].color = new Color(0.0f/255.0f, 0.0f/255.0f, 0.0f/255.0f);
				ArrayRoundLabel[i].effectStyle = UILabel.Effect.None;
			}
			else
			{
				ArrayRoundButton[i].normalSprite = "tab3_long";
				ArrayRoundButton[i].hoverSprite = "tab3_long_r";
				ArrayRoundButton[i].pressedSprite = "tab3_long_c";
				
				ArrayRoundButtonBack[i].spriteName = "tab3_long";
				
				ArrayRoundLabel[i].color = new Color(217.0f/255.0f, 219.0f/255.0f, 222.0f/255.0f);
				ArrayRoundLabel[i].effectStyle = UILabel.Effect.Shadow;
				ArrayRoundLabel[i].effectDistance = new Vector2(3.0f, 3.0f);
			}
		}
	}
	
	public void ResetData()
	{
		SetDataFromLastMatchRound();
	}
	
	/// <summary>
	/// Maps a cup round to a tab. The round is halved with integer division, an odd half is raised
	/// to the next even number, and the result is capped at 12 before GetRoundTypeByRound converts
	/// it. Examples: 7 → 3 → 4; 5 → 2; 30 → 15 → 16 → 12.
	/// </summary>
	public void SetDataFromRound(int nRound)
	{
		int DM_Round = nRound / 2;
		
		if(DM_Round % 2 > 0)
			DM_Round += 1;
		if(DM_Round >= 13)
			DM_Round = 12;
		
		// The round type is treated as 1-based. The tab is nSetIndex - 1, and the same value goes
		// to OnChangeData as a byte.
		int nSetIndex = (int)LeagueCupMatchController.GetRoundTypeByRound((ushort)DM_Round);
		this.ChangeButtonCollor(nSetIndex - 1);
		this.MatchController.OnChangeData((byte)nSetIndex);
	}
	
	public void SetDataFromLastMatchRound()
	{
		LeagueInfo m_LeagueInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo;
		// Sorts the shared cup list in place so GetLastRound reads it in sorted order.
		m_LeagueInfo.m_lLeagueCup.Sort();
		
		int nLastRound = m_LeagueInfo.GetLastRound(Constant.LEAGUE_TYPE.LEAGUETYPE_CUP, false);
		SetDataFromRound(nLastRound);
	}
	
    void Awake()
	{
		// The arrays must exist before SetDataFromLastMatchRound runs, because it reaches
		// ChangeButtonCollor.
		this.ArrayRoundLabel = new UILabel[]{this.RoundLabel1, this.RoundLabel2, this.RoundLabel3, this.RoundLabel4, this.RoundLabel5,
												this.RoundLabel6, this.RoundLabel7};
		this.ArrayRoundButton = new UIImageButton[]{this.RoundButton1, this.RoundButton2, this.RoundButton3, this.RoundButton4, this.RoundButton5, 
													this.RoundButton6, this.RoundButton7};
		this.ArrayRoundButtonBack = new UISprite[]{this.RoundButtonBack1, this.RoundButtonBack2, this.RoundButtonBack3, this.RoundButtonBack4, 
													this.RoundButtonBack5, this.RoundButtonBack6, this.RoundButtonBack7};
		
		this.SetDataFromLastMatchRound();
	}
	
	/// <summary>
	/// Tab 0 shows round type 1. The other handlers follow the same pattern up to tab 6 and type 7.
	/// </summary>
	public void OnRoundButton1()
	{
		this.ChangeButtonCollor(0);
		this.MatchController.OnChangeData(1);
	}
	
	public void OnRoundButton2()
	{
		this.ChangeButtonCollor(1);
		this.MatchController.OnChangeData(2);
	}
	
	public void OnRoundButton3()
	{
		this.ChangeButtonCollor(2);
		this.MatchController.OnChangeData(3);
	}
	
	public void OnRoundButton4()
	{
		this.ChangeButtonCollor(3);
		this.MatchController.OnChangeData(4);
	}
	
	public void OnRoundButton5()
	{		
		this.ChangeButtonCollor(4);
		this.MatchController.OnChangeData(5);
	}
	
	public void OnRoundButton6()
	{
		this.ChangeButtonCollor(5);
		this.MatchController.OnChangeData(6);
	}
	
	public void OnRoundButton7()
	{
		this.ChangeButtonCollor(6);
		this.MatchController.OnChangeData(7);
	}
}
