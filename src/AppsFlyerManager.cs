/*
 * Registers the AppsFlyer tracker when the singleton starts and sends named in-app events. Start
 * runs InitAppsFlyer once, which adds the callback component, renames the object, sets the key and
 * app ID, requests conversion data and reports the launch. After that, SendAppsFlyerInfo maps an
 * E_APPSFLYER_ID to its event name and forwards the caller's dictionary as the event values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppsFlyerManager : MonoSingleton<AppsFlyerManager>
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no case in SendAppsFlyerInfo and is
    /// rejected there.
    /// </summary>
    public enum E_APPSFLYER_ID
    {
        COMPLETE_REGISTRATION = 1,
        TUTORIAL_COMPLICTION, 
        PURCHASE_CASH,
        PUSH_TEST
    }
    void Start()
    {
        InitAppsFlyer();
    }

    // Update is called once per frame
    void Update()
    {
    
    }
    private void InitAppsFlyer()
    {
        // The object is renamed to match the target name passed to loadConversionData below, so
        // the conversion-data callback can find this object and the component added here.
        gameObject.AddComponent<AppsFlyerTrackerCallbacks>();
        gameObject.name = "AppsFlyerTrackerCallbacks";
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID ("com.cyvarel.totalfootballmanager");
        AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData");        
        AppsFlyer.trackAppLaunch();
    }

    //E_APPSFLYER_ID로 정의된 KeyString 은 이넘값으로, Value값은 _dict에 넣어 보낸다
    public void SendAppsFlyerInfo(E_APPSFLYER_ID eType, Dictionary<string, string> _dict)
    {
        string strInfo = null;
        // Each enum member has its own case. Any other value, for example (E_APPSFLYER_ID)0 or 5,
        // leaves strInfo null.
        switch (eType)
        {
            case E_APPSFLYER_ID.COMPLETE_REGISTRATION:
                strInfo = "complete_registration";
                break;
            case E_APPSFLYER_ID.TUTORIAL_COMPLICTION:
                strInfo = "tutorial_completion";
                break;
            case E_APPSFLYER_ID.PURCHASE_CASH:
                strInfo = "purchase";
                break;
            case E_APPSFLYER_ID.PUSH_TEST:
                strInfo = "add_to_wishlist";
                break;

        }
        // An unmapped type is logged and dropped, so no event with a null name is sent.
        if(strInfo == null)
        {
            Debug.LogError("SendAppsFlyerInfo] is invalid Type" + eType) ;
            return;
        }
        AppsFlyer.trackRichEvent(strInfo, _dict);
    }
}
