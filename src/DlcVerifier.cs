/*
 * Downloads a JSON manifest of files with their expected CRC32 values, then downloads the files
 * one after another through AsyncSeriesDownloader and checks each checksum, updating a Login
 * progress bar and passing a final message to the end callback. The manifest also supplies the CRC
 * polynomial and seed, and DlcVerifyAgent computes each checksum over several frames. A file whose
 * CRC differs is deleted from the RemoteCachingDlcImpl cache and requested once more. If it still
 * differs, the series stops with a message, and _OnEnd can reset DlcManager's private version and
 * repeat the whole pass while retryCount is below retryLimit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DamienG.Security.Cryptography;
using MiniJSON;

public class DlcVerifier
{
	/// <summary>
	/// Static inputs to the progress formula, set outside this class.
	/// </summary>
	public static int dlcActionIdx = 0;
	public static int totalActionCount;

	string uri;
	public DlcVerifier Uri(string aUri){ 
		uri = aUri.ToLower(); 
		return this;
	}

    System.Action<string> endCallback;
    uint[] crcList;
    uint crcPolynomial;
    uint crcSeed;

	/// <summary>
	/// Counts passes including the first, so with the default limit of 1 a mismatch ends without a
	/// second pass; with a limit of 3 there are at most three passes.
	/// </summary>
	private uint retryCount;
	private uint retryLimit = 1;
	public DlcVerifier RetryLimit(uint aRetryLimit){
		// Zero is rejected and the previous limit is kept.
		if(aRetryLimit == 0) {
			Debug.LogError("Retry count must be positive");
			return this;
		}
		retryLimit = aRetryLimit;
		return this;
	}

	public DlcVerifier OnEnd(System.Action<string> aEndCallback){
		endCallback = aEndCallback;
		return this;
	}

	/// <summary>
	/// Holds the result of the last file checked, and _ImplRun resets it to true. Because the
	/// series stops at the first mismatch, false at the end means the pass stopped on a mismatch.
	/// </summary>
	private bool crcMatch = true;

	static readonly string crcMismatchMsg = "There is a problem during download game files.\n Please reset your web browser cache.";

	public void Run()
	{
		retryCount = 0;
		_ImplRun();
	}

	void _ImplRun()
	{
		crcMatch = true;
		++retryCount;
        Singleton<DlcManager>.UniqueInstance.Request(uri, _OnFileList);
	}

    void _OnFileList(IDlcRequest request)
    {
        var error = request.error;
        List<object> fileList = null;
        if(string.IsNullOrEmpty(error))
        {
            try
            {
                Dictionary<string, object> dict = Json.Deserialize(request.text) as Dictionary<string, object>;
                fileList = (List<object>)dict["Files"];
                Dictionary<string, object> crcData = (Dictionary<string, object>)dict["Crc"];
                List<object> crcParams = (List<object>)crcData["Params"];
                // MiniJSON yields integers as long, hence the double cast. crcList is indexed by
                // position in "Files", so it needs at least as many entries as "Files".
                crcPolynomial = (uint)(long)crcParams[0];
                crcSeed = (uint)(long)crcParams[1];
                List<object> crcIndex = (List<object>)crcData["List"];
                crcList = new uint[crcIndex.Count];
                for(int i = 0; i < crcIndex.Count; i++)
                {
                    crcList[i] = (uint)(long)crcIndex[i];
                }
            }
            catch(System.Exception)
            {
                error = "DLC parsing error: " + this.uri;
            }

        }
		
        if(!string.IsNullOrEmpty(error))
        {
            _OnFileListError(error);
            return;
        }

        DlcUtil.AsyncSeriesDownloader sever = new DlcUtil.AsyncSeriesDownloader();

        for(int i = 0; i < fileList.Count; i++)
        {
            // A per-iteration copy for the lambda. The index is the position in "Files" even when
            // text files are skipped, so crcList lookups stay aligned.
            int hackForDelegate = i;
            string uri = fileList[i] as string;

            // Files under "text/" are checked only when their uri contains both "_mobile" and
            // "_eng"; all other text files are left out.
            if (uri.Contains("text/"))
            {
                if(!uri.Contains("_mobile"))
                    continue;

                if (!uri.Contains("_eng"))
                    continue;
            }

            sever.Add(uri, (oneFileRequest, oneFileResponse) =>
            {
                _OnOneFileDownloadAsync(hackForDelegate, uri, oneFileRequest, oneFileResponse);
            });
        }

        sever.OnEnd(_OnEnd).Run();
    }

    void _OnOneFileDownloadAsync (int index, string uri, IDlcRequest _request, Action<string> oneFileResponse, bool bReDo = true)
    {
        // The expected value is read before the checksum is computed over later frames.
        uint requestCrc = crcList[index];
        MonoSingleton<DlcVerifyAgent>.UniqueInstance.AsyncCrc(crcPolynomial, crcSeed, _request.bytes, (uint crc) => 
        {
            _OnOneFileCrcCheck(index, uri, _request, requestCrc, crc, oneFileResponse, bReDo);
        });
    }
    
    void _OnOneFileCrcCheck(int index, string uri, IDlcRequest _request, uint requestCrc, uint crc, Action<string> oneFileResponse, bool bReDo = true)
    {
        
        crcMatch = requestCrc == crc;
        string error = string.Empty;
        if(crcMatch)
        {
            var loginGoScript = UnityEngine.Object.FindObjectOfType(typeof(Login)) as Login;
            if (loginGoScript != null && totalActionCount != 0)
            {
                // value1 is the share of actions already done. For example, totalActionCount 4 and
                // dlcActionIdx 2 give 0.5; file index 5 of 10 adds 1/4*5/10 = 0.125, so progress
                // is (int)(20 + 0.625*80) = 70.
                float value1 = 1.0f - (float)(totalActionCount - DlcVerifier.dlcActionIdx) / (float)totalActionCount;
                float result = value1 + 1.0f / totalActionCount * index / crcList.Length;
                loginGoScript.SetProgress((int)(20f + result * 80f));
            }
            error = string.Empty;
        }
        else
        {
            if (bReDo)
            {
                // The stale cached copy is deleted and the file requested again; bReDo false means
                // each file gets only one re-download.
                RemoteCachingDlcImpl.Cache cache = new RemoteCachingDlcImpl.Cache();
                cache.Delete(uri);
                Singleton<DlcManager>.UniqueInstance.Request(uri, (oneFileRetryRequest) => 
                {
                    _OnOneFileDownloadAsync(index, uri, oneFileRetryRequest, oneFileResponse, false);
                });
                return;
            }
            
            // The detail records the uri, the expected and computed CRC in hex, the byte count and
            // DlcManager's timestamp.
            var detail = "\n\n (" + uri +
                         "\n [request] " + requestCrc.ToString("x") + " [recieved] " + crc.ToString("x") + " , " + (_request.bytes == null ? 0 : _request.bytes.Length)    +
                         "\n " + Singleton<DlcManager>.UniqueInstance.timeStamp +
                         ")" ;
            F1Logger.Logger.LogWarning("[DLC] CRC error: " + detail);
            error = crcMismatchMsg + detail;
        }

        if(oneFileResponse != null)
        {
            oneFileResponse(error);
        }

        
    }


    /// <summary>
    /// Synchronous variant: it returns the download error or computes the CRC in one call, and on a
    /// mismatch deletes the cached copy and checks the same response once more with bReDo false.
    /// </summary>
    string _OnOneFileDownload (int index, string uri, IDlcRequest _request, bool bReDo = true)
    {
        if(!string.IsNullOrEmpty(_request.error))
        {
            return _request.error;
        }
		var requestCrc = crcList[index];
		var crc = DamienG.Security.Cryptography.Crc32.Compute(crcPolynomial, crcSeed, _request.bytes);
		crcMatch = requestCrc == crc;
		if(crcMatch)
		{
            var loginGoScript = UnityEngine.Object.FindObjectOfType(typeof(Login)) as Login;
            if (loginGoScript != null && totalActionCount != 0)
            {
                float value1 = 1.0f - (float)(totalActionCount - DlcVerifier.dlcActionIdx) / (float)totalActionCount;
                float result = value1 + 1.0f / totalActionCount * index / crcList.Length;
                loginGoScript.SetProgress((int)(20f + result * 80f));
            }
			return string.Empty;
		}

		if (bReDo)
		{
			RemoteCachingDlcImpl.Cache cache = new RemoteCachingDlcImpl.Cache();
			Debug.LogError(uri);
			cache.Delete(uri);

			return _OnOneFileDownload(index, uri, _request, false);
		}
		
		var detail = "\n\n (" + uri +
                     "\n [request] " + requestCrc.ToString("x") + " [recieved] " + crc.ToString("x") + " , " + _request.bytes.Length    +
					 "\n " + Singleton<DlcManager>.UniqueInstance.timeStamp +
					 ")" ;
		F1Logger.Logger.LogWarning("[DLC] CRC error: " + detail);
        return crcMismatchMsg + detail;
    }

	void _OnEnd(string errorMsg)
	{
		// 문제가 생기면 dlc를 금님 다시 시도한다.
		if (!crcMatch && retryCount < retryLimit)
		{
			// A retry keeps endCallback, so the caller hears only from the last pass; a download
			// error without a CRC mismatch ends at once.
			Singleton<DlcManager>.UniqueInstance.ResetPrivateVersion();
			_ImplRun();
			return;
		}
		else if (endCallback != null)
		{
			if(!string.IsNullOrEmpty(errorMsg))
			{
				F1Logger.Logger.LogWarning(errorMsg);
			}
			endCallback(errorMsg);
			endCallback = null;
		}
	}

    /// <summary>
    /// A manifest failure goes to the callback as the error text.
    /// </summary>
    void _OnFileListError(string error)
    {
        if (endCallback != null)
        {
            Debug.LogError(error);
			F1Logger.Logger.LogWarning(error);
            endCallback(error);
            endCallback = null;
        }
    }
}
