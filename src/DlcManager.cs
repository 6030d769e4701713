/*
 * Keeps per-file and per-folder version numbers for DLC content and turns them into the version
 * sent with each download. Initialize starts the agent. Once the agent has a provider, OnAgentInit
 * requests header.txt and restores privateVersion from PlayerPrefs. OnLoadHeader then fills
 * majorVersion, the version maps and timeStamp, and sets IsInitialized; Request returns null until
 * that happens. Each request version is the table value XORed with majorVersion and
 * privateVersion, so changing either one changes the version of every file at once.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using MiniJSON;

public class DlcManager : Singleton<DlcManager>
{
    public readonly string agentName = "@Dlc";
    public readonly string headerUri = "header.txt";
    public readonly string privateVerKey = "DlcPrivateVer";
        
    public Dictionary<string, UInt64> fileVersionMap { get; internal set; }
    public Dictionary<string, UInt64> folderVersionMap { get; internal set; }
    public readonly DlcAgent agent;
    public string timeStamp { get; internal set; }
    public UInt64 majorVersion { get; internal set; }
    public UInt64 privateVersion { get; internal set; }
    /// <summary>
    /// Passed to DlcVerifier as its retry limit.
    /// </summary>
    public readonly uint retryDlcVerification = 1;

        
    public bool IsInitialized { get; internal set; }
    Action<string> errorCallback;

    public DlcManager()
    {
        IsInitialized = false;
        agent = _CreateAgent();
        fileVersionMap = new Dictionary<string, ulong>();
        folderVersionMap = new Dictionary<string, ulong>();
        majorVersion = 0;
    }

    public void Initialize(Action<string> _errorCallback)
    {
        if (IsInitialized)
        {
            throw new System.InvalidOperationException("Already initialized");
        }

        errorCallback = _errorCallback;
        agent.Initialize(OnAgentInit);
    }

    public void OnAgentInit()
    {
        LoadHeader(errorCallback);

        // A missing or non-numeric stored value gives 0.
        var temp = PlayerPrefs.GetString(privateVerKey);
        UInt64 tempInt = 0;
        if (UInt64.TryParse(temp, out tempInt))
        {
            Singleton<DlcManager>.UniqueInstance.privateVersion = tempInt;
        }
        else
        {
            Singleton<DlcManager>.UniqueInstance.privateVersion = 0;
        }
    }


    public void LoadHeader(Action<string> _errorCallback)
    {
        // A clock-seeded random 64-bit value gives the header request a new version on each load
        // instead of one from the version table.
        var seedBytes = new byte[8];
        System.Random random = new System.Random((int)System.DateTime.Now.Ticks);
        random.NextBytes(seedBytes);
        UInt64 seed = BitConverter.ToUInt64(seedBytes, 0);

        agent.Request(headerUri, seed, (request) => OnLoadHeader(request, _errorCallback));
    }

    public IDlcRequest Request(string _uri, Action<IDlcRequest>  _endCallback) {
        if (!IsInitialized) {
            return null;
        }

        // Lower-cased to match the table keys, which OnParseVersionTable stores lower-case.
        string		uri		= _uri.ToLower();
        UInt64		version	= GetVersion(uri);

        return agent.Request(uri, version, _endCallback);
    }

    public UInt64 GetVersion(string uri) {
        UInt64	version		= 0;

        // An exact file entry wins; otherwise the parent folder from Path.GetDirectoryName is
        // tried, e.g. "ui/icons/a.png" looks up "ui/icons".
        bool isFound		= (fileVersionMap.TryGetValue(uri, out version));
        if (!isFound) {
            string	folderUri	= Path.GetDirectoryName(uri);
            isFound				= folderVersionMap.TryGetValue(folderUri, out version);
        }
        if (!isFound) {
            version		        = 0;
        }

        // Example: table 0x10, majorVersion 0x3, privateVersion 0 gives 0x13; a path with no entry
        // gives 0x3.
        version ^= majorVersion;
        version ^= privateVersion;

        return version;
    }

    public void ResetPrivateVersion()
    {
        var seedBytes = new byte[8];
        // Seeded from the current value truncated to int, so the next value follows from the
        // current one. It is saved so OnAgentInit restores it on the next run.
        System.Random random = new System.Random((int)Singleton<DlcManager>.UniqueInstance.privateVersion);
        random.NextBytes(seedBytes);
        Singleton<DlcManager>.UniqueInstance.privateVersion = BitConverter.ToUInt64(seedBytes, 0);

        string saveStr = Singleton<DlcManager>.UniqueInstance.privateVersion.ToString();
        PlayerPrefs.SetString(privateVerKey, saveStr);
        F1Logger.Logger.LogWarning("[DLC] New private version : " + saveStr);
    }

    public void PreDownload(Action<string> endCallback)
    {
        (new DlcPreDownloader()).PrefKey("predownload").Uri("predownload/mobile.txt").OnEnd(endCallback).Run();
    }

    public void Verify(Action<string> endCallback)
    {
        // Resources mode skips verification and reports success with an empty string one frame
        // later.
        if (Config.dlcMode == Config.DlcMode.Resources)
        {
            _DelayEndCallback(endCallback, string.Empty);
        }
        else
        {
            (new DlcVerifier()).Uri("verification/mobile.txt").RetryLimit(retryDlcVerification).OnEnd(endCallback).Run();
        }
    }

    private DlcAgent _CreateAgent() {
        // The agent lives on its own "@Dlc" GameObject, which its Awake keeps across scene loads.
        GameObject	obj		= new GameObject(agentName);

        return obj.AddComponent<DlcAgent>();
    }


    /// <summary>
    /// The callback runs once: with the error text on a request or parse error, otherwise with an
    /// empty string.
    /// </summary>
    private void OnLoadHeader(IDlcRequest _request, Action<string> _errorCallback) {
        // Disposes the request on every return path.
        using (_request) {
            if (!string.IsNullOrEmpty(_request.error)) {
                if (_errorCallback != null) {
                    _errorCallback(_request.error);
                }
                return;
            }

            try {
                var header = Json.Deserialize(_request.text) as Dictionary<string, object>;
                object majorVerObj = null;

                if (header.TryGetValue("MajorVer", out majorVerObj)) {
                    // MiniJSON parses integers as Int64, so the value is unboxed to Int64 first. A
                    // non-integer value throws and is reported through the callback.
                    majorVersion = (UInt64)(Int64)majorVerObj;
                }
                else {
                    majorVersion = 0;
                }

                object tableObj = null;
                if (header.TryGetValue("VersionTable", out tableObj)) {
                    OnParseVersionTable(tableObj);
                }

                object tempTimeStamp = null;
                if(header.TryGetValue("TimeStamp", out tempTimeStamp))
                {
                    timeStamp = tempTimeStamp as string;
                    F1Logger.Logger.Log("Dlc version ]" + timeStamp);
                    
                }
                // Set even when VersionTable is absent; bad table entries are only logged.
                IsInitialized = true;

            }
            catch (Exception ex) {
                if (_errorCallback != null) {
                    _errorCallback(ex.Message);
                }
                return;
            }

            // An empty string signals success to the same callback that receives errors.
            if (_errorCallback != null) {
                _errorCallback(string.Empty);
            }
        }
    }

    private void OnParseVersionTable(object _verionTableObj) {
        // A VersionTable that is not a list throws here and is caught by OnLoadHeader.
        var versionTableList		= (List<object>) _verionTableObj;
        for (int i = 0; i < versionTableList.Count; ++i) {
            try {
                var formTermObj		= versionTableList[i] as Dictionary<string, object>;
                var	_path			= ((string)formTermObj["Path"]).ToLower();
                var _version		= (string)formTermObj["Version"];

                // Version is hex text, e.g. "1A" becomes 26.
                UInt64 version		= Convert.ToUInt64(_version, 16);

                var pathPrefix		= _path[_path.Length - 1];

                if (pathPrefix == '*') {
                    // Dictionary.Add throws on a repeated path; the catch logs it, so the first
                    // entry is kept.
                    folderVersionMap.Add(_path.Substring(0, _path.Length - 2), version);
                }
                else {
                    fileVersionMap.Add(_path, version);
                }
            }
            catch (Exception ex) {
                F1Logger.Logger.LogWarning("[DLC] Header Parsing Error : " + ex.Message);
            }
        }
    }

    /// <summary>
    /// Defers the callback by one frame through the agent's coroutine.
    /// </summary>
    public void _DelayEndCallback(Action<string> _errorCallback, string value) {
        agent.DelayCallback(() => _errorCallback(value));
    }
}
