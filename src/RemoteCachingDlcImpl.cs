using System.Collections;
using System;
using System.IO;
using UnityEngine;

public class RemoteCachingDlcImpl : IDlcProvider {
    public class Cache {
        private string _cachePathFormat;
        public Cache()
        {
            cacheRoot = Application.temporaryCachePath.TrimEnd(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            cacheRoot += "/dlc";

            // Paths take the form root/dlc/<uri>__ver__<hex><ext>, and folders in the uri become
            // subfolders. For example, uri a/b.png with high word 2 gives dlc/a/b.png__ver__2.png.
            _cachePathFormat = cacheRoot + "/{0}__ver__{1:x}{2}";
        }

        public string cacheRoot { get; internal set; }

        public bool Contains(string uri, ulong version)
        {
            var path = GetPath(uri, version);
            return File.Exists(path);
        }

        public string GetPath(string uri, ulong version)
        {
            // Only the upper 32 bits name the file, so versions differing only in the low 32 bits
            // share one cache entry.
            uint version32 = (uint)(version >> 32);

            return string.Format(_cachePathFormat, uri, version32, Path.GetExtension(uri));
        }

        public void Delete(string uri)
        {
            var l = GetCachedList(uri);
            if (l == null)
            {
                return;
            }
            for (int iPath = 0; iPath < l.Length; ++iPath) 
            {
                if (l[iPath] != null)
                {
                    File.Delete(l[iPath]);
                }
            }
        }

        // 버전 정보없이 uri만 이용한 경로에서 찾은 파일 목록을 리턴한다.
        public string[] GetCachedList(string uri)
        {
            // Version changes only the file name, so a version-0 path yields the same folder as
            // any other.
            var cachePath = _GetCachePath(uri);
            if (!Directory.Exists(cachePath))
            {
                return null;
            }

            var pattern = _GetCachePattern(uri);

            // The pattern matches every cached version of this file in that one folder, subfolders
            // excluded.
            return Directory.GetFiles(cachePath, pattern);
        }

        private string _GetCachePath(string uri)
        {
            var path = GetPath(uri, 0); // version을 0으로 해서 구함. 버전을 제외하고 경로를 구하는 것이 목적이다.
            var dir = Path.GetDirectoryName(path);
            return dir;
        }

        private string _GetCachePattern(string uri)
        {
            var file = Path.GetFileName(uri);
            var pattern = file + "__ver__*";
            return pattern;
        }
    }

    public RemoteCachingDlcImpl(string uriFormat) {
        _uriFormat = uriFormat;

        _cache = new Cache();
    }

    public IDlcRequestTask Request(string uri, ulong version, Action<IDlcRequest> endCallback) 
    {
        // 버전 파일은 캐쉬하면 안된다.
        if (uri.Contains("header.txt"))
        {
            // Any uri containing header.txt is fetched with its real version and is never read
            // from or written to the cache.
            string url = string.Format(_uriFormat, uri, version);

            var request = new DlcUtil.RequestTaskViaWww(){ www = new WWW(url), endCallback = endCallback };
            return request;
        }

        if (null != _cache && _cache.Contains(uri, version))
		{
			string url = "file:///" + _cache.GetPath(uri, version);

            var request = new DlcUtil.RequestTaskViaWww(){ www = new WWW(url), endCallback = endCallback };
            return request;
		}

        // A miss puts the current UTC tick count where the version goes in the URL, so each
        // download URL differs, while the real version still names the cache file.
        ulong tick = (ulong)System.DateTime.UtcNow.Ticks;
        string requestUrl = string.Format(_uriFormat, uri, tick);
        // When .ogg or .mp3 appears after the first character of the URL, that extension is
        // appended again at the end.
        if (requestUrl.IndexOf(".ogg") > 0)
        {
            requestUrl += ".ogg";
        }
        else if (requestUrl.IndexOf(".mp3") > 0)
        {
            requestUrl += ".mp3";
        }

        {
            // The old-version list is taken now, before downloading, and is null if the folder
            // does not exist yet.
            var request = new RequestNonCached()
                {
                    www = new WWW(requestUrl),
                    cachingPath = _cache.GetPath(uri, version),
                    outOfDateCacheS = _cache.GetCachedList(uri),
                    endCallback = endCallback
                };

            return request;
        }
    }

    public void RemoveCache()
    {
        // The whole dlc folder is deleted recursively; Directory.Delete throws when it does not
        // exist.
        Directory.Delete(_cache.cacheRoot, true);
    }

    private string _uriFormat;
    private Cache _cache;

    public class RequestNonCached : DlcUtil.RequestTaskViaWwwBase
    {
        public string cachingPath; // 캐시될 경로. 파일까지 명시되어 있어야 한다.
        public string[] outOfDateCacheS; // 옛날 버전이여서 삭제할 캐쉬 경로 목록
        private string cachingError = string.Empty;

        public override string error
        {
            get
            {
                string baseError = base.error;
                // A download error takes priority, and a caching failure is reported only when the
                // download succeeded.
                return string.IsNullOrEmpty(baseError) ? this.cachingError : baseError; 
            }
        }

        override public IEnumerator _ImplRun() 
        {
            yield return www;

            bool isSuccessful = string.IsNullOrEmpty(www.error);
            isDone = www.isDone;

            if (!isSuccessful) 
            {
                Debug.LogWarning(string.Format("Fail to download {0}. : error:{1}", www.url, www.error));
            }
            // 캐시할 폴더까지 있으니 파일까지 체크해야한다.
            else if (File.Exists(cachingPath) == false)
            {
                // Deleting old versions, creating the folder and writing the file share one try,
                // so any failure is stored in cachingError instead of thrown.
                try
                {
                    {
                        // 옛날 버전이여서 삭제할 캐쉬가 있다면 삭제한다. 업데이트는 별도의 콜이 되어야 하지만 귀찮으니 이곳에서 끝낸다.
                        if (this.outOfDateCacheS != null)
                        {
                            for (int iCacheDelete = 0; iCacheDelete < this.outOfDateCacheS.Length; ++iCacheDelete)
                            {
                                UnityEngine.Debug.Log("Delete cache : " + this.outOfDateCacheS[iCacheDelete]);
                                File.Delete(this.outOfDateCacheS[iCacheDelete]);
                            }
                        }
                    }

                    // 캐시할 폴더병까지 체크해야 한다.
                    string dirPath = Path.GetDirectoryName(cachingPath);
                    Directory.CreateDirectory(dirPath);

                    // The file is written only when absent, so an existing entry is never
                    // overwritten.
                    File.WriteAllBytes(cachingPath, bytes);
                    Debug.Log("Add cache : " + cachingPath);
                }
                catch (System.Exception e)
                {
                    this.cachingError = "@DLC Cache@" + e.Message;
                }

            }

            // A cancelled request still caches the file but skips _OnEndRun.
            if(! isCancled) {
                _OnEndRun();
            }
        }
    }
}
