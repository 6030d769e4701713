/*
 * Fetches a JSON list of files from a DLC uri and downloads every listed file in parallel, then
 * reports through a single end callback. PrefKey, Uri and OnEnd are chained before Run. When a
 * PlayerPrefs key is set and its stored value equals the current uri-and-version marker, Run sends
 * no requests and ends with an empty string through DlcManager's delayed callback. After a pass
 * with no file errors the marker is written, so a later Run at the same version skips the
 * download.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using MiniJSON;

public class DlcPreDownloader
{
	string prefKey;
	public DlcPreDownloader PrefKey(string key){ 
		prefKey = key; 
		return this;
	}
	string uri;
	public DlcPreDownloader Uri(string aUri){ 
		// The uri is lowercased here, so the requests and the stored marker both use the lowercase
		// form.
		uri = aUri.ToLower(); 
		return this;
	}

	System.Action<string> endCallback;
	public DlcPreDownloader OnEnd(System.Action<string> aEndCallback){
		endCallback = aEndCallback;
		return this;
	}

	public void Run()
	{
		if(!string.IsNullOrEmpty(prefKey)) 
		{
			string prefvalue = PlayerPrefs.GetString(prefKey);
			F1Logger.Logger.Log("Predownload marker : " + prefvalue);
			// prefValue asks DlcManager for the current version of uri, so a marker stored under
			// an older version no longer matches and the files are fetched again.
			if(prefvalue == prefValue)
			{
				_OnAlreadyDownlod();
				return;
			}
		}

        Singleton<DlcManager>.UniqueInstance.Request(uri, _OnFileList);
	}



    /// <summary>
    /// The list must be a JSON object whose "Files" entry is an array; a null result, a missing key
    /// or a wrong type throws inside the try and becomes the error text.
    /// </summary>
    void _OnFileList(IDlcRequest request)
    {
        var error = request.error;
        List<object> fileList = null;
        if (string.IsNullOrEmpty(error))
        {
            try
            {
                Dictionary<string, object> dict = Json.Deserialize(request.text) as Dictionary<string, object>;
                fileList = (List<object>)dict["Files"];
            }
            catch(System.Exception except){
                error = except.Message;
            }

        }

        if (!string.IsNullOrEmpty(error))
        {
            // A list failure is only logged as a warning; the caller's callback still receives an
            // empty string.
            _OnFileListError(error);
            return;
        }

        DlcUtil.ParallelDownloader downloader = new DlcUtil.ParallelDownloader();
        for (int i = 0; i < fileList.Count; i++)
        {
			downloader.Add(fileList[i] as string, null);
        }

        downloader
            .OnEnd(_OnEnd)
            .Run();
    }

	void _OnEnd(List<string[]> errorList)
	{
		if (endCallback != null)
		{
			// errorList stays null when no file reported an error. For example, 3 failed files
			// give "PreDowlaod fail count3".
			string arg = errorList == null ? string.Empty : "PreDowlaod fail count" + errorList.Count;
			endCallback(arg);
			// The callback is cleared after its call, so a later _OnEnd does nothing.
			endCallback = null;
			if(errorList != null){
				for(int i = 0; i < errorList.Count; i++) F1Logger.Logger.LogError(errorList[i][0] + " : " + errorList[i][1]);	
			}else if(!string.IsNullOrEmpty(prefKey)){
				// The marker is written only when every file succeeded.
				PlayerPrefs.SetString(prefKey, prefValue);
			}
		}
	}
	
	void _OnAlreadyDownlod()
	{
		Singleton<DlcManager>.UniqueInstance._DelayEndCallback(endCallback, string.Empty);
	}

    void _OnFileListError(string error)
    {
        string total = "PreDownload list download error: " + error;
        if (endCallback != null)
        {
            F1Logger.Logger.LogWarning(total);
            endCallback(string.Empty);
            endCallback = null;
        }
    }

	/// <summary>
	/// The marker has the form "uri#version"; for example, if GetVersion returns 12 for
	/// "dlc/list.json", it is "dlc/list.json#12".
	/// </summary>
	public string prefValue{
	get{
			return string.Format("{0}#{1}", uri, Singleton<DlcManager>.UniqueInstance.GetVersion(uri));
	}}
}
