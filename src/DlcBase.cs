/*
 * Loads downloadable textures into UITexture widgets. TextureCache wraps DlcManager requests: it
 * names each texture it receives "@cached" and destroys only textures with that name.
 * DlcTextureUiBase is a component whose id setter cancels any running request and starts a new one
 * for the URI its subclass builds, then applies the result, or the subclass's default texture on
 * failure. Its static helpers do the same for any UITexture without the component.
 * FacilityStadiumUi and FacilitySubUi differ only in which facility table they read the sprite
 * name from.
 */
using UnityEngine;
using Logger = F1Logger.Logger;


public static class TextureCache
{
	public static void Destroy(Texture texture)
	{
		if (texture == null) return;
		
		// The name check keeps shared textures, such as the default loaded from Resources, from
		// being destroyed; only textures set up by _Download carry this name.
		if (texture.name != "@cached") {
			Debug.LogWarning("Destroy non cached texture");
			return;
		}
		
		Object.Destroy(texture);
	}
	
	public static IDlcRequest RequestDlc(string _uri, System.Action<Texture> _callBack)
	{
		// An empty URI reports failure through the callback at once and returns no request, so
		// callers can receive null.
		if (string.IsNullOrEmpty(_uri)){
			_callBack(null);
			return null;
		}
		
		return Singleton<DlcManager>.UniqueInstance.Request(_uri, (_dlcRequest) => _Download(_dlcRequest, _callBack));
	}
	
	public static void Cancle(IDlcRequest _request)
	{
		// Null or finished requests are left alone; a running one is cancelled and then disposed.
		if (_request != null && _request.isRunning){
			_request.Cancle();
			_request.Dispose();
		}
	}

	private static void _Download(IDlcRequest _request, System.Action<Texture> _callBack)
	{
		// The using block disposes the request after the callback has run, on success and on error
		// alike.
		using(_request){
	        if (string.IsNullOrEmpty(_request.error)) {
	            Texture texture = _request.texture;
	            texture.name = "@cached";
	            texture.filterMode = FilterMode.Bilinear;
	            texture.wrapMode = TextureWrapMode.Clamp;
	            _callBack(texture);
	        }
	        else {
	            _callBack(null);
				Debug.Log(_request.error);
	        }
		}
    }
}


public class DlcTextureUiBase : MonoBehaviour
{
	[SerializeField]
	protected UITexture _uiTexture;
	protected Texture _defaultTexture;
	protected bool _lastIsSuccessful = false;
	protected IDlcRequest _dlcRequest;

	public System.Action<bool> onLoadCallback;
	
	/// <summary>
	/// Assigning a new id cancels the running request and starts one for the new URI. Assigning the
	/// current id starts nothing: it re-activates the object, replays the last result through
	/// onLoadCallback, and drops the request reference without cancelling it.
	/// </summary>
	public int id {
		get { return _id; }
		set {
			if (_id != value) {
				_id = value;
				TextureCache.Cancle(_dlcRequest);
				_dlcRequest = TextureCache.RequestDlc(_GetUri(value), _ApplyTexture);
			}
			else{
				gameObject.SetActive(true);

				if(onLoadCallback != null){
					onLoadCallback(_lastIsSuccessful);
				}
				
				_dlcRequest = null;
			}
		}
	}

	/// <summary>
	/// Setting _id to -1 makes the next id assignment, even of the old value, start a new download.
	/// </summary>
	public void Reset(){
		_id = -1;
		_uiTexture.mainTexture = _defaultTexture;
	}

	public UITexture uiTexture { get { return _uiTexture; } }
	public bool isDownloading { get { return _dlcRequest!=null && _dlcRequest.isRunning; } }

	public void Cancle()
	{
		// When no request is running nothing changes; after a cancel, clearing _id lets the same
		// id be requested again.
		if (_dlcRequest!=null && _dlcRequest.isRunning){
			TextureCache.Cancle(_dlcRequest);
			_dlcRequest = null;
			_id = -1;
		}
	}

	protected int _id = -1;
	protected virtual string _GetUri(int _id)            { return null; }
	protected virtual Texture _GetdefaultTexture()       { return null; }

	private void _ApplyTexture(Texture _texture)
	{
		if (this != null){ // 기존에 destroy 되었으면 callback 호출하지 않는다.
			_lastIsSuccessful = _texture != null;
		}
		
		_ApplyDlcUi(_uiTexture, _texture, _defaultTexture, onLoadCallback);
	}

	public static void Cancle(IDlcRequest request)
	{
		if (request!=null && request.isRunning){
			TextureCache.Cancle(request);
		}
	}
	
	protected static void _DestroyDlcUi(UITexture uiTexture, Texture defaultTex)
	{
		Texture texture = uiTexture.mainTexture;
		if (texture != defaultTex) {
			TextureCache.Destroy(texture);
			uiTexture.mainTexture = defaultTex;
		}
	}
	
	protected static void _ApplyDlcUi(UITexture uiTexture, Texture texture, Texture defaultTex, System.Action<bool>onLoadCallback = null)
	{
		if(uiTexture != null) {
			_DestroyDlcUi(uiTexture, defaultTex);
			uiTexture.gameObject.SetActive(true);            
			uiTexture.mainTexture = texture ?? defaultTex;
			uiTexture.MarkAsChanged();        
		}

		if(onLoadCallback != null){
			object o = onLoadCallback.Target;
			// Skips the callback when its target prints as "null", which is how a destroyed Unity
			// object prints, so callbacks bound to destroyed components do not run; callbacks with
			// no target always run.
			if(o == null || o.ToString() != "null"){
				onLoadCallback(texture != null);
			}
		}
	}
	
	protected static IDlcRequest _BuildDlcUi(UITexture uiTexture, string _uri, Texture defaultTex, System.Action<bool>onLoadCallback = null)
	{
		return TextureCache.RequestDlc(_uri, (Texture texture) => _ApplyDlcUi(uiTexture, texture, defaultTex, onLoadCallback));
	}
	
	protected void Awake()
	{
		// A UITexture assigned in the inspector is kept; otherwise one is fetched or added. The
		// default texture is fetched once here and reused by Reset and _ApplyTexture.
		if (_uiTexture == null){
			_uiTexture = gameObject.GetComponent<UITexture>();
			if (_uiTexture == null) _uiTexture = gameObject.AddComponent<UITexture>();
		}
		_defaultTexture = _GetdefaultTexture();

		if (_uiTexture.mainTexture == null){
			_uiTexture.mainTexture = _defaultTexture;
		}
	}
	
	protected void OnDestory()
	{
		_uiTexture = null;
	}
	
	[ContextMenu("Transparent Colored")]
	public void _InitializeUi()
	{
		_uiTexture = gameObject.GetComponent<UITexture>();
		if (_uiTexture == null) _uiTexture = gameObject.AddComponent<UITexture>();
	}
}

public class FacilityStadiumUi : DlcTextureUiBase
{
	protected override string _GetUri(int _id)                      { return GetUri(_id); }
	protected override Texture _GetdefaultTexture()                 { return GetDefaultTexture(); }
	
	public static IDlcRequest Build(UITexture uiTexture, int id, System.Action<bool> onLoadCallback=null)
	{
		return _BuildDlcUi(uiTexture, GetUri(id), GetDefaultTexture(), onLoadCallback);
	}
	
	public static IDlcRequest Build(UITexture uiTexture, string strName, System.Action<bool> onLoadCallback = null)
	{
		return _BuildDlcUi(uiTexture, GetUri(strName), GetDefaultTexture(), onLoadCallback);
	}

	public static void Destroy(UITexture uiTextue)
	{
		_DestroyDlcUi(uiTextue, GetDefaultTexture());
	}

	/// <summary>
	/// Example: a stadium whose sSprite is "Stadium_01" gives "facility/stadium_01.png"; the string
	/// overload below does not lowercase its name.
	/// </summary>
	public static string GetUri(int id)
	{
		TFFacility data = Singleton<TFPermanentData>.UniqueInstance.GetFacilityStadiumInfo(id);

		string returnStr = string.Format("facility/{0}.png", data.sSprite.ToLower());

		return returnStr;
	}

	public static string GetUri(string strName)
	{
		string returnStr = string.Format("facility/" + strName + ".png");

		return returnStr;
	}

	public static Texture GetDefaultTexture()
	{
		return Resources.Load("blank", typeof(Texture)) as Texture;
	}
}

public class FacilitySubUi : DlcTextureUiBase
{
	protected override string _GetUri(int _id)                      { return GetUri(_id); }
	protected override Texture _GetdefaultTexture()                 { return GetDefaultTexture(); }
	
	public static IDlcRequest Build(UITexture uiTexture, int id, System.Action<bool> onLoadCallback=null)
	{
		return _BuildDlcUi(uiTexture, GetUri(id), GetDefaultTexture(), onLoadCallback);
	}
	
	public static IDlcRequest Build(UITexture uiTexture, string strName, System.Action<bool> onLoadCallback = null)
	{
		return _BuildDlcUi(uiTexture, GetUri(strName), GetDefaultTexture(), onLoadCallback);
	}

	public static void Destroy(UITexture uiTextue)
	{
		_DestroyDlcUi(uiTextue, GetDefaultTexture());
	}

	public static string GetUri(int id)
	{
		TFFacility data = Singleton<TFPermanentData>.UniqueInstance.GetFacilitySubInfo(id);

		string returnStr = string.Format("facility/{0}.png", data.sSprite.ToLower());

		return returnStr;
	}

	public static string GetUri(string strName)
	{
		string returnStr = string.Format("facility/" + strName + ".png");

		return returnStr;
	}

	public static Texture GetDefaultTexture()
	{
		return Resources.Load("blank", typeof(Texture)) as Texture;
	}
}
