/*
 * Fills a panel showing one chosen player, plus the experience and levels they would have once an
 * extraction amount is added. SetPlayerInfo is the only public entry. A null player goes to Clear,
 * which shows the placeholder objects and zeroes the labels. A real player fills name, role,
 * nationality and photo, then runs a three-category loop for per-category figures and totals.
 * isShowAll gates the experience rows and totals, and both paths touch exactly three categories,
 * so expInfo needs at least three entries whenever it is on.
 */
using UnityEngine;


public class PlayerExpBottleSelectedTargetPlayer : MonoBehaviour {
    [SerializeField] private LargePlayerPhotoUi playerPhoto;

    [SerializeField] private GameObject                 goEmptyPosition;
    [SerializeField] private HorizontalLayout           roleNameLayout;
    [SerializeField] private GameObject                 role;
    [SerializeField] private UILabel                    labelPlayerName;

    [SerializeField] private GameObject                 goStaticNationality;
    [SerializeField] private HorizontalLayout           nationalityLayout;
    [SerializeField] private GameObject                 flag;
    [SerializeField] private UILabel                    labelNationality;

    
    [SerializeField] private UILabel                    labelPrevLv;
    [SerializeField] private UILabel                    labelNextLv;

    [SerializeField] private PlayerExpInfo[]            expInfo;

    [SerializeField] private HorizontalLayout           totalLayout;
    [SerializeField] private UILabel                    labelTotalPrevExp;
    [SerializeField] private UILabel                    labelTotalExtractionExp;
    [SerializeField] private UILabel                    labelTotalNextExp;

    [SerializeField] private bool                       isShowAll = true;

    /// <summary>
    /// One row of UI for a single experience category; the expInfo index matches the value cast to
    /// Constant.ESCORE_CATEGORY.
    /// </summary>
    [System.Serializable]
    public class PlayerExpInfo
    {
        public HorizontalLayout layout;
        public UILabel          labelExp;
        public UILabel          labelExtractionExp;

        public UILabel          labelLv;
        public UILabel          labelPercent;

        /// <summary>
        /// progressExpPrev holds the percent before extraction and progressExpNext the percent
        /// after it.
        /// </summary>
        public UISlider         progressExpPrev;
        public UISlider         progressExpNext;

        public UILabel          labelTotalExp;
    };
        

    
    private void Clear()
    {
        if (goEmptyPosition != null) goEmptyPosition.SetActive(true);
        if (goStaticNationality != null) goStaticNationality.SetActive(true);

        playerPhoto.gameObject.SetActive(false);
        roleNameLayout.gameObject.SetActive(false);
        nationalityLayout.gameObject.SetActive(false);
        
        labelPrevLv.text = "?";
        labelNextLv.text = "?";

        if ( isShowAll)
        {
            labelTotalPrevExp.text  = labelTotalNextExp.text = "0";
            labelTotalExtractionExp.text = "+0";
            totalLayout.Reposition();

            for ( int e = 0, max = 3; e < max; ++e )
            {
                    expInfo[e].labelExp.text = "0";
                    expInfo[e].labelExtractionExp.text = "+0";
                    expInfo[e].layout.Reposition();

                    expInfo[e].labelTotalExp.text = "0";

                    expInfo[e].labelLv.text = string.Format("Level {0}", 0);
                    expInfo[e].labelPercent.text = "0%";
                    expInfo[e].progressExpPrev.sliderValue = 0.0f;
                    expInfo[e].progressExpNext.sliderValue = 0.0f;
            }
        }
    }


    public void SetPlayerInfo(PlayerInfo _playerInfo, long[] extractionExp)
    {
        // DeselectTargetPlayer in the step UI passes null here to blank the panel.
        if ( _playerInfo == null)
        {            
            Clear();
            return;
        }

        if (goEmptyPosition != null) goEmptyPosition.SetActive(false);
        if (goStaticNationality != null) goStaticNationality.SetActive(false);


        roleNameLayout.gameObject.SetActive(true);

        this.role.SendMessage("Set", _playerInfo.GetPreferPosition(), SendMessageOptions.DontRequireReceiver);
        labelPlayerName.ShortenNameText(_playerInfo.caConstAttr.sFirstName, _playerInfo.caConstAttr.sLastName, "...");
        roleNameLayout.Reposition();

        FlagUi.SetFlagUi( flag, _playerInfo.GetNationality() );
        labelNationality.text = TFPermanentData.UniqueInstance.GetCountry(_playerInfo.GetNationality()).sCountryName;
        nationalityLayout.gameObject.SetActive(true);
        nationalityLayout.Reposition();

        PlayerExpTradePlayerUI.SetPlayerPhoto( playerPhoto, _playerInfo.GetPlayerId() );

        // Totals are kept as long because extraction amounts are long; the level total is the
        // plain sum of the three per-category levels after extraction.
        long nPrevExk   = 0L;
        long nExtExk    = 0L;
        int  nNextLvSum = 0;

        for ( int e = 0, max = 3; e < max; ++e)
        {
            nPrevExk += _playerInfo.Exp[e];
            nExtExk  += extractionExp[e];

            int expSum          = 0;
            int prewExpPercent  = 0;
            int nextExpPercent  = 0;
            int currLv          = 0;
            int nextLv          = 0;

            // Experience after extraction for this category, e.g. Exp 500 plus 200 extracted gives
            // 700, which is shown as the row total and passed with the current level to
            // GetPlayerLevelbyExp to find the resulting level.
            expSum      = _playerInfo.Exp[e] + (int) extractionExp[e];
            // The percent before extraction comes from the player instance; the percent after uses
            // the static overload with the new level and the summed experience.
            prewExpPercent = _playerInfo.GetExpPercent( (Constant.ESCORE_CATEGORY)e );
            currLv      = _playerInfo.Level[e];
            nextLv      = TFPermanentData.UniqueInstance.GetPlayerLevelbyExp( expSum, (Constant.ESCORE_CATEGORY)e, currLv);
            nextExpPercent   = (int)PlayerInfo.GetExpPercent((Constant.ESCORE_CATEGORY)e, nextLv, expSum);

            nNextLvSum      += nextLv;

             if ( isShowAll )
            {
                expInfo[e].labelExp.text = _playerInfo.Exp[e].ToString();
                expInfo[e].labelExtractionExp.text = string.Format("+{0}", extractionExp[e]);
                expInfo[e].layout.Reposition();

                expInfo[e].labelTotalExp.text = expSum.ToString();

                expInfo[e].labelLv.text = string.Format("Level {0}", nextLv);
                expInfo[e].labelPercent.text = string.Format("{0}%", nextExpPercent);

                // The before bar stays visible only when the extraction does not raise the level;
                // once the level changes, only the after bar, measured against the new level,
                // shows.
                expInfo[e].progressExpPrev.gameObject.SetActive(currLv == nextLv);
                // An integer percent becomes a 0–1 slider value, e.g. 45 gives 0.45.
                expInfo[e].progressExpPrev.sliderValue = prewExpPercent / 100.0f;
                expInfo[e].progressExpNext.sliderValue = nextExpPercent / 100.0f;
             }
        }

        if (isShowAll)
        {
            // Totals mirror the rows: categories of 500, 300, 200 with extractions 200, 0, 100
            // show 1000, +300 and 1300.
            labelTotalPrevExp.text = nPrevExk.ToString();
            labelTotalExtractionExp.text = string.Format("+{0}", nExtExk);
            labelTotalNextExp.text = (nPrevExk + nExtExk).ToString();
            totalLayout.Reposition();
        }

        // Both level labels sit outside the isShowAll block, so they update in either mode.
        labelPrevLv.text = _playerInfo.GetPlayerLevel().ToString();
        labelNextLv.text = nNextLvSum.ToString();
    }
}
