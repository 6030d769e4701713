/*
 * Runs a seven-tab sliding window over normal-league rounds and tells RankingLeagueMatchController
 * which round to show. MiddleRound is the round on the centre tab (index 3) and stays between 3
 * and 26. Tab i therefore stands for round MiddleRound - 3 + i. Each label shows its round plus
 * one after a prefix from the string table. OnLeft and OnRight move the window by one, rewrite the
 * labels and shift the tab styles so the highlight follows the chosen round. ChoosedRound records
 * the last round sent, so a tab scrolling into view can be highlighted again. The arrays built in
 * Awake must exist before any of this runs.
 */
using UnityEngine;

public class RankingLeagueMatchButtonController : MonoBehaviour 
{	
	public RankingLeagueMatchController MatchController;
	
	public UILabel RoundLabel1;
	public UILabel RoundLabel2;
	public UILabel RoundLabel3;
	public UILabel RoundLabel4;
	public UILabel RoundLabel5;
	public UILabel RoundLabel6;
	public UILabel RoundLabel7;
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
	
	/// <summary>
	/// The centre tab's round, kept in 3..26 by ChangeButtonText, OnLeft and OnRight. With 7 tabs
	/// this covers rounds 0 to 29.
	/// </summary>
	public int MiddleRound = 3;
	public int SelectedIndex = 3;		
	/// <summary>
	/// The last round passed to OnChangeData. The shift methods compare it with a tab's label minus
	/// one.
	/// </summary>
	int ChoosedRound = 1;
		
	void Start () 
	{		
		
	}
	
	void Update () 
	{	
		
	}
	
	/// <summary>
	/// Selects tab nIndex with "tab3_c" in every state and a black, unshadowed label. All other
	/// tabs get the normal style. An index outside 0..6 selects nothing.
	/// </summary>
	void ChangeButtonCollor(int nIndex)
	{
		for(int i=0; i<ArrayRoundButton.Length; i++)
		{
			if(i == nIndex)
			{
				ArrayRoundButton[i].normalSprite = "tab3_c";
				ArrayRoundButton[i].hoverSprite = "tab3_c";
				ArrayRoundButton[i].pressedSprite = "tab3_c";
				
				ArrayRoundButtonBack[i].spriteName = "tab3_c";
				
				ArrayRoundLabel[i].color = new Color(0.0f/255.0f, 0.0f/255.0f, 0.0f/255.0f);
				ArrayRoundLabel[i].effectStyle = UILabel.Effect.None;
			}
			else
			{
				ArrayRoundButton[i].normalSprite = "tab3";
				ArrayRoundButton[i].hoverSprite = "tab3_r";
				ArrayRoundButton[i].pressedSprite = "tab3_c";
				
				ArrayRoundButtonBack[i].spriteName = "tab3";
				
				ArrayRoundLabel[i].color = new Color(217.0f/255.0f, 219.0f/255.0f, 222.0f/255.0f);
				ArrayRoundLabel[i].effectStyle = UILabel.Effect.Shadow;
				ArrayRoundLabel[i].effectDistance = new Vector2(3.0f, 3.0f);
			}
		}
	}
	
	/// <summary>
	/// Runs after the window has moved one round earlier, so every style moves one tab to the
	/// right. Tab i copies tab i-1, going from the last index down. Going downward means each
	/// source is read before it is overwritten. Tab 0 then starts in the normal style.
	/// </summary>
	void MoveLeftButtonCollor()
	{
		for(int i=ArrayRoundButton.Length-1; i>=0; i--)
		{
			if(i == 0)
			{
				ArrayRoundButton[i].normalSprite = "tab3";
				ArrayRoundButton[i].hoverSprite = "tab3_r";
				ArrayRoundButton[i].pressedSprite = "tab3_c";
				
				ArrayRoundButtonBack[i].spriteName = "tab3";
				
				ArrayRoundLabel[i].color = new Color(217.0f/255.0f, 219.0f/255.0f, 222.0f/255.0f);
				ArrayRoundLabel[i].effectStyle = UILabel.Effect.Shadow;
				ArrayRoundLabel[i].effectDistance = new Vector2(3.0f, 3.0f);
			}
			else
			{				
				ArrayRoundButton[i].normalSprite = ArrayRoundButton[i-1].normalSprite;
				ArrayRoundButton[i].hoverSprite = ArrayRoundButton[i-1].hoverSprite;
				ArrayRoundButton[i].pressedSprite = ArrayRoundButton[i-1].pressedSprite;
				
				ArrayRoundButtonBack[i].spriteName = ArrayRoundButtonBack[i-1].spriteName;
				
				ArrayRoundLabel[i].color = ArrayRoundLabel[i-1].color;
				ArrayRoundLabel[i].effectStyle = ArrayRoundLabel[i-1].effectStyle;
				ArrayRoundLabel[i].effectDistance = ArrayRoundLabel[i-1].effectDistance;
			}
		}
		
		// Reads the round back from tab 0's new label by removing the prefix text and parsing the
		// rest. Convert.ToInt32 throws if the remainder is not an integer. For example, label
		// prefix+5 gives 5, which matches ChoosedRound 4.
		string DM_LabelString = ArrayRoundLabel[0].text;
		DM_LabelString = DM_LabelString.Replace(Singleton<StringTable>.UniqueInstance.GetString(113000000), string.Empty);
		int nValue = System.Convert.ToInt32(DM_LabelString);
		if(nValue-1 == ChoosedRound)
		{
			ArrayRoundButton[0].normalSprite = "tab3_c";
			ArrayRoundButton[0].hoverSprite = "tab3_c";
			ArrayRoundButton[0].pressedSprite = "tab3_c";
			
			ArrayRoundButtonBack[0].spriteName = "tab3_c";
			
			ArrayRoundLabel[0].color = new Color(0.0f/255.0f, 0.0f/255.0f, 0.0f/255.0f);
			ArrayRoundLabel[0].effectStyle = UILabel.Effect.None;
		}
	}
	
	/// <summary>
	/// The mirror of MoveLeftButtonCollor for a window that moved one round later. Tab i copies tab
	/// i+1, going upward, so each source is read before it changes. The last tab is then styled
	/// from its own label.
	/// </summary>
	void MoveRightButtonCollor()
	{
		for(int i=0; i<ArrayRoundButton.Length; i++)
		{
			if(i == (ArrayRoundButton.Length-1))
			{
				// Index 6 is the last tab because the arrays always hold seven entries. Its label
				// minus one is compared with ChoosedRound.
				string DM_LabelString = ArrayRoundLabel[6].text;
				DM_LabelString = DM_LabelString.Replace(Singleton<StringTable>.UniqueInstance.GetString(113000000), string.Empty);
				int nValue = System.Convert.ToInt32(DM_LabelString);
				if(nValue-1 == ChoosedRound)
				{
					ArrayRoundButton[i].normalSprite = "tab3_c";
					ArrayRoundButton[i].hoverSprite = "tab3_c";
					ArrayRoundButton[i].pressedSprite = "tab3_c";
					
					ArrayRoundButtonBack[i].spriteName = "tab3_c";
					
					ArrayRoundLabel[i].color = new Color(0.0f/255.0f, 0.0f/255.0f, 0.0f/255.0f);
					ArrayRoundLabel[i].effectStyle = UILabel.Effect.None;
				}
				else
				{
					ArrayRoundButton[i].normalSprite = "tab3";
					ArrayRoundButton[i].hoverSprite = "tab3_r";
					ArrayRoundButton[i].pressedSprite = "tab3_c";
					
					ArrayRoundButtonBack[i].spriteName = "tab3";
					
					ArrayRoundLabel[i].color = new Color(217.0f/255.0f, 219.0f/255.0f, 222.0f/255.0f);
					ArrayRoundLabel[i].effectStyle = UILabel.Effect.Shadow;
					ArrayRoundLabel[i].effectDistance = new Vector2(3.0f, 3.0f);
				}
			}
			else
			{									
				ArrayRoundButton[i].normalSprite = ArrayRoundButton[i+1].normalSprite;
				ArrayRoundButton[i].hoverSprite = ArrayRoundButton[i+1].hoverSprite;
				ArrayRoundButton[i].pressedSprite = ArrayRoundButton[i+1].pressedSprite;
				
				ArrayRoundButtonBack[i].spriteName = ArrayRoundButtonBack[i+1].spriteName;
				
				ArrayRoundLabel[i].color = ArrayRoundLabel[i+1].color;
				ArrayRoundLabel[i].effectStyle = ArrayRoundLabel[i+1].effectStyle;
				ArrayRoundLabel[i].effectDistance = ArrayRoundLabel[i+1].effectDistance;
			}
		}
		
	}
	
	/// <summary>
	/// Labels the tabs around nStandardRound and sets MiddleRound from it. At 3 or below, the
	/// labels read 1..7 and MiddleRound is 3. At 26 or above, they read 24..30 and MiddleRound is
	/// 26. Otherwise tab 0 shows nStandardRound - 2. For example, 10 gives labels 8..14 and
	/// MiddleRound 10.
	/// </summary>
	void ChangeButtonText(int nStandardRound)
	{
		if(nStandardRound <= 3)
		{
			for(int i=0; i<ArrayRoundLabel.Length; i++)
			{
				ArrayRoundLabel[i].text = Singleton<StringTable>.UniqueInstance.GetString(113000000) + (i+1);
			}
			
			this.MiddleRound = 3;
		}
		else if(nStandardRound >= 26)
		{
			for(int i=0; i<ArrayRoundLabel.Length; i++)
			{
				ArrayRoundLabel[i].text = Singleton<StringTable>.UniqueInstance.GetString(113000000) + (i+24);
			}
			
			this.MiddleRound = 26;
		}
		else
		{
			int nValue = nStandardRound - 2;
			for(int i=0; i<ArrayRoundLabel.Length; i++)
			{
				ArrayRoundLabel[i].text = Singleton<StringTable>.UniqueInstance.GetString(113000000) + nValue;
				nValue++;
			}
			
			this.MiddleRound = nStandardRound;
		}
	}
	
	public void ResetData()
	{
		this.SetDataFromLastMatchRound();
	}
	
	/// <summary>
	/// Picks the tab index that stands for nRound in the window ChangeButtonText just set. At 3 or
	/// below, the index is nRound. At 26 or above, it is nRound - 23, so 27 gives tab 4 with label
	/// 28. Otherwise it is the centre tab. Rounds below 0 or above 29 leave every tab unselected.
	/// </summary>
	public void SetDataFromRound(int nRound)
	{
		this.ChangeButtonText(nRound);
		if(nRound <= 3)
		{
			this.ChangeButtonCollor(nRound);
		}
		else if(nRound >= 26)
		{
			this.ChangeButtonCollor(6 - (29-nRound));
		}
		else
		{
			this.ChangeButtonCollor(3);
		}
		
		this.MatchController.OnChangeData((byte)nRound);
		
		this.ChoosedRound = nRound;
	}
	
	public void SetDataFromLastMatchRound()
	{
		LeagueInfo m_LeagueInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo;
		// Sorts the shared normal-league list in place before GetLastRound reads it.
		m_LeagueInfo.m_lLeagueNormal.Sort();
		
		int nLastRound = m_LeagueInfo.GetLastRound(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, false);
		SetDataFromRound(nLastRound);
		
		// Clamps MiddleRound again after SetDataFromRound, using the same limits as
		// ChangeButtonText.
		if(nLastRound >= 26)
			this.MiddleRound = 26;
		else if(this.MiddleRound <= 3)
			this.MiddleRound = 3;
		else
			this.MiddleRound = nLastRound;
	}
	
    void Awake()
	{		
		this.ArrayRoundLabel = new UILabel[]{this.RoundLabel1, this.RoundLabel2, this.RoundLabel3, this.RoundLabel4, this.RoundLabel5,
												this.RoundLabel6, this.RoundLabel7};
		this.ArrayRoundButton = new UIImageButton[]{this.RoundButton1, this.RoundButton2, this.RoundButton3, this.RoundButton4, this.RoundButton5, 
													this.RoundButton6, this.RoundButton7};
		this.ArrayRoundButtonBack = new UISprite[]{this.RoundButtonBack1, this.RoundButtonBack2, this.RoundButtonBack3, this.RoundButtonBack4, 
													this.RoundButtonBack5, this.RoundButtonBack6, this.RoundButtonBack7};
		
		// Array construction must come first, because SetDataFromLastMatchRound styles tabs
		// through them.
		this.SetDataFromLastMatchRound();
	}
	
	/// <summary>
	/// At the lower limit nothing moves. Otherwise the labels are rewritten before the styles
	/// shift, because MoveLeftButtonCollor parses tab 0's new label.
	/// </summary>
	public void OnLeft()
	{
		if(this.MiddleRound <= 3)
		{
			this.MiddleRound = 3;
		}
		else
		{
			this.MiddleRound -= 1;
			this.ChangeButtonText(this.MiddleRound);
			
			this.MoveLeftButtonCollor();
		}
	}
	
	/// <summary>
	/// At the upper limit nothing moves. Otherwise the labels are rewritten first so
	/// MoveRightButtonCollor reads tab 6's new label.
	/// </summary>
	public void OnRight()
	{
		if(this.MiddleRound >= 26)
		{
			this.MiddleRound = 26;
		}
		else
		{
			this.MiddleRound += 1;
			this.ChangeButtonText(this.MiddleRound);
			
			this.MoveRightButtonCollor();
		}
	}
	
	public void OnRoundButton1()
	{
		// Tab 0 is round MiddleRound - 3. The handlers that follow add one per tab, up to
		// MiddleRound + 3 for tab 6. The value is cast to a byte before being sent and stored in
		// ChoosedRound.
		byte ButtonRound = (byte)(this.MiddleRound - 3);
		
		this.ChangeButtonCollor(0);
		this.MatchController.OnChangeData(ButtonRound);
		this.ChoosedRound = ButtonRound;
	}
	
	public void OnRoundButton2()
	{
		byte ButtonRound = (byte)(this.MiddleRound - 2);
		
		this.ChangeButtonCollor(1);
		this.MatchController.OnChangeData(ButtonRound);	
		this.ChoosedRound = ButtonRound;
	}
	
	public void OnRoundButton3()
	{
		byte ButtonRound = (byte)(this.MiddleRound - 1);
		
		this.ChangeButtonCollor(2);
		this.MatchController.OnChangeData(ButtonRound);
		this.ChoosedRound = ButtonRound;
	}
	
	public void OnRoundButton4()
	{
		byte ButtonRound = (byte)(this.MiddleRound);
		
		this.ChangeButtonCollor(3);
		this.MatchController.OnChangeData(ButtonRound);
		this.ChoosedRound = ButtonRound;
	}
	
	public void OnRoundButton5()
	{
		byte ButtonRound = (byte)(this.MiddleRound + 1);
		
		this.ChangeButtonCollor(4);
		this.MatchController.OnChangeData(ButtonRound);
		this.ChoosedRound = ButtonRound;
	}
	
	public void OnRoundButton6()
	{
		byte ButtonRound = (byte)(this.MiddleRound + 2);
		
		this.ChangeButtonCollor(5);
		this.MatchController.OnChangeData(ButtonRound);
		this.ChoosedRound = ButtonRound;
	}
	
	public void OnRoundButton7()
	{
		byte ButtonRound = (byte)(this.MiddleRound + 3);
		
		this.ChangeButtonCollor(6);
		this.MatchController.OnChangeData(ButtonRound);
		this.ChoosedRound = ButtonRound;
	}
}
