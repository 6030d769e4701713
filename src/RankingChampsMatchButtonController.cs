/*
 * Drives a strip of seven round tabs that pages through ten champions league rounds and tells
 * LeagueChampsMatchController which round to show. Each tab label's GameObject name holds a
 * zero-based round index as "Round<n>", and its text holds the display title. ChangeButtonText
 * rewrites both for a window whose first slot is round index MiddleType - 4, with MiddleType
 * between 4 and 7. A tab click parses the index back, highlights the tab, stores the index in
 * ChoosedType and sends index + 1 to the match controller. OnLeft and OnRight slide the window by
 * one and shift the tab styles with it, so the chosen round stays highlighted while it is visible.
 */
using System;


public class RankingChampsMatchButtonController : UnityEngine.MonoBehaviour
{
    public void OnLeft()
    {
        // At the leftmost window this only clamps MiddleType and returns, with no relabeling or
        // restyling.
        if (this.MiddleType <= 4)
        {
            this.MiddleType = 4;
            return;
        }
        // Labels are rewritten before the styles shift, because MoveLeftButtonCollor reads slot
        // 0's new name to decide whether the round entering on the left is the chosen one.
        this.MiddleType--;
        this.ChangeButtonText(this.MiddleType);
        this.MoveLeftButtonCollor();
    }

    public void OnRight()
    {
        // At the rightmost window (7) nothing moves.
        if (this.MiddleType >= 7)
        {
            this.MiddleType = 7;
            return;
        }
        this.MiddleType++;
        this.ChangeButtonText(this.MiddleType);
        // Styles slide one slot to the left, and the slot entering on the right is then checked
        // against ChoosedType.
        this.MoveRightButtonCollor();
    }

    public void OnRoundButton1()
    {
        // The round index comes from the label's GameObject name, which ChangeButtonText sets. For
        // example, "Round3" parses to 3 and sends round type 4. A name that is not "Round"
        // followed by digits makes Convert.ToInt32 throw.
        string strs = this.ArrayRoundLabel[0].gameObject.name;
        strs = strs.Replace("Round", string.Empty);
        int nRoundIndex = Convert.ToInt32(strs);
        this.ChangeButtonCollor(0);
        // OnChangeData receives the one-based round type, which is one more than the name index.
        this.MatchController.OnChangeData((byte) (nRoundIndex + 1));
        this.ChoosedType = nRoundIndex;
    }

    public void OnRoundButton2()
    {
        // Same steps as OnRoundButton1, for the second slot. The later buttons follow the same
        // pattern for their own slots.
        string strs = this.ArrayRoundLabel[1].gameObject.name;
        strs = strs.Replace("Round", string.Empty);
        int nRoundIndex = Convert.ToInt32(strs);
        this.ChangeButtonCollor(1);
        this.MatchController.OnChangeData((byte) (nRoundIndex + 1));
        this.ChoosedType = nRoundIndex;
    }

    public void OnRoundButton3()
    {
        string strs = this.ArrayRoundLabel[2].gameObject.name;
        strs = strs.Replace("Round", string.Empty);
        int nRoundIndex = Convert.ToInt32(strs);
        this.ChangeButtonCollor(2);
        this.MatchController.OnChangeData((byte) (nRoundIndex + 1));
        this.ChoosedType = nRoundIndex;
    }

    public void OnRoundButton4()
    {
        string strs = this.ArrayRoundLabel[3].gameObject.name;
        strs = strs.Replace("Round", string.Empty);
        int nRoundIndex = Convert.ToInt32(strs);
        this.ChangeButtonCollor(3);
        this.MatchController.OnChangeData((byte) (nRoundIndex + 1));
        this.ChoosedType = nRoundIndex;
    }

    public void OnRoundButton5()
    {
        string strs = this.ArrayRoundLabel[4].gameObject.name;
        strs = strs.Replace("Round", string.Empty);
        int nRoundIndex = Convert.ToInt32(strs);
        this.ChangeButtonCollor(4);
        this.MatchController.OnChangeData((byte) (nRoundIndex + 1));
        this.ChoosedType = nRoundIndex;
    }

    public void OnRoundButton6()
    {
        string strs = this.ArrayRoundLabel[5].gameObject.name;
        strs = strs.Replace("Round", string.Empty);
        int nRoundIndex = Convert.ToInt32(strs);
        this.ChangeButtonCollor(5);
        this.MatchController.OnChangeData((byte) (nRoundIndex + 1));
        this.ChoosedType = nRoundIndex;
    }

    public void OnRoundButton7()
    {
        string strs = this.ArrayRoundLabel[6].gameObject.name;
        strs = strs.Replace("Round", string.Empty);
        int nRoundIndex = Convert.ToInt32(strs);
        this.ChangeButtonCollor(6);
        this.MatchController.OnChangeData((byte) (nRoundIndex + 1));
        this.ChoosedType = nRoundIndex;
    }

    /// <summary>
    /// Receives the one-based round type from every tab click and from SetDataFromRound.
    /// </summary>
    public LeagueChampsMatchController MatchController;

    /// <summary>
    /// Set back to 0 whenever a tab is clicked.
    /// </summary>
    public UIScrollBar scroll;

    public UILabel RoundLabel1;
    public UILabel RoundLabel2;
    public UILabel RoundLabel3;
    public UILabel RoundLabel4;
    public UILabel RoundLabel5;
    public UILabel RoundLabel6;
    public UILabel RoundLabel7;

    /// <summary>
    /// Built in Awake from RoundLabel1 to RoundLabel7, which replaces any inspector value. Index i
    /// is tab i+1.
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

    /// <summary>
    /// The button, backing sprite and label arrays are indexed by the same slot. Loops over
    /// ArrayRoundButton index the other two arrays, so all three must have the same length.
    /// </summary>
    public UIImageButton[] ArrayRoundButton;

    /// <summary>
    /// Window position: the first tab shows round index MiddleType - 4, so values 4 to 7 cover
    /// indices 0 to 9 in seven slots.
    /// </summary>
    public int MiddleType = 4;

    public int SelectedIndex = 3;

    /// <summary>
    /// Zero-based round index of the highlighted round, compared against label names when the
    /// window slides.
    /// </summary>
    private int ChoosedType = 1;

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Highlights slot nIndex by position, not by round. The chosen slot gets "tab3_c" in every
    /// state and black text with no effect. Every other slot gets the normal sprites and light grey
    /// text with a 3-unit shadow.
    /// </summary>
    private void ChangeButtonCollor(int nIndex)
    {
        this.scroll.scrollValue = 0f;
        for (int i = 0; i < this.ArrayRoundButton.Length; i++)
        {
            if (i == nIndex)
            {
                this.ArrayRoundButton[i].normalSprite = "tab3_c";
                this.ArrayRoundButton[i].hoverSprite = "tab3_c";
                this.ArrayRoundButton[i].pressedSprite = "tab3_c";
                this.ArrayRoundButtonBack[i].spriteName = "tab3_c";
                this.ArrayRoundLabel[i].color = new UnityEngine.Color(0f, 0f, 0f);
                this.ArrayRoundLabel[i].effectStyle = UILabel.Effect.None;
            }
            else
            {
                this.ArrayRoundButton[i].normalSprite = "tab3";
                this.ArrayRoundButton[i].hoverSprite = "tab3_r";
                this.ArrayRoundButton[i].pressedSprite = "tab3_c";
                this.ArrayRoundButtonBack[i].spriteName = "tab3";
                this.ArrayRoundLabel[i].color =
                    new UnityEngine.Color(0.8509804f, 0.85882354f, 0.87058824f);
                this.ArrayRoundLabel[i].effectStyle = UILabel.Effect.Shadow;
                this.ArrayRoundLabel[i].effectDistance = new UnityEngine.Vector2(3f, 3f);
            }
        }
    }

    /// <summary>
    /// Highlights the slot whose label name matches nRoundType and records that index in
    /// ChoosedType. If the round is outside the window, no slot is highlighted and ChoosedType
    /// keeps its old value.
    /// </summary>
    private void ChangeButtonCollorByType(int nRoundType)
    {
        for (int i = 0; i < this.ArrayRoundButton.Length; i++)
        {
            string strs = this.ArrayRoundLabel[i].gameObject.name;
            strs = strs.Replace("Round", string.Empty);
            int nRoundIndex = Convert.ToInt32(strs);
            if (nRoundType == nRoundIndex)
            {
                this.ArrayRoundButton[i].normalSprite = "tab3_c";
                this.ArrayRoundButton[i].hoverSprite = "tab3_c";
                this.ArrayRoundButton[i].pressedSprite = "tab3_c";
                this.ArrayRoundButtonBack[i].spriteName = "tab3_c";
                this.ArrayRoundLabel[i].color = new UnityEngine.Color(0f, 0f, 0f);
                this.ArrayRoundLabel[i].effectStyle = UILabel.Effect.None;
                this.ChoosedType = nRoundIndex;
            }
            else
            {
                this.ArrayRoundButton[i].normalSprite = "tab3";
                this.ArrayRoundButton[i].hoverSprite = "tab3_r";
                this.ArrayRoundButton[i].pressedSprite = "tab3_c";
                this.ArrayRoundButtonBack[i].spriteName = "tab3";
                this.ArrayRoundLabel[i].color =
                    new UnityEngine.Color(0.8509804f, 0.85882354f, 0.87058824f);
                this.ArrayRoundLabel[i].effectStyle = UILabel.Effect.Shadow;
                this.ArrayRoundLabel[i].effectDistance = new UnityEngine.Vector2(3f, 3f);
            }
        }
    }

    private void MoveLeftButtonCollor()
    {
        // Walks from the last slot down so each slot copies its left neighbour's style before that
        // neighbour is overwritten. Walking upward would spread slot 0's style across all seven
        // slots.
        for (int i = this.ArrayRoundButton.Length - 1; i >= 0; i--)
        {
            // Slot 0 has no left neighbour, so it gets the normal look and is rechecked after the
            // loop.
            if (i == 0)
            {
                this.ArrayRoundButton[i].normalSprite = "tab3";
                this.ArrayRoundButton[i].hoverSprite = "tab3_r";
                this.ArrayRoundButton[i].pressedSprite = "tab3_c";
                this.ArrayRoundButtonBack[i].spriteName = "tab3";
                this.ArrayRoundLabel[i].color =
                    new UnityEngine.Color(0.8509804f, 0.85882354f, 0.87058824f);
                this.ArrayRoundLabel[i].effectStyle = UILabel.Effect.Shadow;
                this.ArrayRoundLabel[i].effectDistance = new UnityEngine.Vector2(3f, 3f);
            }
            else
            {
                this.ArrayRoundButton[i].normalSprite = this.ArrayRoundButton[i - 1].normalSprite;
                this.ArrayRoundButton[i].hoverSprite = this.ArrayRoundButton[i - 1].hoverSprite;
                this.ArrayRoundButton[i].pressedSprite = this.ArrayRoundButton[i - 1].pressedSprite;
                this.ArrayRoundButtonBack[i].spriteName = this.ArrayRoundButtonBack[i - 1].spriteName;
                this.ArrayRoundLabel[i].color = this.ArrayRoundLabel[i - 1].color;
                this.ArrayRoundLabel[i].effectStyle = this.ArrayRoundLabel[i - 1].effectStyle;
                this.ArrayRoundLabel[i].effectDistance = this.ArrayRoundLabel[i - 1].effectDistance;
            }
        }

        // Slot 0 now holds the round that ChangeButtonText just brought in, and it is highlighted
        // if that round is the chosen one.
        string strs = this.ArrayRoundLabel[0].gameObject.name;
        strs = strs.Replace("Round", string.Empty);
        int nRoundIndex = Convert.ToInt32(strs);
        if (nRoundIndex == this.ChoosedType)
        {
            this.ArrayRoundButton[0].normalSprite = "tab3_c";
            this.ArrayRoundButton[0].hoverSprite = "tab3_c";
            this.ArrayRoundButton[0].pressedSprite = "tab3_c";
            this.ArrayRoundButtonBack[0].spriteName = "tab3_c";
            this.ArrayRoundLabel[0].color = new UnityEngine.Color(0f, 0f, 0f);
            this.ArrayRoundLabel[0].effectStyle = UILabel.Effect.None;
        }
    }

    private void MoveRightButtonCollor()
    {
        // Walks upward so each slot copies its right neighbour before that neighbour changes.
        for (int i = 0; i < this.ArrayRoundButton.Length; i++)
        {
            if (i == this.ArrayRoundButton.Length - 1)
            {
                // Index 6 is the last of the seven slots, and its label already carries the new
                // round's name.
                string strs = this.ArrayRoundLabel[6].gameObject.name;
                strs = strs.Replace("Round", string.Empty);
                int nRoundIndex = Convert.ToInt32(strs);
                if (nRoundIndex == this.ChoosedType)
                {
                    this.ArrayRoundButton[i].normalSprite = "tab3_c";
                    this.ArrayRoundButton[i].hoverSprite = "tab3_c";
                    this.ArrayRoundButton[i].pressedSprite = "tab3_c";
                    this.ArrayRoundButtonBack[i].spriteName = "tab3_c";
                    this.ArrayRoundLabel[i].color = new UnityEngine.Color(0f, 0f, 0f);
                    this.ArrayRoundLabel[i].effectStyle = UILabel.Effect.None;
                }
                else
                {
                    this.ArrayRoundButton[i].normalSprite = "tab3";
                    this.ArrayRoundButton[i].hoverSprite = "tab3_r";
                    this.ArrayRoundButton[i].pressedSprite = "tab3_c";
                    this.ArrayRoundButtonBack[i].spriteName = "tab3";
                    this.ArrayRoundLabel[i].color = new UnityEngine.Color(0.8509804f,
                        0.85882354f, 0.87058824f);
                    this.ArrayRoundLabel[i].effectStyle = UILabel.Effect.Shadow;
                    this.ArrayRoundLabel[i].effectDistance = new UnityEngine.Vector2(3f, 3f);
                }
            }
            else
            {
                this.ArrayRoundButton[i].normalSprite = this.ArrayRoundButton[i + 1].normalSprite;
                this.ArrayRoundButton[i].hoverSprite = this.ArrayRoundButton[i + 1].hoverSprite;
                this.ArrayRoundButton[i].pressedSprite = this.ArrayRoundButton[i + 1].pressedSprite;
                this.ArrayRoundButtonBack[i].spriteName = this.ArrayRoundButtonBack[i + 1].spriteName;
                this.ArrayRoundLabel[i].color = this.ArrayRoundLabel[i + 1].color;
                this.ArrayRoundLabel[i].effectStyle = this.ArrayRoundLabel[i + 1].effectStyle;
                this.ArrayRoundLabel[i].effectDistance = this.ArrayRoundLabel[i + 1].effectDistance;
            }
        }
    }

    /// <summary>
    /// Relabels all seven tabs for a window and sets MiddleType, clamped to 4..7. Titles run Round1
    /// to Round6, then Top16, Top8, Semi-Final and Final, while names run Round0 to Round9. A name
    /// is therefore always one less than its round's position in that title sequence.
    /// </summary>
    private void ChangeButtonText(int nStandardRound)
    {
        // Window start 0: the slots show Round1 to Round6 and Top16, named Round0 to Round6.
        if (nStandardRound <= 4)
        {
            for (int i = 0; i < this.ArrayRoundLabel.Length; i++)
            {
                if (i == this.ArrayRoundLabel.Length - 1)
                {
                    this.ArrayRoundLabel[i].text = "Top16";
                }
                else
                {
                    this.ArrayRoundLabel[i].text = "Round" + (i + 1);
                }

                // Setting the component's name renames its GameObject, which is what the click
                // handlers parse.
                this.ArrayRoundLabel[i].name = "Round" + i;
            }

            this.MiddleType = 4;
        }
        else if (nStandardRound >= 7)
        {
            // Window start 3 shows the last seven rounds, named Round3 to Round9.
            this.ArrayRoundLabel[0].text = "Round4";
            this.ArrayRoundLabel[0].name = "Round3";
            this.ArrayRoundLabel[1].text = "Round5";
            this.ArrayRoundLabel[1].name = "Round4";
            this.ArrayRoundLabel[2].text = "Round6";
            this.ArrayRoundLabel[2].name = "Round5";
            this.ArrayRoundLabel[3].text = "Top16";
            this.ArrayRoundLabel[3].name = "Round6";
            this.ArrayRoundLabel[4].text = "Top8";
            this.ArrayRoundLabel[4].name = "Round7";
            this.ArrayRoundLabel[5].text = "Semi-Final";
            this.ArrayRoundLabel[5].name = "Round8";
            this.ArrayRoundLabel[6].text = "Final";
            this.ArrayRoundLabel[6].name = "Round9";
            this.MiddleType = 7;
        }
        else
        {
            // Windows 5 and 6 start at title nStandardRound - 3. For 5, titles run Round2 to
            // Round6, Top16 and Top8, named Round1 to Round7. For 6, titles run Round3 to Round6,
            // Top16, Top8 and Semi-Final, named Round2 to Round8.
            int nTempRound = nStandardRound - 3;
            for (int i = 0; i < this.ArrayRoundLabel.Length; i++)
            {
                // Counts past 6 switch to stage titles, with names still one below the count: 7 is
                // Top16 (Round6) and 10 is Final (Round9).
                if (nTempRound <= 6)
                {
                    this.ArrayRoundLabel[i].text = "Round" + nTempRound;
                    this.ArrayRoundLabel[i].name = "Round" + (nTempRound - 1);
                }
                else if (nTempRound == 7)
                {
                    this.ArrayRoundLabel[i].text = "Top16";
                    this.ArrayRoundLabel[i].name = "Round6";
                }
                else if (nTempRound == 8)
                {
                    this.ArrayRoundLabel[i].text = "Top8";
                    this.ArrayRoundLabel[i].name = "Round7";
                }
                else if (nTempRound == 9)
                {
                    this.ArrayRoundLabel[i].text = "Semi-Final";
                    this.ArrayRoundLabel[i].name = "Round8";
                }
                else if (nTempRound == 10)
                {
                    this.ArrayRoundLabel[i].text = "Final";
                    this.ArrayRoundLabel[i].name = "Round9";
                }

                nTempRound++;
            }

            // Only 5 or 6 reach this branch, so MiddleType takes the value as it is.
            this.MiddleType = nStandardRound;
        }
    }

    /// <summary>
    /// Returns the strip to the user's last champions league round.
    /// </summary>
    public void ResetData()
    {
        this.SetDataFromLastMatchRound();
    }

    /// <summary>
    /// Maps a round number to a step before looking up the round type. The number is halved and an
    /// odd result is raised by one: 7 gives 3, raised to 4; 10 gives 5, raised to 6; 4 gives 2,
    /// which is kept.
    /// </summary>
    public void SetDataFromRound(int nRound)
    {
        int nStep = nRound / 2;
        if (nStep % 2 > 0)
        {
            nStep++;
        }

        // Applied after the raise to even, so any step above 12 is held at 12.
        if (nStep >= 13)
        {
            nStep = 12;
        }

        // The round type is one-based. It sets the window, it minus one matches a zero-based label
        // name for the highlight, and it goes to the match controller as it is.
        int roundTypeByRound = (int) LeagueChampsMatchController.GetRoundTypeByRound((ushort) nStep);
        this.ChangeButtonText(roundTypeByRound);
        this.ChangeButtonCollorByType(roundTypeByRound - 1);
        this.MatchController.OnChangeData((byte) roundTypeByRound);
    }

    public void SetDataFromLastMatchRound()
    {
        // Reads the last round for the champions league from the user's shared LeagueInfo.
        LeagueInfo leagueInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo;
        this.SetDataFromRound(
            leagueInfo.GetLastRound(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS, false));
    }

    private void Awake()
    {
        // The arrays are built before SetDataFromLastMatchRound, which needs all three of them and
        // MatchController.
        this.ArrayRoundLabel = new UILabel[]
            {this.RoundLabel1, this.RoundLabel2, this.RoundLabel3, this.RoundLabel4, this.RoundLabel5, this.RoundLabel6, this.RoundLabel7};
        this.ArrayRoundButton = new UIImageButton[]
            {this.RoundButton1, this.RoundButton2, this.RoundButton3, this.RoundButton4, this.RoundButton5, this.RoundButton6, this.RoundButton7};
        this.ArrayRoundButtonBack = new UISprite[]
            {this.RoundButtonBack1, this.RoundButtonBack2, this.RoundButtonBack3, this.RoundButtonBack4, this.RoundButtonBack5, this.RoundButtonBack6, this.RoundButtonBack7};
        this.SetDataFromLastMatchRound();
    }
}
