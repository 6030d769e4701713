/*
 * Runs the login scene: Start resets or creates the shared managers and, in release builds, tries
 * an auto-login saved under "autoLogin". A login is a chain: OnLoginBtnClick hides the buttons and
 * calls RunMembershipLogin, whose result reaches OnMembershipLogin, which on success starts
 * RunPrerequisites. PrerequisiteProcess then calls OnPrerequisteProcess repeatedly until it
 * reports an error or finishes, and finishing calls LoginGameServer. SetProgress only stores a
 * target percentage, and Update eases the slider toward it.
 */
using UnityEngine;
using System.Collections;
using System;

public class Login : MonoBehaviour
{
    [SerializeField]
    private GameObject loginUi;

    [SerializeField]
    private UISlider sliderPogress;
    [SerializeField]
    private UILabel labelProgress;
    [SerializeField]
    private UILabel labelProgressPercent;
    [SerializeField]
    private UILabel versionLabel;

    [SerializeField]
    private TweenAlpha progressTween;

    [SerializeField]
    private GameObject objSlider;
    [SerializeField]
    private GameObject objThumb;
    [SerializeField]
    private GameObject objLoginBtn;
    [SerializeField]
    private GameObject objGuestLoginBtn;

    /// <summary>
    /// Receives an empty string on success or the error text on failure.
    /// </summary>
    public Action<string> onPrerequiste;
    public Action<string> onMembership;
    private WebIntro webIntro;
    private float fCurProgress = 0f;

    /// <summary>
    /// Release builds show the login buttons at once; debug builds leave them to the debug panel.
    /// </summary>
    private void Awake()
    {
        if (!Debug.isDebugBuild)
        {
            ShowLoginBtn(true);
        }
    }

    void Start()
    {
        Debug.Log("========= Login Scene Start =================");
        Debug.Log("[LoginScene] Started , ThreadInfo = " + System.Threading.Thread.CurrentThread.ManagedThreadId + ":" + System.Threading.Thread.CurrentThread.ThreadState);
        Resources.UnloadUnusedAssets();

        MonoSingleton<WebNoticeManager>.UniqueInstance.Create();
        MonoSingleton<BottomNoticeManager>.UniqueInstance.Reset();
        MonoSingleton<BannerNoticeManager>.UniqueInstance.Reset();

        MonoSingleton<FFMobileInterface>.UniqueInstance.Create();

        NetInterface.StaticInit();

        MonoSingleton<FFTDPManager>.UniqueInstance.Create();

        MonoSingleton<TapjoyManager>.UniqueInstance.Create();

        MonoSingleton<AppsFlyerManager>.UniqueInstance.Create();

        Singleton<TFEventManager>.UniqueInstance.Reset();
        MonoSingleton<ServerTimer>.UniqueInstance.Reset();

		MonoSingleton<SoundManager>.UniqueInstance.Reset() ;
        MonoSingleton<ShopBannerManager>.UniqueInstance.Create();
        
        MonoSingleton<FacebookController>.UniqueInstance.Reset();
        MonoSingleton<DailyLoginManager>.UniqueInstance.Create();

        MonoSingleton<QuickMenuManager>.UniqueInstance.Create();

        MonoSingleton<CrashReporter>.UniqueInstance.PostURL = Config.crashReportCatcherUrl;

        sliderPogress.sliderValue = 0f;
        // Debug builds start with Facebook off, release builds with it on.
        UtilObject.UniqueInstance.UseFacebook = !Debug.isDebugBuild;

        webIntro.nextUi = NGUITools.FindInParents<UIAnchor>(loginUi).gameObject;
        webIntro.waitingMessage = "onInitialized";
        webIntro.Start();

        versionLabel.gameObject.SetActive(true);
        versionLabel.text = Config.strVersion;

        if (Debug.isDebugBuild == false)
        {
            _TryAutoLogin();
        }
    }

    void CheckNetworkConnectivity(System.Action callback)
    {
        // When offline, both message box callbacks quit the app, so the callback never runs.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Util.AddMessageBox("Network Not Reachable", MessageBox.TYPE.OK, Application.Quit, Application.Quit);
        }
        else
        {
            callback();
        }
    }

    bool _TryAutoLogin()
    {
        // Only the Facebook and guest account types start a login and return true; any other saved
        // value deletes the key and returns false. The guest case returns true even when
        // OnClickGuestLogin returns early because guest login is disabled.
        if (PlayerPrefs.HasKey("autoLogin"))
        { 
            Constant.E_ACCOUNT_TYPE account = (Constant.E_ACCOUNT_TYPE)PlayerPrefs.GetInt("autoLogin");
            switch (account)
            {
                case Constant.E_ACCOUNT_TYPE.E_FACEBOOK:
                    OnClickFacebookLoginBtn();
                    return true;
                case Constant.E_ACCOUNT_TYPE.E_GUESTLOGIN:
                    OnClickGuestLogin();
                    return true;
            }
            // 이도저도 아니면 자동로그인 바이트 값을 없앤다.
            PlayerPrefs.DeleteKey("autoLogin");
        }
        return false;
    }

    private void OnClickFacebookLoginBtn()
    {
        UtilObject.UniqueInstance.UseFacebook = true;
        // Facebook accounts are registered with an empty ID.
        MonoSingleton<NetworkManager>.UniqueInstance.SetAuthenInfo(string.Empty, Constant.E_ACCOUNT_TYPE.E_FACEBOOK, null);
        OnLoginBtnClick();
    }

    private void OnClickGuestLogin()
    {

        if (Util.IsEnableGuestLogin() == false)
        {
            return;
        }

        // Resets the Facebook controller and logs out of Facebook so the guest login does not run
        // alongside an active Facebook session.
        UtilObject.UniqueInstance.UseFacebook = false;
        MonoSingleton<FacebookController>.UniqueInstance.Reset();
        if (FB.IsLoggedIn)
        {
            FB.Logout();
        }

        MonoSingleton<NetworkManager>.UniqueInstance.SetAuthenInfo(MonoSingleton<FFMobileInterface>.UniqueInstance.sUUID, Constant.E_ACCOUNT_TYPE.E_GUESTLOGIN, null);
        OnLoginBtnClick();
    }

    IEnumerator getIOS_UUID()
    {
        // Polls every 0.2 seconds until the UUID is non-empty, then authenticates as a guest and
        // starts the login; it keeps polling for as long as the UUID stays empty.
        while (true)
        {
            if (MonoSingleton<FFMobileInterface>.UniqueInstance.sUUID != string.Empty)
            {
                MonoSingleton<NetworkManager>.UniqueInstance.SetAuthenInfo(MonoSingleton<FFMobileInterface>.UniqueInstance.sUUID, Constant.E_ACCOUNT_TYPE.E_GUESTLOGIN, null);
                break;
            }
            yield return new WaitForSeconds(0.2f);
        }
        OnLoginBtnClick();
    }


    public void OnLoginBtnClick()
    {
        FFMobileManager.UniqueInstance.EnableWakeupMode(true);
        // 초기화
        sliderPogress.sliderValue = 0;
        
		// Only the slider is reset above; RunMembershipLogin sets the target progress to 10 next.
		ShowLoginBtn( false );

        // 로그인 시작
        RunMembershipLogin();
    }

    /// <summary>
    /// The slider and thumb are shown exactly when the buttons are hidden. The guest button also
    /// needs guest login enabled, and unassigned objects are skipped.
    /// </summary>
    public void ShowLoginBtn( bool show )
    {
        if(objSlider != null)
        {
			objSlider.SetActive(!show);
        }
        
        if(objThumb != null)
        {
			objThumb.SetActive(!show);
        }

        if(objLoginBtn != null)
        {
            objLoginBtn.SetActive(show);
        }

        if(objGuestLoginBtn != null)
        {
            objGuestLoginBtn.SetActive(show && Util.IsEnableGuestLogin());
        }
    }
        
    /// <summary>
    /// sliderValue runs from 0 to 1 while fCurProgress is a percentage, so the target is divided by
    /// 100. The slider climbs 0.3 per second and is clamped to the target, so going from 0.2 to 0.9
    /// takes about 2.3 seconds. It never moves down when the target is lowered.
    /// </summary>
    void Update()
    {
        //프로그레스 바의 UV를 조절한다.
        if (sliderPogress.sliderValue < fCurProgress / 100)
        {
            sliderPogress.sliderValue += Time.deltaTime * 0.3f;
            sliderPogress.sliderValue = Mathf.Min(sliderPogress.sliderValue, fCurProgress / 100);
        }

        // "N0" rounds to a whole number, so 0.456 shows as 46.
        labelProgressPercent.text = (sliderPogress.sliderValue * 100).ToString("N0");
    }

    public void LoginGameServer()
    {
        // The DLC step may already have set the target to 100; since Update never lowers the
        // slider, the bar stays where it is.
        SetProgress(90);
        Debug.Log("[LoginScene] sIP = " + Config.loginServerIp);
        Debug.Log("[LoginScene] sPort = " + Config.serverPort);
        // ushort.Parse throws if the configured port is not a number from 0 to 65535.
        MonoSingleton<NetworkManager>.UniqueInstance.ConnectLogin(Config.loginServerIp, ushort.Parse(Config.serverPort));
    }

    //프로그레스 바의 위치값을 계산한다.
    public void SetProgress(int _nProgress)
    {
        fCurProgress = _nProgress;
    }

    // DLC 를 수행합니다.
    void RunPrerequisites()
    {
        MonoSingleton<EventTrackingManager>.UniqueInstance.SendTracking(EventTrackingManager.eEventType.StartDLC);
        SetProgress(20);
        // Rewinds and replays the progress tween on every run, including retries from the error
        // box.
        progressTween.Reset();
        progressTween.Play(true);
        PrerequisiteProcess.Run(OnPrerequisteProcess);
    }

    // DLC 가 진행됨에 따라 progress, text 를 갱신합니다.
    void OnPrerequisteProcess(PrerequisiteProcess _process)
    {
        // Maps the process progress onto 20 to 100 percent; for example, 0.5 gives 20 + 40 = 60.
        SetProgress((int)(20f + _process.progress * 80));

        if (string.IsNullOrEmpty(_process.error) == false)
        {
            // Maintenance and storage errors offer only quitting. Any other error also passes
            // RunPrerequisites as a second callback so the DLC step can be retried.
            string cacheErr = "@DLC Cache@";
            if(_process.error.StartsWith("@Maintenance@"))
            {
                string msg = string.Format("We are under maintenance. Sorry for the inconvenience.\nMaintenance during time : {0}", Config.maintenancePeriod);
                Util.AddMessageBox(msg, MessageBox.TYPE.OK, Application.Quit);
            }
            else if(_process.error.StartsWith(cacheErr))
            {
                string errMsg = _process.error;
                // Removes the "@DLC Cache@" prefix so only the detail after it is shown.
                errMsg = _process.error.Substring(cacheErr.Length);
                string msg = string.Format("Not enough space to run this game.\nPlease check your storage space.\n Error : {0}", errMsg);
                Util.AddMessageBox(msg, MessageBox.TYPE.OK, Application.Quit);
            }
            else
            {
                Util.AddMessageBox(_process.error, MessageBox.TYPE.OK, Application.Quit, RunPrerequisites);
            }

            // Listeners are told of every error, whichever branch built the message.
            if (onPrerequiste != null)
            {
                onPrerequiste(_process.error);
            }
        }
        else if (_process.isDone == true)
        {
            labelProgress.text = "Enter the World of Football Management";

            if (onPrerequiste != null)
            {
                onPrerequiste(string.Empty);
            }

            // In debug builds that have a DLC timestamp, the version label shows both the client
            // version and the timestamp.
            if (Util.IsDebugBuild && string.IsNullOrEmpty(Singleton<DlcManager>.UniqueInstance.timeStamp) == false)
            {
                versionLabel.text = string.Format("Client: {0} \n Dlc: {1}", Config.strVersion, Singleton<DlcManager>.UniqueInstance.timeStamp);
            }

            LoginGameServer();
        }
        else
        {
            labelProgress.text = _process.currentTask;
        }
    }

    void _StopProgressAndGoNext(string _error, Action _nextAction)
    {
        // A null or empty error runs the next action; any other error shows a message box and the
        // chain stops.
        if (string.IsNullOrEmpty(_error))
        {
            _nextAction();
        }
        else
        {
            Util.AddMessageBox(_error);
        }

    }

    void ViewResultText(string szMessage)
    {
        labelProgress.text = szMessage;
    }


    void RunMembershipLogin()
    {
        MonoSingleton<EventTrackingManager>.UniqueInstance.SendTracking(EventTrackingManager.eEventType.StartFacebookLogin);
        SetProgress(10);

        // Without Facebook, the membership step succeeds at once with an empty error.
        if (UtilObject.UniqueInstance.UseFacebook == true)
        {
            MonoSingleton<FacebookController>.UniqueInstance.OnCompleteCallback = OnMembershipLogin;
            MonoSingleton<FacebookController>.UniqueInstance.OnProcessCallback = ViewResultText;
            MonoSingleton<FacebookController>.UniqueInstance.StartFacebookLogin();
        }
        else
        {
            OnMembershipLogin(string.Empty);
        }
    }

    void TestRequestFacebookData()
    {
        MonoSingleton<FacebookController>.UniqueInstance.OnLoggedIn();
        labelProgress.text = "send facebook request";
    }

    void OnMembershipLogin(string error)
    {
        // Listeners are told before the DLC step starts. On an error nothing further runs here, so
        // the buttons stay hidden.
        if (onMembership != null )
        {
            onMembership(error);
        }

        if (string.IsNullOrEmpty(error))
        {
			RunPrerequisites();
        }
    }
}
