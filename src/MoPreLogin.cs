using System.Collections;
using UnityEngine;

/// <summary>
/// Logo intro scene: fades the logos, then on Android 6 or later asks for permissions before
/// loading Login.
/// </summary>
public class MoPreLogin : MonoBehaviour
{
    public GameObject[] LogoObj;

    private PermissionManager ffPermission;

    IEnumerator Start()
    {

        ffPermission = FindObjectOfType<PermissionManager>();

        Application.targetFrameRate = 60;

        // to blind
        int nMaxCount = LogoObj.Length - 1;

        for (int i = 0; i < nMaxCount; i++)
        {
            yield return new WaitForSeconds(1.5f);
            TweenAlpha.Begin(LogoObj[i], 0.5f, 0);
        }

        yield return new WaitForSeconds(1.0f);

        // 안드로이드 버전에 따른 파일 권한 체크
        string androidVersionStr = SystemInfo.operatingSystem;
        Debug.LogWarning("Android Version : " + androidVersionStr);

        // Takes the text before the first dot and its first numeric word, e.g. "Android OS 9.0" gives "9";
        // a string without a number counts as version 0.
        androidVersionStr = androidVersionStr.Split('.')[0];

        string[] stringSplits = androidVersionStr.Split(' ');

        int topVersionNum = 0;
        foreach (string word in stringSplits)
        {
            if (int.TryParse(word, out topVersionNum))
                break;
        }

        if (topVersionNum >= 6)
        {
            // Login is loaded only from the permissionGranted callback, so a denial leaves this
            // scene open.
            CheckPermmision();
        }
        else
        {
            Application.LoadLevel("Login");
        }
    }

    // 안드로이드 MarshMallow 이상 권한 체크 후 로그인 씬으로 이동
    public void permissionGranted()
    {
        Application.LoadLevel("Login");
    }

    public void CheckPermmision()
    {
        ffPermission.SetPermissionGranted(permissionGranted);
        ffPermission.ReqAndroidPermission("GetPermissionInfo", 0);
    }
}
