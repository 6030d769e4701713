/*
 * Fills one user's row in a match notice with team name, user name, emblem, flag and a Facebook
 * profile photo. SetData writes the labels and drives whichever emblem and flag component is
 * assigned. It then stores the Facebook id and starts the photo lookup. A photo comes from
 * FacebookController's photo pool if it is cached there, else it is downloaded from a URL in its
 * URL pool, else a Graph request fetches the URL and its callback starts that download.
 * strFacebookID is shared state that the callback and the download coroutine read to decide where
 * results are filed and whether they are still shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Schedule_UI_Notice_Match_UserInfo : MonoBehaviour {

    [SerializeField]
    private UILabel labelTeamName;
    [SerializeField]
    private UILabel labelFacebookName;
    [SerializeField]
    private UISprite spriteEmblem;
    [SerializeField]
    private UITexture textureEmblem;
    [SerializeField]
    private FlagUi spriteFlag;
    [SerializeField]
    private UITexture textureFlag;
    [SerializeField]
    private UITexture textureFace;
    /// <summary>
    /// Set while a Graph picture request is outstanding, so UpdateFace drops further requests; it
    /// is cleared in GetPictureCallback when a response carries no error.
    /// </summary>
    private bool bNowUrlDown = false;
    /// <summary>
    /// Id of the user last passed to SetData; "0" is one of the values UpdatePhoto skips.
    /// </summary>
    private string strFacebookID = "0";

    void Start ()
    {
        // Each emblem and each flag should be drawn by only one of its two components, so having
        // both assigned is logged as an error; SetData would still drive both.
        if ( spriteEmblem != null && textureEmblem != null )
            Util.Error("Schedule_UI_Notice_Match_UserInfo", "emblem error. all not null");
        
        if ( spriteFlag != null && textureFlag != null )
            Util.Error("Schedule_UI_Notice_Match_UserInfo", "flag error. all not null");
    }

    public void SetData ( SimpleUserInfo info )
    {
        labelTeamName.text = info.strTeamName;
        labelFacebookName.text = info.strUserName;

        // The sprite name wraps the jersey icon name that ShopManager returns for this emblem id
        // as emblem{name}_ss.
        if ( spriteEmblem != null )
            spriteEmblem.spriteName = string.Format("emblem{0}_ss", Singleton<ShopManager>.UniqueInstance.GetJerseyIconName(ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM, (int)info.nTeamEmblem));
        if ( textureEmblem != null ) {
            textureEmblem.gameObject.SetActive(false);
            SmallEmblemUi.Build(textureEmblem, (int)info.nTeamEmblem);
        }

        if ( spriteFlag != null )
            spriteFlag.id = (int)info.nCountry;
        if ( textureFlag != null ) {
            textureFlag.gameObject.SetActive(false);
            MoFlagUi.Build(textureFlag, (int)info.nCountry);
        }

        strFacebookID = info.strFacebookID;
        UpdatePhoto(strFacebookID);
    }

    void UpdatePhoto(string strID)
    {
        // The face is hidden first, so a previous user's photo is not shown while the new one is
        // looked up.
        textureFace.gameObject.SetActive(false);

        // Null, empty and "0" ids are skipped, and without a Facebook login nothing is fetched; in
        // both cases the face stays hidden.
        if ( strID == null || strID == "0" || strID == string.Empty ) return;

        if (FB.IsLoggedIn)
            UpdateFace(strID);
    }

    private void UpdateFace(string strFacebookID)
    {
        if (FB.IsLoggedIn && textureFace.gameObject.activeSelf == false)
        {
            Texture textFb = new Texture();
            textureFace.gameObject.SetActive(false);
            textureFace.mainTexture = textFb;

            // Lookup order is cached texture first, then cached URL (download only), then a Graph
            // request for the URL. The empty Texture assigned above is only a placeholder, and
            // TryGetValue overwrites textFb either way.
            if (MonoSingleton<FacebookController>.UniqueInstance.dictPhotoPool.TryGetValue(strFacebookID, out textFb) == false)
            {
                string strUrlToBeGet = string.Empty;
                if (MonoSingleton<FacebookController>.UniqueInstance.dictPhotoUrlPool.TryGetValue(strFacebookID, out strUrlToBeGet) == false)
                {
                    string strURL = MonoSingleton<FacebookController>.UniqueInstance.GetPictureURL(strFacebookID, 128, 128, null);
                    // The URL is built before this check, but while another request is in flight
                    // the method returns and no photo is requested for this id.
                    if (bNowUrlDown)               return;

                    bNowUrlDown = true;
                    FB.API(strURL, Facebook.HttpMethod.GET, GetPictureCallback, null);
                }
                else
                {
                    StartCoroutine("OnPhotoDownStart", strUrlToBeGet);
                }
            }
            else
            {
                textureFace.mainTexture = textFb;
                textureFace.gameObject.SetActive(true);
            }
        }
    }

    void GetPictureCallback( FBResult result )
    {
        // On error only a warning is logged and the face stays hidden.
        if (result.Error != null)
        {
            Debug.LogWarning("!!!!!!!!!!!!!!!!!!!!!!!!FACEBOOK ERROR!!!!!!!!!!!!!!!!!!!!! : " + result.Error.ToString());
            return;
        }

        bNowUrlDown = false;

        var Photo = MonoSingleton<FacebookController>.UniqueInstance.DeserializePhoto(result.Text);
        object objPhoto;

        string photoUrl = string.Empty;
        
        if (Photo.TryGetValue("url", out objPhoto))
        {
            photoUrl = (string)objPhoto;

            // The URL is filed under the id that is current when the response arrives; the
            // ContainsKey check keeps Add from throwing on a duplicate key.
            if (MonoSingleton<FacebookController>.UniqueInstance.dictPhotoUrlPool.ContainsKey(strFacebookID) == false)
                MonoSingleton<FacebookController>.UniqueInstance.dictPhotoUrlPool.Add(strFacebookID, photoUrl);

            StartCoroutine("OnPhotoDownStart", photoUrl);
        }
        else
        {
            // With no url field in the response, the face gets an empty texture and stays hidden.
            textureFace.mainTexture = new Texture();
            return;
        }
    }

    /// <summary>
    /// Downloads the image into a 128x128 texture, caches it under the id it was requested for and
    /// shows it if that id is still current.
    /// </summary>
    private IEnumerator OnPhotoDownStart(string url)
    {
        string strID = strFacebookID;
        WWW www = new WWW(url);
        yield return www;

        Texture2D textFb2 = new Texture2D(128, 128, TextureFormat.ARGB32, false);

        www.LoadImageIntoTexture(textFb2);


        // The id is read before the download starts, so the image is filed under the id it was
        // requested for, and shown only if that id is still the current one.
        if (MonoSingleton<FacebookController>.UniqueInstance.dictPhotoPool.ContainsKey(strID) == false)
            MonoSingleton<FacebookController>.UniqueInstance.dictPhotoPool.Add(strID, textFb2 as Texture);

        if (strID != strFacebookID) yield break;

        textureFace.gameObject.SetActive(true);
        textureFace.mainTexture = textFb2;
    }
}
