/*
 * Reports onboarding steps to a tracking endpoint as form posts, gated on a first handshake call.
 * The StartFacebookLogin step sends the first request with no user data and sets the state to
 * Wait. OnVerify then reads each reply: a return code of 1 marks Success, and the first non-empty
 * message becomes the session number. ProcessEventQueue drains queued steps and runs again after
 * each successful reply, so steps sent while waiting are held and later go out with the CSN,
 * Facebook id and session number.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;



public class EventTrackingManager : MonoSingleton<EventTrackingManager>
{
    /// <summary>
    /// State of the first call: None until the login step is queued, Wait while its reply is
    /// outstanding, then Success if a reply carries return code 1, or Fail otherwise.
    /// </summary>
    private enum FirstCallResponseType
    {
        None = 0,
        Wait,
        Fail,
        Success
    }

    /// <summary>
    /// The numeric value is posted as stepid, so TeamNameCompleted goes out as 6, and reordering
    /// members changes the ids the server receives.
    /// </summary>
    public enum eEventType
    {
        None = 0,
        StartFacebookLogin,						// 페이스북 로그인 시작
        StartDLC,								// DLC 시작
        ConnectLoginServerGGAuthen,				// 로그인서버 GG Authen 에 연결
        LoginServerResponse,					// 로그인서버 응답 끝
        MoveToCreateTeam,						// 팀 생성하러 가기 눌렀을때
        TeamNameCompleted,						// 팀 이름 이 완료되었을 때 처리
        BuildSqurdCompleted,                    //스쿼드 짜기 완료
        EmblemCompleted,						// 엠블럼 이 완료되었을 때 처리
        JerseyCompleted,						// 유니폼 이 완료되었을 때 처리
        NewCharFinishGrouping,					// 팀 생성이 완료되었을 때
        GameServerPlay,							// 게임 서버 플레이 눌렀을때
        Num
    }

    FirstCallResponseType type1stCallResponse = FirstCallResponseType.None;

    string sessionNo = string.Empty;

    Queue<eEventType> eventQueue = new Queue<eEventType>();

    public EventTrackingManager()
    {
        this.sessionNo = string.Empty;
        this.type1stCallResponse = FirstCallResponseType.None;
        this.eventQueue.Clear();
    }

    /**
	 * @brief 이벤트 추적을 보낸다.
	 */
	public void SendTracking(eEventType eType)
    {
        // Only the login step may open tracking; other steps are accepted while the first call is
        // pending or has succeeded, and are dropped with an error under None or Fail.
        if (eType == eEventType.StartFacebookLogin ||
            this.type1stCallResponse == FirstCallResponseType.Wait ||
            this.type1stCallResponse == FirstCallResponseType.Success)
        {
            this.eventQueue.Enqueue(eType);
            this.ProcessEventQueue();
        }
        else
        {
            Debug.LogError("EventTrackingManager.SendTracking, Cannot Send EventType = " + eType);
            return;
        }
    }

    // int, stepid, 스텝아이디   
    // int, csn, 유저 CSN   
    // varchar(255), facebookid, 페이스북ID   
    // varchar(10), channel, 접속채널   
    // varchar(255), sessionno 섹션넘버(처음로그인때 생성한것)		
    private void ProcessEventQueue()
    {
        // While the first call is pending the queue is left untouched, so steps pile up until
        // OnVerify calls back here.
        if (this.type1stCallResponse == FirstCallResponseType.Wait)
        {
            return;
        }

        while (true)
        {
            if (this.eventQueue.Count == 0)
            {
                return;
            }

            eEventType type = this.eventQueue.Dequeue();

            // The handshake opens only from None. Wait is set before sending, and in the same pass
            // any further items dequeued under Wait or Fail match neither branch and are
            // discarded.
            if (type == eEventType.StartFacebookLogin && this.type1stCallResponse == FirstCallResponseType.None)
            {
                this.type1stCallResponse = FirstCallResponseType.Wait;
                this.SendTracking(type, 0, string.Empty, string.Empty);
            }
            else if (this.type1stCallResponse == FirstCallResponseType.Success)
            {
                this.SendTracking(type, Singleton<UserManager>.UniqueInstance.UserInfo.CSN, FB.UserId, this.sessionNo);
            }
        }
    }

    private void SendTracking(eEventType eType, int nCSN, string facebookId, string sessionNo)
    {
        // With no URL nothing is posted and OnVerify never runs, so a first call already set to
        // Wait stays in Wait.
        if (string.IsNullOrEmpty(Config.eventTrackingUrl))
        {
            Debug.LogError("EventTrackingManager.SendTracking, Config.eventTrackingUrl is null");
            return;
        }

        WWWForm form = new WWWForm();
        form.AddField("method", "sp_tracking_insert_tracking");
        form.AddField("stepid", (int)eType);
        form.AddField("csn", nCSN);
        form.AddField("facebookid", facebookId);
        form.AddField("channel", this.GetPlatform());
        form.AddField("sessionno", sessionNo);

        NetAPI.Call(Config.eventTrackingUrl, form, this.gameObject, OnVerify);

        Debug.Log(string.Format("EventTrackingManager.SendTracking, stepid = {0}, csn = {1}, facebookid = {2}, channel = {3}, sessionno = {4}",
            eType, nCSN, facebookId, this.GetPlatform(), sessionNo));
    }

    /// <summary>
    /// Every runtime other than Android and iPhone, the editor included, reports WEB.
    /// </summary>
    private string GetPlatform()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return "ANDROID";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return "IOS";
        }
        else
        {
            return "WEB";
        }
    }

    public void OnVerify(WWW www)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("EventTrackingManager.OnVerify, www error = " + www.error);
        }
        else
        {
            IDictionary dictonary = MiniJSON.Json.Deserialize(www.text) as IDictionary;

            if (dictonary == null)
            {
                Debug.LogError("EventTrackingManager.OnVerify, no value");
            }
            else
            {
                if (dictonary["returncode"] != null)
                {
                    // Only a positive code counts as success; 1 also completes the handshake,
                    // while other positive codes leave the state as it is.
                    int returnCode = System.Convert.ToInt32(dictonary["returncode"]);

                    if (returnCode > 0)
                    {
                        string returnmsg = dictonary["returnmessage"] as string;

                        // A positive code with an empty message changes nothing and does not drain
                        // the queue.
                        if (!string.IsNullOrEmpty(returnmsg))
                        {
                            if (returnCode == 1)
                            {
                                this.type1stCallResponse = FirstCallResponseType.Success;
                            }

                            if (string.IsNullOrEmpty(this.sessionNo))
                            {
                                this.sessionNo = returnmsg;
                            }

                            Debug.Log(string.Format("EventTrackingManager.OnVerify, Success EventType = {0}, SessionNo = {1}",
                                returnCode, this.sessionNo));
                            this.ProcessEventQueue();
                        }
                    }
                    else
                    {
                        string returnmsg = dictonary["returnmessage"] as string;
                        Debug.LogError(String.Format("EventTrackingManager.OnVerify, Error, returncode = {0}, msg = {1}", returnCode, returnmsg));
                    }
                }
                else
                {
                    Debug.LogError("EventTrackingManager.OnVerify, No returncode");
                }
            }
        }

        // This check runs after every reply, so a first call that did not end in Success becomes
        // Fail and later non-login steps are rejected. That covers a network error, bad JSON, or
        // any code other than 1.
        if (this.type1stCallResponse == FirstCallResponseType.Wait)
        {
            this.type1stCallResponse = FirstCallResponseType.Fail;
        }
    }
}
