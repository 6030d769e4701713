/*
 * Loads facility textures from Resources under Facility/ and passes them straight to a callback.
 * PhotoDownload instead falls back to a default texture, loaded when the instance is created, if
 * the request reports an error.
 */
using System;
using UnityEngine;


public class FacilityPhotoManager : Singleton<FacilityPhotoManager>
{
    Texture defaultTexture = Resources.Load("Facility/business cemter_1") as Texture;

    public void GetFacilityPhoto(string sPhotoName, System.Action<Texture> _callBack)
    {
        Debug.Log(string.Format("[FacilityPhotoManager::GetFacilityPhoto] PhotoName[{0}]", sPhotoName));
        // A missing name gives null from Resources.Load, and no default is substituted here.
        Texture tTexture = Resources.Load(string.Format("Facility/{0}", sPhotoName)) as Texture;
        _callBack(tTexture);
    }

    private void PhotoDownload(IDlcRequest _request, System.Action<Texture> _callBack)
    {
        Debug.Log(string.Format("[FacilityPhotoManager::PhotoDownload] texture[{0}] error[{1}]", _request.texture, _request.error ));

        using (_request)
        {
            if(string.IsNullOrEmpty(_request.error))
            {
                _callBack(_request.texture);
            }

            else
            {
                _callBack(defaultTexture);
            }
        }
    }
}
