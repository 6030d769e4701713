/*
 * Helpers that drive DlcManager requests. SeriesDownloader and AsyncSeriesDownloader take queued
 * uris one at a time, request the next only after the previous response and its per-item callback
 * succeed, and stop at the first error. ParallelDownloader sends all of its requests at once and
 * collects the errors. The request task classes wrap a coroutine that fills an IDlcRequest, tell
 * DlcManager's agent when it ends and then invoke the task's end callback. Each downloader is set
 * up with Add and OnEnd before Run; once it has finished it nulls its queue or list, so an
 * instance serves one Run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public static class DlcUtil
{
    /// <summary>
    /// One queued item: the uri to request and a callback that returns error text, where null or
    /// empty means continue.
    /// </summary>
    public struct RequestPair
    {
        public string uri;
        public Func<IDlcRequest, string> callback;

        public void Clear()
        {
            uri = null;
            callback = null;
        }

    }
    /// <summary>
    /// Its end callbacks always receive an empty string, even after a failed download or item
    /// callback, but the queue is still dropped at that point, so the remaining items are never
    /// requested.
    /// </summary>
    public class SeriesDownloaderSkip : SeriesDownloader
    {
        protected override void _Finish(string _error)
        {
            if (endCallback != null)
            {
                endCallback(string.Empty);
            }

            requestPairS = null;
            endCallback = null;
            currentRequest.Clear();
            autoDispose = true;
        }

    }
    public class SeriesDownloader
    {
        protected Action<string> endCallback;
        protected RequestPair currentRequest;
        /// <summary>
        /// The queue holds only items not yet requested; the item in flight lives in
        /// currentRequest.
        /// </summary>
        protected Queue<RequestPair> requestPairS = new Queue<RequestPair>();

        /// <summary>
        /// When true, _OnOneDlcDownload disposes each response as its handling block exits; _Finish
        /// sets it back to true.
        /// </summary>
        protected bool autoDispose = true;

        public SeriesDownloader()
        {
        }

        public bool isDone
        {
            // The item in flight has already been dequeued, so this is true while the last request
            // is still pending.
            get { return requestPairS.Count == 0; }
        }

        public int remainedCount
        {
            get { return requestPairS.Count; }
        }

        public SeriesDownloader Add(string _uri, Func<IDlcRequest, string> _callback)
        {
            requestPairS.Enqueue(new RequestPair()
            {
                uri = _uri,
                callback = _callback,
            });
            return this;
        }

        public SeriesDownloader AutoDispose(bool _enable)
        {
            autoDispose = _enable;
            return this;
        }

        public SeriesDownloader OnEnd(Action<string> _oncallback)
        {
            // OnEnd uses +=, so repeated calls add handlers instead of replacing them.
            endCallback += _oncallback;
            return this;
        }

        public SeriesDownloader OnEnd(params Action<string>[] _oncallbackS)
        {
            for (int i = 0; i < _oncallbackS.Length; i++)
                endCallback += _oncallbackS[i];
            return this;
        }
        public void Run()
        {
            _RunOneByOne();
        }
        /// <summary>
        /// Each successful response calls back into this method, so the items form a chain of
        /// request, response, request; an empty queue, including one that was empty at Run, ends
        /// with _Finish(string.Empty).
        /// </summary>
        protected void _RunOneByOne()
        {
            if (requestPairS.Count != 0)
            {
                currentRequest = requestPairS.Dequeue();
                Singleton<DlcManager>.UniqueInstance.Request(currentRequest.uri, _OnOneDlcDownload);
            }
            else
            {
                _Finish(string.Empty);
            }
        }

        // return is continue
        protected bool _RunCurrentResponse(IDlcRequest _request)
        {
            if (currentRequest.callback != null)
            {
                string error = currentRequest.callback(_request);
                if (!string.IsNullOrEmpty(error))
                {
                    _Finish(error);
                    return false;
                }
            }
            currentRequest.Clear();
            return true;
        }

        /// <summary>
        /// The handlers are invoked first, and then the queue, the handlers and the current item
        /// are cleared, so end is reported once.
        /// </summary>
        protected virtual void _Finish(string _error)
        {
            if (endCallback != null)
            {
                endCallback(_error);
            }

            requestPairS = null;
            endCallback = null;
            currentRequest.Clear();
            autoDispose = true;
        }

        protected void _OnOneDlcDownload(IDlcRequest _request)
        {
            // Passing null to using disposes nothing. With autoDispose the request is disposed
            // when this block exits, after its callback has run and the next request has been
            // issued.
            using (autoDispose ? _request : null)
            {
                if (string.IsNullOrEmpty(_request.error))
                {
                    if (_RunCurrentResponse(_request))
                        _RunOneByOne();
                }
                else
                {
                    // A download error skips the item callback and ends the series with that
                    // error.
                    _Finish(_request.error);
                }
            }

        }
    }
    /// <summary>
    /// Like RequestPair, except that the callback receives the response together with a
    /// continuation and reports its error through that continuation, possibly later.
    /// </summary>
    public struct AsyncRequestPair
    {
        public string uri;
        public Action<IDlcRequest, Action<string>> callback;

        public void Clear()
        {
            uri = null;
            callback = null;
        }

    }
    /// <summary>
    /// Works like SeriesDownloader, except that each item advances only when its callback invokes
    /// the continuation it was given, so an item can do asynchronous work before the next request
    /// starts.
    /// </summary>
    public class AsyncSeriesDownloader
    {
        protected Action<string> endCallback;
        protected AsyncRequestPair currentRequest;
        protected Queue<AsyncRequestPair> requestPairS = new Queue<AsyncRequestPair>();

        protected bool autoDispose = true;

        public AsyncSeriesDownloader()
        {
        }

        public bool isDone
        {
            get { return requestPairS.Count == 0; }
        }

        public int remainedCount
        {
            get { return requestPairS.Count; }
        }

        public AsyncSeriesDownloader Add(string _uri, Action<IDlcRequest, Action<string>> _callback)
        {
            requestPairS.Enqueue(new AsyncRequestPair()
            {
                uri = _uri,
                callback = _callback,
            });
            return this;
        }

        public AsyncSeriesDownloader AutoDispose(bool _enable)
        {
            autoDispose = _enable;
            return this;
        }

        public AsyncSeriesDownloader OnEnd(Action<string> _oncallback)
        {
            endCallback += _oncallback;
            return this;
        }

        public AsyncSeriesDownloader OnEnd(params Action<string>[] _oncallbackS)
        {
            for (int i = 0; i < _oncallbackS.Length; i++)
                endCallback += _oncallbackS[i];
            return this;
        }
        public void Run()
        {
            _RunOneByOne();
        }
        protected void _RunOneByOne()
        {
            if (requestPairS.Count != 0)
            {
                currentRequest = requestPairS.Dequeue();
                Singleton<DlcManager>.UniqueInstance.Request(currentRequest.uri, _OnOneDlcDownload);
            }
            else
            {
                _Finish(string.Empty);
            }
        }
        protected void _RunCurrentResponse(IDlcRequest _request)
        {
            // Without an item callback the series moves on at once with an empty error.
            if (currentRequest.callback == null)
                _OnCurrentResponse(string.Empty);
            else
                currentRequest.callback(_request, _OnCurrentResponse);
        }

        /// <summary>
        /// This is the continuation handed to item callbacks: an empty error requests the next
        /// item, anything else ends the series with that error.
        /// </summary>
        void _OnCurrentResponse(string error)
        {
            currentRequest.Clear();
            if (!string.IsNullOrEmpty(error))
            {
                _Finish(error);
            }
            else
            {
                _RunOneByOne();
            }
        }

        protected virtual void _Finish(string _error)
        {
            if (endCallback != null)
            {
                endCallback(_error);
            }

            requestPairS = null;
            endCallback = null;
            currentRequest.Clear();
            autoDispose = true;
        }

        protected void _OnOneDlcDownload(IDlcRequest _request)
        {
            // With autoDispose the request is disposed when this method returns, even if the item
            // callback has not yet invoked its continuation.
            using (autoDispose ? _request : null)
            {
                if (string.IsNullOrEmpty(_request.error))
                {
                    _RunCurrentResponse(_request);
                }
                else
                {
                    _Finish(_request.error);
                }
            }

        }
    }
    // not order
    public class ParallelDownloader
    {
        /// <summary>
        /// Each item carries a callback to its owning downloader and passes itself along with the
        /// response, so _OnResponse knows which uri answered.
        /// </summary>
        public class Item
        {
            public string uri;
            public Func<IDlcRequest, string> callback;
            public Action<Item, IDlcRequest> responseCallback;
            public void Clear()
            {
                uri = null;
                callback = null;
            }
            public void OnResponse(IDlcRequest request)
            {
                responseCallback(this, request);
            }
        }


        /// <summary>
        /// Receives errorList, which is null when no error was recorded, otherwise one [uri, error]
        /// entry per failed item.
        /// </summary>
        Action<List<string[]>> endCallback;
        List<Item> requestList = new List<Item>();
        bool autoDispose = true;

        /// <summary>
        /// Created on the first error and kept for the downloader's lifetime.
        /// </summary>
        List<string[]> errorList;

        public ParallelDownloader()
        {
        }

        public bool isDone
        {
            get { return remainedCount == 0; }
        }

        public int remainedCount
        {
            // Both counts are set in Run, so before Run this is 0 and isDone is already true.
            get { return requestCount - responseCount; }
        }
        public int responseCount { get; internal set; }
        public int requestCount { get; internal set; }

        public ParallelDownloader Add(string _uri, Func<IDlcRequest, string> _callback)
        {
            requestList.Add(new Item()
            {
                uri = _uri,
                callback = _callback,
                responseCallback = _OnResponse,
            });
            return this;
        }

        public ParallelDownloader AutoDispose(bool _enable)
        {
            autoDispose = _enable;
            return this;
        }

        public ParallelDownloader OnEnd(Action<List<string[]>> _oncallback)
        {
            endCallback += _oncallback;
            return this;
        }

        public ParallelDownloader OnEnd(params Action<List<string[]>>[] _oncallbackS)
        {
            for (int i = 0; i < _oncallbackS.Length; i++)
                endCallback += _oncallbackS[i];
            return this;
        }

        public void Run()
        {
            // An empty list sends no requests and ends at once.
            requestCount = requestList.Count;
            responseCount = 0;
            if (requestCount == 0)
            {
                _OnEnd();
                return;
            }
            Item one = null;
            for (int i = 0; i < requestList.Count; i++)
            {
                one = requestList[i];
                // Every request is issued without waiting for the others, so responses can arrive
                // in any order.
                Singleton<DlcManager>.UniqueInstance.Request(one.uri, one.OnResponse);
            }
        }

        void _OnResponse(Item item, IDlcRequest request)
        {
            // The response is counted before its callback runs, so isDone is checked against the
            // updated count.
            responseCount++;

            string error = request.error;

            // The using statement covers only the following if, so the request is disposed right
            // after the item callback.
            using (autoDispose ? request : null)
            if (item.callback != null)
            {
                // The callback's result replaces request.error: it can clear a download error, or
                // report one for a response that downloaded without error.
                error = item.callback(request);
            }

            // Errors are recorded only when an end callback is registered.
            if (!string.IsNullOrEmpty(error) && endCallback != null)
            {
                if (errorList == null)
                    errorList = new List<string[]>();
                errorList.Add(new string[] { item.uri, error });
            }
            // With 3 items, the third response makes responseCount 3, remainedCount 0, and the end
            // fires once.
            if (isDone)
            {
                _OnEnd();
            }
        }

        void _OnEnd()
        {
            // The list is dropped, so this instance cannot be reused.
            requestList = null;

            if (endCallback != null)
            {
                endCallback(errorList);
            }
        }


    }

    /// <summary>
    /// A request that already carries an error: it logs the error when constructed, exposes no
    /// data, isDone stays false, and Run only yields one frame.
    /// </summary>
    public class ErrorRequestTask : IDlcRequestTask, System.IDisposable, IDlcRequest
    {
        public ErrorRequestTask(string error)
        {
            isRunning = false;
            this.error = error;
            Debug.LogError(error);
        }

        public string error { get; protected set; }

        public byte[] bytes{ get { return null; } }

        public string text { get { return string.Empty; } }

        public Texture texture { get { return null; } }

        public AudioClip audioClip { get { return null; } }

        public void Dispose(){}

        public bool isDone { get { return false; } }

        public bool isCancled { get { return false; } }

        public bool isRunning { get; protected set; }

        public void Cancle() { }

        public IEnumerator Run()
        {
            isRunning = true;
            yield return null;
            isRunning = false;
        }
    }

	/// <summary>
	/// Lifecycle shared by request tasks: Run starts the subclass coroutine at most once, and the
	/// subclass ends it by calling _OnEndRun, which tells the agent the task ended and then invokes
	/// endCallback once unless the task was cancelled.
	/// </summary>
	public abstract class RequestTaskBase : IDlcRequestTask, System.IDisposable, IDlcRequest
	{
        public abstract string error { get; }

        public abstract byte[] bytes { get; }

        public abstract string text { get; }

        public abstract Texture texture { get; }

        public abstract AudioClip audioClip { get; }

        public Action<IDlcRequest> endCallback;

        public RequestTaskBase()
        {
            isCancled = false;
            isRunning = false;
            isDone = false;
        }

        public bool isDone { get; protected set; }

        public bool isCancled { get; protected set; }

        public bool isRunning { get; protected set; }



        /// <summary>
        /// A running task is reported to the agent as ended; the cancelled flag then makes
        /// _OnEndRun skip the callback.
        /// </summary>
        public void Cancle()
        {
            if (isRunning)
            {
                Singleton<DlcManager>.UniqueInstance.agent._OnEndTask(this);
            }
            isCancled = true;
            isRunning = false;
        }


        public abstract System.Collections.IEnumerator _ImplRun();

        public IEnumerator Run()
        {
            // A second Run on a running, done or cancelled task logs and returns null instead of
            // an enumerator; a running task is also reported to the agent as ended.
            if (isRunning || isDone || isCancled)
            {
                Debug.LogError("Is Already running.");

                if (isRunning)
                {
					Singleton<DlcManager>.UniqueInstance.agent._OnEndTask(this);
                }
                return null;
            }

            isRunning = true;

            return _ImplRun();
        }


        public abstract void Dispose();

        protected void _OnEndRun()
        {
            // The callback is taken and cleared before anything else, so it runs at most once even
            // if _OnEndRun is reached again.
            var tmpCallback = endCallback;
            endCallback = null;
            isRunning = false;

			Singleton<DlcManager>.UniqueInstance.agent._OnEndTask(this);

            if (tmpCallback == null || isCancled)
                return;
			var origin = tmpCallback.Target;
			// When the delegate's target is a UnityEngine.Object, Unity's overloaded null check is
			// false for a destroyed object, so callbacks into destroyed components are skipped. A
			// null target, as with a static method, is not a UnityEngine.Object, so the callback
			// runs.
			var check = origin is UnityEngine.Object ? origin as UnityEngine.Object != null : true;
			if (check)
				tmpCallback(this);
			
        }
	}

	/// <summary>
	/// Exposes the results of a WWW download; with no WWW, error is empty and bytes are null.
	/// </summary>
	public abstract class RequestTaskViaWwwBase : RequestTaskBase
	{
		public WWW www;

		protected Texture2D _texture;
		protected AudioClip _audioClip;
		protected string _text = string.Empty;

		protected RequestTaskViaWwwBase(){}
		

		public override string error
		{
			get
			{
				if (www == null) return string.Empty;
				return www.error;
			}
		}
		public override byte[] bytes
		{
			get
			{
				if (www == null) return null;
				return www.bytes;
			}
		}
		public override string text
		{
			get
			{
				// The text is decoded from the bytes on first use by Util.DecodeString, given
				// UTF-8 and both UTF-16 byte orders, and cached; an empty result is decoded again
				// on every read.
				if (string.IsNullOrEmpty(_text))
				{
                    _text = Util.DecodeString(www.bytes,
                    System.Text.Encoding.UTF8,
                    System.Text.Encoding.Unicode,
                    System.Text.Encoding.BigEndianUnicode);
				}
				return _text;
			}
		}
		public override Texture texture
		{
			get
			{
				// Texture and audio clip are null whenever the download reported an error;
				// otherwise they are read once from the WWW and cached.
				if (!string.IsNullOrEmpty(error)) return null;
				if (_texture == null && www != null)
				{
					_texture = www.textureNonReadable;
				}
				return _texture;
			}
		}
		public override AudioClip audioClip
		{
			get
			{
				if (!string.IsNullOrEmpty(error)) return null;
				if (_audioClip == null && www != null)
				{
					_audioClip = www.audioClip;
				}
				return _audioClip;
			}
		}


		/// <summary>
		/// Only the cached text and texture are cleared, and only when a WWW is set; clearing
		/// endCallback stops any late completion callback.
		/// </summary>
		public override void Dispose()
		{
			if (www != null)
			{
				_text = string.Empty;
				_texture = null;
			}
			endCallback = null;
		}
	}



	public class RequestTaskViaWww : RequestTaskViaWwwBase
	{
		public RequestTaskViaWww() { }

		public override IEnumerator _ImplRun()
		{
			// Waits for the WWW to finish, one frame at a time.
			yield return www;

			// If the WWW is missing, or the task was stopped or cancelled meanwhile, the WWW is
			// disposed and the coroutine ends without _OnEndRun, so no end callback fires.
			if(www == null || !isRunning || isCancled)
			{
				if (www != null) www.Dispose();
				Dispose();
				yield break;
			}

			// A download error is only logged here; the task still ends normally, and consumers
			// check error.
			if (!string.IsNullOrEmpty(www.error))
			{
                Debug.LogWarning(string.Format("Fail to download {0}. : error:{1}", www.url, www.error));
			}


			isDone = www.isDone;
			_OnEndRun();
		}

	}
}
