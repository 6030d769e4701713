/*
 * Shows a Facebook profile picture for the id set through id, polling from Update every frame
 * while the object is active. LoadPhoto checks the shared FacebookController caches in order: a
 * cached texture is shown at once, and a cached URL starts the OnPhotoDownStart download.
 * Otherwise a Graph API request is sent, and GetPictureCallback stores the returned URL and starts
 * the same download. The download only adds the texture to the cache; the next LoadPhoto pass
 * finds it there and displays it. bNowUrlDown keeps one request in flight, and strDownloadID
 * records which id that request was for.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoFriendPhotoUi : MonoBehaviour 
{
    public  UITexture texturePhoto;

    // 자기 자신
    private string facebookId = string.Empty;           // 페이스북 ID;
    private E_DOWNLOAD_STATE    eState = E_DOWNLOAD_STATE.Ready;    // 뭘 할지 결정하는 플래그.
    private string      photoUrl = string.Empty;


    private string		strDownloadID = string.Empty;
    private bool		bNowUrlDown = false;
    

    enum E_DOWNLOAD_STATE
    {
        Ready                   = 0,
        SearchUrl               = 1,
        DownloadFromUrl         = 2,
        WaitPhotoDownStart      = 3,        // 캐시에서 가져오지만 아직 ui가 켜지지 않음.
        Completed               = 4,
        Fail                    = 5,
    }
    
    public string id 
    {
        get { return facebookId;   }
        set 
        { 
            facebookId = value; 
            // Setting a new id returns to Ready, so the server-request branch in LoadPhoto can run
            // again, including after an earlier Fail.
            eState = E_DOWNLOAD_STATE.Ready;
        }
    }

    void OnEnable()
    {


        

    }

    void LoadPhoto()
    {
        // When not logged in, or the id is empty or "0", the picture is hidden and marked done
        // without any request.
        if (false == FB.IsLoggedIn || facebookId == "0" || string.IsNullOrEmpty(facebookId))
        {
            eState = E_DOWNLOAD_STATE.Completed;
            texturePhoto.gameObject.SetActive(false);
            return;
        }


        // texture cache
        Texture tex = new Texture();
		if (MonoSingleton<FacebookController>.UniqueInstance.dictPhotoPool.TryGetValue(facebookId, out tex))
		{
            texturePhoto.mainTexture = tex;
            texturePhoto.gameObject.SetActive(true);
			eState = E_DOWNLOAD_STATE.Completed;
        }
        // 없으면 url link  cache
        else if (MonoSingleton<FacebookController>.UniqueInstance.dictPhotoUrlPool.TryGetValue(facebookId, out photoUrl))
        {
            // An inactive object gets WaitPhotoDownStart instead of a coroutine, and the download
            // starts on a later pass once the object is active.
            if (NGUITools.GetActive(this.gameObject))
            {
                if (bNowUrlDown)
                    return;
                bNowUrlDown = true;
                strDownloadID = facebookId;
                texturePhoto.gameObject.SetActive(false);
                StartCoroutine("OnPhotoDownStart");
            }
            else
            {
                eState = E_DOWNLOAD_STATE.WaitPhotoDownStart;
            }

        }
        // 이런것도 없으면 페이스북 서버에 요청
		else if (eState == E_DOWNLOAD_STATE.Ready)
		{
            // This branch is only reached in Ready, so a request that is in SearchUrl or ended in
            // Fail is not repeated every frame.
            if (bNowUrlDown)
                return;
            bNowUrlDown = true;
            strDownloadID = facebookId;
            texturePhoto.gameObject.SetActive(false);
			string url = MonoSingleton<FacebookController>.UniqueInstance.GetPictureURL( facebookId, 128, 128, null );
        	FB.API( url, Facebook.HttpMethod.GET, GetPictureCallback );
			eState = E_DOWNLOAD_STATE.SearchUrl;
		}

    }
	
	
	void Update()
	{
        if (NGUITools.GetActive(this.gameObject))
        {
            LoadPhoto();
        }
	}

    private IEnumerator OnPhotoDownStart()
    {
        // start a download of the given URL
		WWW www = new WWW(photoUrl);

		// Wait until the download is done
		yield return www;	
		
		var textFb2 = www.textureNonReadable;

		// strDownloadID, not facebookId, keys the cache because id may have changed while the
		// download ran.
		if (!MonoSingleton<FacebookController>.UniqueInstance.dictPhotoPool.ContainsKey(strDownloadID)) 	// 동시에 두개가 요청된 것이면 두개가 캐시에 들어가려고 할 건데.. 이리 처리해야 됨
			MonoSingleton<FacebookController>.UniqueInstance.dictPhotoPool.Add(strDownloadID, textFb2);

		// 마무리
        if (strDownloadID == facebookId)
            eState = E_DOWNLOAD_STATE.Completed;
		www.Dispose();
		
		// Clearing the flag lets the next LoadPhoto pass pick up the cached texture or begin
		// another download.
		bNowUrlDown = false;
    }

	
	void GetPictureCallback(FBResult result)		//result contains the url 
	{	
		if (null != result.Error)
		{
            eState = E_DOWNLOAD_STATE.Fail;
			bNowUrlDown = false;
            return;
        }
        Dictionary<string, object> dic = MonoSingleton<FacebookController>.UniqueInstance.DeserializePhoto(result.Text);
        object value;
		// The parsed response must contain a url entry; without one the state becomes Fail.
		if (dic.TryGetValue("url", out value))
		{
	        photoUrl = (string)value;
			if (!MonoSingleton<FacebookController>.UniqueInstance.dictPhotoUrlPool.ContainsKey(strDownloadID)) 	// 동시에 두개가 요청된 것이면 두개가 캐시에 들어가려고 할 건데.. 이리 처리해야 됨
				MonoSingleton<FacebookController>.UniqueInstance.dictPhotoUrlPool.Add(strDownloadID, photoUrl);
			StartCoroutine("OnPhotoDownStart");
        }
		else
		{
            eState = E_DOWNLOAD_STATE.Fail;
		}
    }
}
