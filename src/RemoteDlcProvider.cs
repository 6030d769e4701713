/*
 * Builds a URL from the format, uri and version and fetches it with no local cache, so RemoveCache
 * has nothing to do.
 */
using System;
using UnityEngine;

public class RemoteDlcProvider : IDlcProvider {
    public RemoteDlcProvider(string _urlFormat) {
        urlFormat = _urlFormat;
    }

    public string urlFormat { get; internal set; }

    public IDlcRequestTask Request(string _uri, ulong _version, Action<IDlcRequest> _endCallback) 
    {

        string url = string.Format(urlFormat, _uri, _version);
        // Any .ogg or .mp3 found past the first character is appended again at the end.
        if (url.IndexOf(".ogg") > 0)
        {
            url += ".ogg";
        }
        else if (url.IndexOf(".mp3") > 0)
        {
            url += ".mp3";
        }

        var request = new DlcUtil.RequestTaskViaWww(){ www = new WWW(url), endCallback = _endCallback };
        return request;
    }

    public void RemoveCache()
    {
    }
}
