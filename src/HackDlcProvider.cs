/*
 * Serves DLC requests from Unity Resources instead of a download: the uri's extension is stripped,
 * the asset is loaded one frame after Run starts, the version is ignored and RemoveCache does
 * nothing.
 */
using System;
using System.Collections;
using UnityEngine;

public class HackDlcProvider : IDlcProvider
{
    public IDlcRequestTask Request(string _uri, ulong _version, Action<IDlcRequest> _endCallback)
    {
        HackDlcRequestTask requestTask = new HackDlcRequestTask(_uri, _endCallback);
        return requestTask;
    }

    public void RemoveCache()
    {
    }
}

public class HackDlcRequestTask : DlcUtil.RequestTaskBase
{
    string uri;
    UnityEngine.Object asset;
    string _error = string.Empty;
    public HackDlcRequestTask(string _uri, Action<IDlcRequest> _endCallback)
    {
        endCallback = _endCallback;

        var dotIndex = _uri.LastIndexOf('.');
        // Resources paths carry no extension, so "ui/icon.png" becomes "ui/icon"; only the part
        // after the last dot is removed.
        uri = dotIndex == -1 ? _uri : _uri.Substring(0, dotIndex);
    }

    public override string error { get { return _error; } }

    public override byte[] bytes { get { return asset == null ? null : (asset as TextAsset).bytes; } }

    public override string text { get { return asset == null ? null : (asset as TextAsset).text; } }

    public override Texture texture { get { return asset as Texture; } }

    public override AudioClip audioClip { get { return asset as AudioClip; } }

    /// <summary>
    /// Resetting the flags lets Run start this task again.
    /// </summary>
    public override void Dispose ()
    {
        asset = null;
        isRunning = false;
        isCancled = false;
        isDone = false;
    }

    public override IEnumerator _ImplRun ()
    {
        yield return null;

        asset = Resources.Load(uri);
        // A missing asset leaves asset null and sets the error before the end callback.
        if(asset == default(UnityEngine.Object)) _error = string.Format("{0} Not found", uri);
        _OnEndRun();
    }
}
