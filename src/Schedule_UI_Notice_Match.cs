/*
 * Shows the next PvP match notice with both teams and a league icon, and plays a light effect when
 * the banner controller sends ActionEffect. SetData fills the banner only when the next match is
 * playing, passing each user that is present to its user info panel. The closed state is held in a
 * static flag shared by all instances, so after closing, later instances start hidden.
 */
using UnityEngine;
using System.Collections;

public class Schedule_UI_Notice_Match : MonoBehaviour {

    #region Declare

    static bool SHOW_NOTICE = true;

    [SerializeField]
    Schedule_UI_Notice_Match_UserInfo homeUserInfo;
    [SerializeField]
    Schedule_UI_Notice_Match_UserInfo awayUserInfo;

    public UISprite spriteLeagueType;

    public GameObject spriteLight1;
    public GameObject textureLight;

    public GameObject objectMatchNotice;

    #endregion

    #region Mono

    void Start()
    {
        // Both lights start off; actionEffect switches them on.
        spriteLight1.SetActive(false);
        textureLight.SetActive(false);

        objectMatchNotice.SetActive(SHOW_NOTICE);
    }

    #endregion
    #region Methods

    public void SetData()
    {
        SingleLeague msl = Singleton<UserManager>.UniqueInstance.PvpInfo.GetNextMatch();

        // No next match, or one that isn't playing, leaves the banner contents unchanged.
        if (null != msl && msl.IsPlaying())
        {
            spriteLeagueType.spriteName = CheckLeagueType(msl.nLeagueType);

            if (null != msl.homeUser)
                homeUserInfo.SetData(msl.homeUser);

            if (null != msl.awayUser)
                awayUserInfo.SetData(msl.awayUser);
        }
    }

    string CheckLeagueType(Constant.LEAGUE_TYPE lType)
    {
        // An unmatched league type returns null.
        string strLeagueType = null;
        if (lType == Constant.LEAGUE_TYPE.LEAGUETYPE_WEEK)
        {
            strLeagueType = "i_league";
        }
        else if (lType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
        {
            strLeagueType = "i_super";
        }
        else if (lType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
        {
            strLeagueType = "i_cup";
        }
        else if (lType == Constant.LEAGUE_TYPE.LEAGUETYPE_FRIEND)
        {
            strLeagueType = "i_friend";
        }
        return strLeagueType;
    }

    #endregion

    #region Action Effect

    void ActionEffect(bool _fSlide)
    {
        // Unity can't start a coroutine on an inactive object, so inactive banners skip the
        // effect.
        if (this.gameObject.activeSelf)
        {
            StartCoroutine(actionEffect(_fSlide));
        }
    }

    IEnumerator actionEffect(bool _fSlide)
    {
        // The slide entrance plays the join sound, switches the background music and flashes
        // spriteLight1: alpha goes from 0 to 0.9 in 0.13 s, then back to 0 in 0.1 s.
        if (_fSlide)
        {
            MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.SFX_Joinmatch);
            MonoSingleton<SoundManager>.UniqueInstance.PlaySound(Sound.E_TYPE.BGM, Sound.E_AUDIOCLIP_TYPE.BGM_Main);

            yield return new WaitForSeconds(0.5f);
            spriteLight1.SetActive(true);
            TweenAlpha.Begin(spriteLight1, 0, 0);
            TweenAlpha.Begin(spriteLight1, 0.13f, 0.9f);
            yield return new WaitForSeconds(0.13f);
            TweenAlpha.Begin(spriteLight1, 0.1f, 0);

            yield return new WaitForSeconds(0.5f);
        }
        spriteLight1.gameObject.SetActive(false);
        textureLight.SetActive(true);

        // Sweeps textureLight from x -800 to 800 in 0.5 s, every 2 s. The loop ends only when the
        // coroutine is stopped, for example by deactivating the object.
        while (true)
        {
            TweenPosition.Begin(textureLight, 0, new Vector3(-800f, -6f, -1f));
            TweenPosition.Begin(textureLight, .5f, new Vector3(800f, -6f, -1f));

            yield return new WaitForSeconds(2f);
        }
    }
    #endregion

    #region Unity UI Event

    void OnClickCloseButton()
    {
        // The notice slides 200 units down over 0.5 s before being hidden.
        SHOW_NOTICE = false;
        StartCoroutine("hideMatchNotice");
    }

    IEnumerator hideMatchNotice()
    {
        TweenPosition.Begin(objectMatchNotice, 0.5f, new Vector3(0, -200, 0));
        yield return new WaitForSeconds(0.5f);
        objectMatchNotice.SetActive(false);
    }
    #endregion
}
