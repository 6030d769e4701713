/*
 * Debug-build login panel that reads a server address, DLC URI format, member ID and membership
 * type from its three sibling list components, writes them into Config.Debug and the
 * NetworkManager, then asks the Login component to start. It hooks Login's onMembership and
 * onPrerequiste callbacks so that each stage's result either advances a three-step waiting display
 * or restores the panel on error. While it waits, the panel is moved off the UI layer so its
 * inputs cannot be selected. In release builds the panel deactivates itself in Start before any of
 * this is wired.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugLoginUi : MonoBehaviour
{
	/// <summary>
	/// Tab cycles through these inputs in this order: DLC URI, IP, port, member ID.
	/// </summary>
	List< UIInput > tabStopList;
	/// <summary>
	/// Indexed by waiting step: 0 membership, 1 DLC, 2 server.
	/// </summary>
	List< GameObject > waitingStepList;
	
	[SerializeField]
	private DebugMembershipList memberShipList ;
	[SerializeField]
	private DebugServerList serverList ;
	[SerializeField]
	private DebugDlcList dlcList ;
	[SerializeField]
	private Login login ;
	private GameObject objGuestLoginButton;

	// Use this for initialization
    void Start()
    {
        // The guest button's visibility is set before the release check, so it is set in every
        // build; the lookup is skipped if no child has that exact name.
        Transform objGuestLoginButtonTransform = this.transform.FindChild("4_Image Button_guestlogin");
        if (objGuestLoginButtonTransform != null)
        {
            GameObject guestLoginButton = objGuestLoginButtonTransform.gameObject;
            guestLoginButton.SetActive(Util.IsEnableGuestLogin()); 
        }

		// 디버그용 UI이기 때문에 release에서는 띄우지 않는다.
		if( Debug.isDebugBuild == false )
		{
			gameObject.SetActive( false ) ;
			return ;
		}

		tabStopList = new List<UIInput>(){
			dlcList._input,
			serverList._inputIp,
			serverList._inputPort,
			memberShipList.inputId
		} ;

		waitingStepList = new List<GameObject>(){
			memberShipList.gameObject,
			dlcList.gameObject,
			serverList.gameObject
		} ;
		
		// A successful membership result moves the pulse to step 1, and a successful prerequisite
		// result moves it to step 2.
		login.onMembership = (error)=>{
			_OnStep(0, error);
		} ;
		
		login.onPrerequiste = (error)=>{
			_OnStep(1, error) ;
		} ;
	}

	/// <summary>
	/// With no input selected, the start index is the last entry, so Tab focuses the first input.
	/// Example: with four inputs and the port (index 2) selected, (2+1)%4 = 3 selects the member
	/// ID.
	/// </summary>
	private void OnKey(KeyCode key)
	{
		switch(key)
		{
		case KeyCode.Tab:
			if( tabStopList.Count > 0 )
			{
				int currentIndex = tabStopList.Count-1 ;
				// 커서 입력이 되어 있는 것 중에서
				for( int i = 0 ; i < tabStopList.Count ; ++i )
				{
					// 다음 탭으로
					if( tabStopList[i].selected )
					{
						currentIndex = i ;
						break;
					}
				}
				// 다음 Tab UI 찾기
				currentIndex = (currentIndex+1)%tabStopList.Count;
				// Tab key로 커서 입력하기
				UICamera.selectedObject = tabStopList[currentIndex].gameObject;
			}
			break;
		case KeyCode.Return:
			OnLoginButtonClicked() ;
			break;
		}
	}

	/// <summary>
	/// Address errors are checked before ID errors, and both stop the method before any state
	/// changes. The saved "lastLoginId" is what DebugMembershipList pre-fills next time. Step 0
	/// starts pulsing before the message is sent, so it is already showing when Login reports back.
	/// </summary>
	private void OnLoginButtonClicked()
	{
		string ip = serverList._inputIp.text ;
		string port = serverList._inputPort.text ;
		string memberId = memberShipList.inputId.text;
		Constant.E_ACCOUNT_TYPE memberShip = (Constant.E_ACCOUNT_TYPE)memberShipList.selectedMembership.key;
		bool isLink = memberShipList.doMebershipLink;
		
		if( !Util.IsValidIP(ip) || !Util.IsValidPort(port) )
		{
			Util.AddMessageBox( Protocol.ERRORCODE.RC_InvalidAddress );
			return ;
		}

		if( !Util.IsValidID(memberId) )
		{
			Util.AddMessageBox( Protocol.ERRORCODE.RC_InvalidName );
			return ;
		}
		
		if( dlcList != null )
		{
			Config.Debug.dlcUriFormat = dlcList._input.text ;
		}		
		
		if( serverList != null )
		{
			Config.Debug.serverIp = serverList._inputIp.text ;
			Config.Debug.serverPort = serverList._inputPort.text ;
		}
		
		
		// 로그인 정보 입력
		UtilObject.UniqueInstance.UseFacebook = isLink ;
		MonoSingleton<NetworkManager>.UniqueInstance.SetAuthenInfo( memberId, memberShip, null  ) ;
		PlayerPrefs.SetString("lastLoginId",memberId);
		
		_BeginWaitingStep( 0 ) ;
		login.gameObject.SendMessage( "OnLoginBtnClick" ) ;
	}

    /// <summary>
    /// Logs in as a guest with the device UUID, skipping ID validation and the saved ID. Facebook
    /// use is turned off whatever the link checkbox says.
    /// </summary>
    private void OnClickGuestLogin()
    {
        if( Util.IsEnableGuestLogin()==false )
            return;

        string ip = serverList._inputIp.text ;
		string port = serverList._inputPort.text ;
        if (!Util.IsValidIP(ip) || !Util.IsValidPort(port))
        {
            Util.AddMessageBox(Protocol.ERRORCODE.RC_InvalidAddress);
            return;
        }

        if( dlcList != null )
		{
			Config.Debug.dlcUriFormat = dlcList._input.text ;
		}		
		
		if( serverList != null )
		{
			Config.Debug.serverIp = serverList._inputIp.text ;
			Config.Debug.serverPort = serverList._inputPort.text ;
		}
        
        UtilObject.UniqueInstance.UseFacebook = false;
        MonoSingleton<NetworkManager>.UniqueInstance.SetAuthenInfo(MonoSingleton<FFMobileInterface>.UniqueInstance.sUUID, Constant.E_ACCOUNT_TYPE.E_GUESTLOGIN, null);

        _BeginWaitingStep(0);
        login.gameObject.SendMessage("OnLoginBtnClick");
    }

	/// <summary>
	/// 약간 대충만듬
	/// </summary>
	private void _OnStep( int step, string error )
	{
		// Both null and empty count as success, matching the string.Empty that Login passes on
		// success.
		if( error == null || error == string.Empty )
		{
			_BeginWaitingStep( step+1) ;
		}
		else
		{
			_EndWaiting() ;
		}
	}
	
	/// <summary>
	/// Panels before the current step stay shown but still, the current step's panel pulses, and
	/// later panels are hidden. Example: step 1 leaves membership still, DLC pulsing and server
	/// hidden.
	/// </summary>
	private void _BeginWaitingStep( int step )
	{
		// UI 가 선택되지 않도록 한다.
		int ignoreUi = LayerMask.NameToLayer( "Default" ) ;
		NGUITools.SetLayer( gameObject, ignoreUi );
		
		for( int i = 0 ; i < step ; ++i )
		{
			waitingStepList[i].SetActive( true ) ;
			_StopTween( waitingStepList[i] ) ;
		}
		
		waitingStepList[step].SetActive( true ) ;
		_PlayTween( waitingStepList[step] ) ;

		for( int i = step +1 ; i < waitingStepList.Count ; ++i )
		{
			waitingStepList[i].SetActive( false ) ;
		}
	}
	
	
	/// <summary>
	/// Puts the panel back on the UI layer so its inputs are selectable again, with every panel
	/// shown and none pulsing.
	/// </summary>
	private void _EndWaiting()
	{
		int normalUi = LayerMask.NameToLayer( "UI" ) ;
		NGUITools.SetLayer( gameObject, normalUi );
		
		for( int i = 0 ; i < waitingStepList.Count ; ++i )
		{
			waitingStepList[i].SetActive( true ) ;
			_StopTween( waitingStepList[i] ) ;
		}
	}
	
	private static void _PlayTween( GameObject go )
	{
        // One-second linear tween toward alpha 0.2 that ping-pongs back, so the panel keeps fading
        // in and out.
        TweenAlpha tween = TweenAlpha.Begin(go, 1.0f, 0.2f);
        tween.method = UITweener.Method.Linear;
        tween.style = UITweener.Style.PingPong;
	}
	
	private static void _StopTween( GameObject go )
	{
		// Objects without a UITweener are left unchanged.
		UITweener tween = go.GetComponent<UITweener>() ;
		if( tween != null )
		{
			tween.Play( true ) ;
			tween.Reset() ;
			tween.enabled = false ;
		}
	}
	
	/// <summary>
	/// Editor context-menu helper that fills the serialized references with the first object of
	/// each type found in the scene.
	/// </summary>
	[ContextMenu( "초기화" )]
	void _InitializeComponents()
	{
		serverList = GameObject.FindObjectOfType( typeof(DebugServerList) ) as DebugServerList;
		dlcList    = GameObject.FindObjectOfType( typeof(DebugDlcList) ) as DebugDlcList;
		memberShipList = GameObject.FindObjectOfType( typeof(DebugMembershipList) ) as DebugMembershipList ;
		login      = GameObject.FindObjectOfType( typeof(Login) ) as Login ;

	}
}
