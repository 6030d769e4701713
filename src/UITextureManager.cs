/*
 * Loads category images (player, facility, emblem, jersey, flag and sponsor logo) through the
 * DlcManager download service and hands each result to a callback from the caller. The constructor
 * loads the built-in default textures from Resources once. Every getter builds a relative path,
 * requests it, and sends the completion to TextureDownload with the matching default.
 * TextureDownload passes on the downloaded texture on success or the default on error, then
 * disposes the request. Callers get the texture later through the callback, never as a return
 * value.
 */
using UnityEngine;

public class UITextureManager : Singleton<UITextureManager>
{
    private Texture defaultPlayerTexture;       // 선수 기본 이미지
    private Texture defaultFacilityTexture;     // 부대 시설 기본 이미지
    private Texture defaultEmblemTexture;       // 구단 엠블럼 기본 이미지
    private Texture defaultJerseyTexture;       // 유니폼 기본 이미지
    private Texture defaultFlagTexture;         // 국가 깃발 기본 이미지

    public UITextureManager()
    {
        // Resources.Load paths are relative to a Resources folder and have no file extension; the
        // as cast gives null when an asset is missing or is not a Texture, and that null would
        // then become the fallback handed to callers.
        defaultPlayerTexture = Resources.Load("photo/player1") as Texture;
        defaultFacilityTexture = Resources.Load("Facility/business cemter_1") as Texture;
        defaultEmblemTexture = Resources.Load("Emblem/emblem1") as Texture;
        defaultJerseyTexture = Resources.Load("Jersey/jersey1") as Texture;
        defaultFlagTexture = Resources.Load("flag/1") as Texture;

        // Logs only whether the flag default loaded.
        Debug.Log(defaultFlagTexture == null? "Null" : "Not null");
    }

    /// <summary>
    /// 선수 사진 얻어옴
    /// </summary>
    public void GetPlayerPhoto(int _nPlayerId, System.Action<Texture> _callBack)
    {
        Debug.Log(string.Format("[PlayerPhotoManager::GetPlayerPhoto] _nPlayerId[{0}]", _nPlayerId));

        // Unity's integer Random.Range excludes the upper bound, so this picks player1 to player4;
        // the player id appears only in the log line above.
        string strImage = string.Format("photo/player{0}.png", Random.Range(1, 5));
        Singleton<DlcManager>.UniqueInstance.Request(strImage, _dlcRequest =>
        {
            TextureDownload(_dlcRequest, defaultPlayerTexture, _callBack);
        });
    }

    /// <summary>
    /// 부대시설 사진 얻어옴
    /// </summary>
    public void GetFacilityPhoto(string sPhotoName, System.Action<Texture> _callBack)
    {
        Debug.Log(string.Format("[FacilityPhotoManager::GetFacilityPhoto] PhotoName[{0}]", sPhotoName));

        // sPhotoName is inserted as it is, so it must match the stored file name exactly.
        string strImage = string.Format("Facility/{0}.png", sPhotoName);
        Singleton<DlcManager>.UniqueInstance.Request(strImage, _dlcRequest =>
        {
            TextureDownload(_dlcRequest, defaultFacilityTexture, _callBack);
        });
    }

    /// <summary>
    /// 구단 엠블럼 큰 이미지
    /// </summary>
    public void GetLargeEmblem(int _nEmblemID, System.Action<Texture> _callBack)
    {
        F1Logger.Logger.Log(string.Format("[UITextureManager::GetLargeEmblem] _nEmblemID[{0}]", _nEmblemID));

        // Emblem sizes differ only by suffix: none for large, then _m, _s and _ss; for example, id
        // 7 at medium size requests Emblem/emblem7_m.png.
        string strImageUrl = string.Format("Emblem/emblem{0}.png", _nEmblemID);
        Singleton<DlcManager>.UniqueInstance.Request(strImageUrl, _dlcRequest =>
        {
            TextureDownload(_dlcRequest, defaultEmblemTexture, _callBack);
        });
    }

    /// <summary>
    /// 구단 엠블럼 중간 이미지
    /// </summary>
    public void GetMidiumEmblem(int _nEmblemID, System.Action<Texture> _callBack)
    {
        F1Logger.Logger.Log(string.Format("[UITextureManager::GetMidiumEmblem] _nEmblemID[{0}]", _nEmblemID));

        string strImageUrl = string.Format("Emblem/emblem{0}_m.png", _nEmblemID);
        Singleton<DlcManager>.UniqueInstance.Request(strImageUrl, _dlcRequest =>
        {
            TextureDownload(_dlcRequest, defaultEmblemTexture, _callBack);
        });
    }

    /// <summary>
    /// 구단 엠블럼 작은 이미지
    /// </summary>
    public void GetSmallEmblem(int _nEmblemID, System.Action<Texture> _callBack)
    {
        F1Logger.Logger.Log(string.Format("[UITextureManager::GetSmallEmblem] _nEmblemID[{0}]", _nEmblemID));

        string strImageUrl = string.Format("Emblem/emblem{0}_s.png", _nEmblemID);
        Singleton<DlcManager>.UniqueInstance.Request(strImageUrl, _dlcRequest =>
        {
            TextureDownload(_dlcRequest, defaultEmblemTexture, _callBack);
        });
    }

    /// <summary>
    /// 구단 엠블럼 초소이미지
    /// </summary>
    public void GetTinyEmblem(int _nEmblemID, System.Action<Texture> _callBack)
    {
        F1Logger.Logger.Log(string.Format("[UITextureManager::GetTinyEmblem] _nEmblemID[{0}]", _nEmblemID));

        string strImageUrl = string.Format("Emblem/emblem{0}_ss.png", _nEmblemID);
        Singleton<DlcManager>.UniqueInstance.Request(strImageUrl, _dlcRequest =>
        {
            TextureDownload(_dlcRequest, defaultEmblemTexture, _callBack);
        });
    }

    /// <summary>
    /// 유니폼 큰 이미지
    /// </summary>
    public void GetLargeJersey(int _nJerseyID, System.Action<Texture> _callBack)
    {
        F1Logger.Logger.Log(string.Format("[UITextureManager::GetLargeJersey] _nJerseyID[{0}]", _nJerseyID));

        // Large jerseys have no suffix and small ones use _s, so jersey 3 maps to
        // Jersey/jersey3.png and Jersey/jersey3_s.png.
        string strImageUrl = string.Format("Jersey/jersey{0}.png", _nJerseyID);
        Singleton<DlcManager>.UniqueInstance.Request(strImageUrl, _dlcRequest =>
        {
            TextureDownload(_dlcRequest, defaultJerseyTexture, _callBack);
        });
    }

    /// <summary>
    /// 유니폼 작은 이미지
    /// </summary>
    public void GetSmallJersey(int _nJerseyID, System.Action<Texture> _callBack)
    {
        F1Logger.Logger.Log(string.Format("[UITextureManager::GetSmallJersey] _nJerseyID[{0}]", _nJerseyID));

        string strImageUrl = string.Format("Jersey/jersey{0}_s.png", _nJerseyID);
        Singleton<DlcManager>.UniqueInstance.Request(strImageUrl, _dlcRequest =>
        {
            TextureDownload(_dlcRequest, defaultJerseyTexture, _callBack);
        });
    }

    /// <summary>
    /// 국가 깃발 이미지
    /// </summary>
    public void GetFlagTexture(int _nFlagID, System.Action<Texture> _callBack)
    {
        F1Logger.Logger.Log(string.Format("[UITextureManager::GetFlagTexture] _nFlagID[{0}]", _nFlagID));

        string strImageUrl = string.Format("flag/{0}.png", _nFlagID);
        Singleton<DlcManager>.UniqueInstance.Request(strImageUrl, _dlcRequest =>
        {
            TextureDownload(_dlcRequest, defaultFlagTexture, _callBack);
        });
    }

    /// <summary>
    /// SponsorLogo 로고 이미지
    /// </summary>
    public void GetSponsorLogoTexture(int _nSponsorID, System.Action<Texture> _callBack)
    {
        string strImageUrl = string.Format("mobile/sponsor_logo/sponsor_{0}.png", _nSponsorID);
        Singleton<DlcManager>.UniqueInstance.Request(strImageUrl, _dlcRequest =>
        {
            // On failure this falls back to the flag default, because no sponsor-specific default
            // is loaded.
            TextureDownload(_dlcRequest, defaultFlagTexture, _callBack);
        });
    }

    /// <summary>
    /// 다운로드 받은 Texture를 반환.
    /// </summary>
    private void TextureDownload(IDlcRequest _request, Texture _defaultTex, System.Action<Texture> _callBack)
    {
        F1Logger.Logger.Log(string.Format("[UITextureManager::TextureDownload] texture[{0}] error[{1}]", _request.texture, _request.error));
        // The using block disposes the request only when it exits, after the callback has run, so
        // the callback receives the texture while the request is still undisposed.
        using (_request)
        {
            // A null or empty error string counts as success.
            if (string.IsNullOrEmpty(_request.error))
            {
                // The callback runs only when its target's string form is not "null"; when it is
                // skipped, the caller receives nothing in either branch.
                if (_callBack.Target.ToString() != "null")
                {
                    Texture textureDownload = _request.texture;
                    // Bilinear filtering and clamped wrapping are set on the downloaded texture
                    // before it is handed over.
                    textureDownload.filterMode = FilterMode.Bilinear;
                    textureDownload.wrapMode = TextureWrapMode.Clamp;

                    _callBack(_request.texture);
                }

            }
            else
            {
                if (_callBack.Target.ToString() != "null")
                {
                    // On error the category default is delivered instead, which may itself be null
                    // if its Resources load failed.
                    _callBack(_defaultTex);
                }

            }
        }
    }


    /// <summary>
    /// 텍스쳐 파괴
    /// </summary>
    public void DestroyUITexture(UITexture _tex)
    {
        // Destroys the given UITexture component, not its GameObject; Unity delays the actual
        // destruction until the end of the current frame.
        GameObject.Destroy(_tex);
    }

}
