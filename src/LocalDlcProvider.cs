/*
 * Resolves DLC requests to files relative to the Unity data folder and loads them through WWW as
 * file URLs.
 */
using System;
using UnityEngine;

public class LocalDlcProvider : IDlcProvider
{
    public string uriFormat { get; internal set; }
    public string headerUri { get; internal set; }

    public LocalDlcProvider(string _dlcUri, string _headerUri)
    {
        uriFormat = _dlcUri;
        headerUri = _headerUri;
    }

    public IDlcRequestTask Request(string _uri, ulong _version, Action<IDlcRequest> _endCallback)
    {

        // uriFormat receives the uri as {0} and the version as {1}. The result is resolved against
        // dataPath plus "/", so relative segments such as ".." are applied.
        var fileUri = string.Format(uriFormat, _uri, _version);

        Uri uri = new Uri(Application.dataPath + "/");
        uri = new Uri(uri, fileUri);
        var localfile = uri.AbsolutePath;

        localfile = "file:///" + localfile;

        return new DlcUtil.RequestTaskViaWww { 
            www = new WWW(localfile), 
            endCallback = _endCallback 
        };
    }

    public void RemoveCache()
    {
    }
}
