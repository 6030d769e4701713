/*
 * Groups several independent UI helpers. GameUiRoot gives the UI root a fixed virtual height and
 * shrinks the UI camera's viewport so the virtual width stays between minWidth and maxWidth,
 * rechecking when the aspect ratio changes. The other types resolve local strings through a global
 * string table, show only children near a vertical position, repeat an action from a coroutine,
 * and stack overlays that hide the base UI and take over a back button.
 */
using FiniteStateMachine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
[ExecuteInEditMode]
public class GameUiRoot : MonoBehaviour
{
	/// <summary>
	/// A negative ratio no real screen can have, so the first _AdjustAspectRatio call always
	/// updates the viewport.
	/// </summary>
	const double _invalidAspectRatio = -1d;

	protected UIRoot _root;

	public int baseHeight = 720;
	public float baseWidth
	{
		// This is the screen's width measured in units where the screen is baseHeight tall; with
		// 720 on 1920x1080 it gives 720/1080*1920 = 1280.
		get { return (baseHeight / (float)Screen.height) * Screen.width; }
	}

	public bool autoRefitViewport = true;

	public float minWidth = 1080f;
	public float maxWidth = 1280f;

	[SerializeField] private float _virtualScreenWidth;
	[SerializeField] private float _virtualScreenHeight;

	public float VirtualScreenWidth
	{
		get { return _virtualScreenWidth; }
	}

	public float VirtualScreenHeight
	{
		get { return _virtualScreenHeight; }
	}


	protected double _cachedAspectRatio = _invalidAspectRatio;

	[SerializeField] private bool allowMultiTouch;

	void Awake()
	{
		_root = GetComponent<UIRoot>();
		if (_root == null)
			_root = gameObject.AddComponent<UIRoot>();

		_root.manualHeight = baseHeight;
		_root.scalingStyle = UIRoot.Scaling.FixedSize;
		_root.minimumHeight = baseHeight;
		_root.maximumHeight = int.MaxValue;
	}

	
	void Start()
	{
		_root.GetComponentInChildren<UICamera>().allowMultiTouch = allowMultiTouch;
		_AdjustAspectRatio();
	}

	void Update()
	{
		if (autoRefitViewport == false)
			return;

		_AdjustAspectRatio();
	}

	void _AdjustAspectRatio()
	{
		double currAspect = Screen.width / (double)Screen.height;

		// Returns before caching the ratio when there is no UICamera child, so the check repeats
		// on the next call.
		if (gameObject.GetComponentInChildren<UICamera>() == null)
			return;

		// A difference no larger than float.Epsilon counts as unchanged, so only an actual ratio
		// change reaches _UpdateCameraViewport.
		if (Math.Abs(currAspect - _cachedAspectRatio) <= float.Epsilon)
			return;

		_cachedAspectRatio = currAspect;
		_UpdateCameraViewport();
	}

	void _UpdateCameraViewport()
	{
		float x = 0f, y = 0f, width = 1f, height = 1f;

		_virtualScreenWidth = baseWidth;
		_virtualScreenHeight = baseHeight;

		// When the screen is too narrow, the virtual width is kept at minWidth and the viewport
		// shrinks vertically. On 1440x1080, baseWidth is 960, so screenHeight = 810, y = 45/810 ≈
		// 0.056 and height ≈ 0.889, giving a 1080x810 virtual screen.
		if (_virtualScreenWidth < minWidth - float.Epsilon)
		{
			float screenHeight = minWidth / Screen.width * Screen.height;

			y = (screenHeight - baseHeight) * 0.5f / screenHeight;
			height = baseHeight / screenHeight;

			_virtualScreenWidth = minWidth;
			_virtualScreenHeight = screenHeight;
		}
		else if (_virtualScreenWidth > maxWidth + float.Epsilon)
		{
			// When the screen is too wide, a centred viewport of maxWidth is used. On 2560x1080,
			// baseWidth ≈ 1706.7, so x = 0.125 and width = 0.75, while the virtual size stays
			// baseWidth by 720.
			x = (baseWidth - maxWidth) * 0.5f / baseWidth;
			width = maxWidth / baseWidth;
		}

		var camera = gameObject.GetComponentInChildren<UICamera>();
		camera.camera.rect = new Rect(x, y, width, height);
	}

	public Vector2 GetVirtualScreenDelta(Vector2 _delta)
	{
		// Scales a pixel delta into virtual units using the size last computed by
		// _UpdateCameraViewport.
		return new Vector2()
		{
			x = _delta.x / Screen.width * _virtualScreenWidth,
			y = _delta.y / Screen.height * _virtualScreenHeight,
		};
	}

	public Vector2 GetVirtualMousePosition()
	{
		Vector2 virtualPosition = Input.mousePosition;

		// Each axis goes from pixels to 0..1, then to -0.5..0.5, then to virtual units, so the
		// screen centre maps to (0,0).
		virtualPosition.x /= Screen.width;
		virtualPosition.x -= 0.5f;
		virtualPosition.x *= _virtualScreenWidth;

		virtualPosition.y /= Screen.height;
		virtualPosition.y -= 0.5f;
		virtualPosition.y *= _virtualScreenHeight;

		return virtualPosition;
	}
}

[Serializable]
public class LocalStringItem
{
	public int globalId;
	public string @string;
	public string desc;
}


public class LocalStringTableAdapter : MonoBehaviour, ILocalStringTable
{
	[SerializeField] protected List<LocalStringItem> _LocalStringTable;

	#region ILocalStringTable implements
	List<LocalStringItem> ILocalStringTable.Items { get {return _LocalStringTable;} }

	public string LocalString( int _localId )
	{
		// _localId is a list position, not a global id; an index outside the list throws.
		int globalId = _LocalStringTable[ _localId ].globalId;
		return StringTable.Get( globalId );
	}
	public string LocalString(string _desc)
	{
		// Returns the cached @string, not a fresh lookup, and an empty string when no entry has
		// that desc.
		LocalStringItem item = _LocalStringTable.Find(( _item ) => _item.desc == _desc);
		return item == null ? string.Empty : item.@string;
	}


	protected void _InitTable()
	{
		StringTable stringTable = Singleton<StringTable>.UniqueInstance;

		for ( int i = 0; i < _LocalStringTable.Count; ++i )
		{
			var item = _LocalStringTable[ i ];
			// Entries with global id 0 keep whatever @string was serialized.
			if ( item.globalId == 0 )
				continue;
			item.@string = stringTable.GetString( item.globalId );
		}
	}
	#endregion ILocalStringTable implements

}

public class MoDragItemClipper : MonoBehaviour
{
	[SerializeField] private float _extend;
	private Transform xform;

	public List<Transform> ignoreList = new List<Transform>();

	void Awake()
	{
		xform = transform;
	}
	
	void Update()
	{
		// This is the world origin in local space. Each frame, children whose local y lies within
		// _extend of it are activated and the rest are deactivated, except those in ignoreList.
		Vector3 center = xform.InverseTransformPoint(0f, 0f, 0f);

		for (int i = 0; i < xform.childCount; ++i)
		{
			Transform child = xform.GetChild(i);

			if (ignoreList.Contains(child) == true)
				continue;

			if (Mathf.Abs(center.y - child.localPosition.y) < _extend)
				child.gameObject.SetActive (true);
			else
				child.gameObject.SetActive (false);
		}

	}
}
/// <summary>
/// Repeats Action in a coroutine on the given MonoBehaviour, waiting between calls with the
/// instruction from its yield delegate.
/// </summary>
public class MonoAgentlet
{
	private MonoBehaviour _Monobehaviour;
	private Func<YieldInstruction> _YieldDelegate;

	internal MonoAgentlet(MonoBehaviour _mono, Func<YieldInstruction> _yield)
	{
		this._Monobehaviour = _mono;
		this._YieldDelegate = _yield;
		Active = false;
	}

	public bool Active { get; internal set; }
	public System.Action Action;
	private int _Generation;

	public static MonoAgentlet Create(MonoBehaviour _mono)
	{
		// A null yield waits one frame, so Action runs once per frame.
		return new MonoAgentlet(_mono, _YieldNextFrame);
	}
	public static MonoAgentlet CreateTimePeriodic(MonoBehaviour _mono, float _millieseconds)
	{
		return new MonoAgentlet(_mono, () => new WaitForSeconds(_millieseconds) );
	}

	public void Start()
	{
		if (Active )
			return;

		Active = true;
		// If Start, Stop and Start happen before the first loop resumes, that loop holds 1 while
		// _Generation is 2. It therefore exits instead of running alongside the new loop.
		++_Generation;
		_Monobehaviour.StartCoroutine(_Iterate());
	}
	public void Stop()
	{
		Active = false;
	}

	private IEnumerator _Iterate()
	{
		int generation = _Generation;
		while( Active && generation == _Generation )
		{
			Action();
			yield return _YieldDelegate();
		}
		yield break;
	}
	private static YieldInstruction _YieldNextFrame()
	{
		return null;
	}
}

[System.Serializable]
public class SceneStateChanger
{
	public List<GameObject> uiS = new List<GameObject>();
	public UIEventListener backButtonListener;

	[System.Serializable]
	internal class PopupStack
	{
		[SerializeField] private List<GameObject> list = new List<GameObject>();

		internal void Push(GameObject popup)
		{
			list.Add(popup);
		}

		internal GameObject Peek()
		{
			return list.Count == 0 ? null : list[list.Count - 1];
		}

		internal GameObject Pop()
		{
			if (list.Count == 0)
				return null;

			GameObject item = list[list.Count - 1];
			list.RemoveAt(list.Count - 1);
			return item;
		}

		internal int Count
		{
			get { return list.Count; }
		}
	}

	[SerializeField]       bool[] prevUiAtiveS;
	[SerializeField] private PopupStack overlapperS = new PopupStack();
	private UIEventListener.VoidDelegate prevBackButtonClick;

	
	

	public void OnNotifyActive(GameObject _overlapper, bool fullAndOpaque)
	{
		// For the first overlay, a full and opaque one saves and hides each base object. Any first
		// overlay also points the back button at Restore after keeping its old handler.
		if (overlapperS.Count == 0) {
			if (fullAndOpaque) {
				prevUiAtiveS = new bool[ uiS.Count ];
				for (int i = 0; i < uiS.Count; i ++ )
				{
					if (uiS[i] == null)
						continue;
					prevUiAtiveS[i] = uiS[i].activeSelf;
					uiS[i].SetActive(false);
				}
			} else {
				prevUiAtiveS = null;
			}

			if ( backButtonListener != null ) {
				/* swap */
				prevBackButtonClick = backButtonListener.onClick;
				backButtonListener.onClick = Restore;
			}
		} else if (fullAndOpaque) {
			// A later full, opaque overlay hides only the overlay currently on top.
			overlapperS.Peek ().SetActive (false);
		}

		overlapperS.Push (_overlapper);
	}

	public bool OnNotifyInactive(GameObject _overlapper)
	{
		// Only the top overlay can close itself this way; for any other the method returns false
		// and changes nothing.
		if( overlapperS.Count == 0 || overlapperS.Peek() != _overlapper )
			return false;

		Restore(_overlapper);
		return true;
	}
	
	private void CleanTopTrashes()
	{
		// Unity's null comparison also matches destroyed objects, so entries for popups destroyed
		// elsewhere are dropped.
		while( overlapperS.Count > 0 && overlapperS.Peek() == null )
			overlapperS.Pop();
	}
	private bool _TopCanBeClosed()
	{
		var top = overlapperS.Peek();

		// The player-info popup can refuse to close; a set IsSendAttribute flag is consumed and
		// allows one close.
		if (MoFullMaskPopup<MoPlayerInfoPopup>.hasInstance && MoFullMaskPopup<MoPlayerInfoPopup>.instance.gameObject == top)
		{
			if (MoFullMaskPopup<MoPlayerInfoPopup>.instance.IsSendAttribute)
			{
				MoFullMaskPopup<MoPlayerInfoPopup>.instance.IsSendAttribute = false;
				return true;
			}

			return MoFullMaskPopup<MoPlayerInfoPopup>.instance.CanBeClosed();
		}
		return true;
	}

	public void SaveAttributeRestore(GameObject go)
	{
		Restore(go);
	}

	void Restore(GameObject eventTrigger)
	{
		if (overlapperS.Count == 0)
			return;

		CleanTopTrashes();

		if( overlapperS.Count != 0 )
		{
			if (!_TopCanBeClosed())
			{ 
				// When closing is refused, the triggering object is handed to the popup and the
				// stack stays unchanged.
				MoFullMaskPopup<MoPlayerInfoPopup>.instance.goButtonBack = eventTrigger;
				return;
			}
			
			var top = overlapperS.Pop();
			top.SendMessage("Hide", SendMessageOptions.DontRequireReceiver);
			if (!top.activeSelf) top.SetActive (false);
			CleanTopTrashes();
		}

		if( overlapperS.Count == 0 )
		{
			// With no overlay left, the saved activity states and the original back-button handler
			// are put back.
			if (prevUiAtiveS != null && prevUiAtiveS.Length > 0)
			{
				for( int i = 0; i < uiS.Count; i ++ )
				{
					if (uiS[i] == null)
						continue;
					uiS[i].SetActive( prevUiAtiveS[i] );
				}
				prevUiAtiveS = null;
			}

			if (backButtonListener != null)
			{
				backButtonListener.onClick = prevBackButtonClick;
				prevBackButtonClick = null;
			}
		} else {
			// Otherwise the overlay now on top is reactivated, undoing any hide from a later full,
			// opaque overlay.
			overlapperS.Peek ().SetActive (true);
		}
	}
}
