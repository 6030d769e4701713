/*
 * A static front end routes popup parenting, showing and hiding through one MoPopupAgent, which is
 * created under the UI anchor on first use. The agent's SceneStateChanger holds the main UI
 * objects and takes the back-button listener from a MoMainbarSetter if one is found. Show and
 * ShowAsFullMask report an active popup, with the flag marking full, opaque ones, and Hide reports
 * an inactive one. Every method except SetMainUi and LazyDestory returns without effect outside
 * play mode, so components running in the editor can call them.
 */
using UnityEngine;
using System.Collections;

public class MoPopupAgent : MonoBehaviour
{
	public SceneStateChanger stateChanger = new SceneStateChanger();

	public void Intialize()
	{
		// backbutton 을 아는 것은 logic part
		MoMainbarSetter mainbar = GameObject.FindObjectOfType( typeof( MoMainbarSetter ) ) as MoMainbarSetter;
		if( mainbar != null )
			stateChanger.backButtonListener = mainbar.backButtonListener;
	}
	
	public void NotifyActive( GameObject popup, bool fullAndOpaque)
	{
		if( popup == null )
		{
			Debug.LogError( "Null can't be attached to MoPopupmanger " );
			return;
		}
		
		stateChanger.OnNotifyActive( popup.gameObject, fullAndOpaque );
	}

	public IEnumerator LazyDestory( GameObject obj )
	{
		// Destruction is put off by one frame, and the object is unparented first so it leaves the
		// hierarchy at once.
		yield return null;			// wait for next frame
		
		if( obj != null )
		{
			obj.transform.parent = null;
			Destroy(obj);
		}
	}
}

public static class MoPopupManager
{
	public static void SetMainUi( params GameObject[] uiS )
	{
		SceneStateChanger changer = agent.stateChanger;
		// Each call replaces the list and skips null entries, so SetMainUi(a, null, b) stores a
		// and b.
		changer.uiS.Clear();
		
		for( int i = 0; i < uiS.Length; ++i )
		{
			if( uiS[i] == null )
				continue;
			
			changer.uiS.Add( uiS[i] );
		}
	}

	public static void Attach( GameObject popup )
	{
		if( Application.isPlaying == false )
			return ;
			
		Util.AddChildWithLocality( agent.transform, popup.transform );
	}
	
	public static void ShowAsFullMask( GameObject popup )
	{
		if( Application.isPlaying == false )
			return ;
			
		_NotifyActivePopup(popup, true);
	}
	
	public static void Show( GameObject popup )
	{
		if( Application.isPlaying == false )
			return ;

		_NotifyActivePopup(popup, false);
	}
	
	public static void Hide( GameObject popup )
	{
		if( Application.isPlaying == false )
			return ;

		agent.stateChanger.OnNotifyInactive(popup);
	}

	public static void Detach( GameObject popup )
	{
		if( Application.isPlaying == false )
			return ;
		
		// change to don't have same parent
		popup.transform.parent = null;
	}
	
	public static void LazyDestory( GameObject obj )
	{
		// Reading agent creates one if none exists, so the branch in practice depends on whether
		// the agent is active. When nQuickTradeScene is nonzero, nothing is destroyed at all.
		if( agent != null && agent.gameObject.activeSelf == true )
		{
			if( MonoSingleton<QuickMenuManager>.UniqueInstance.nQuickTradeScene == 0)
			{
				// The coroutine is started by name, so it can be stopped with StopCoroutine using
				// the same string.
				agent.StartCoroutine("LazyDestory", obj);	
			}

		}
		else
		{
			obj.transform.parent = null;
			GameObject.Destroy(obj);
		}
	}


	
	//-------------------------------------------
	static void _NotifyActivePopup( GameObject popup, bool fullAndOpaque )
	{
		if( popup == null )
		{
			Debug.LogError( "Null can't be attached to MoPopupmanger " );
			return;
		}
		
		agent.NotifyActive( popup.gameObject, fullAndOpaque );
	}

	static private MoPopupAgent _agent;
	static private void _CreateAgent()
	{
		GameObject anchor = Util.GetAnchor().gameObject;
		GameObject agentObject = new GameObject( @"PopupAgent" );
		Util.AddChildWithLocality( anchor.transform, agentObject.transform );
		_agent = agentObject.AddComponent<MoPopupAgent>();
		_agent.Intialize(); 
	}
	
	/// <summary>
	/// The agent is rebuilt whenever the static is null, which includes after Unity has destroyed
	/// it.
	/// </summary>
	static private MoPopupAgent agent
	{
		get
		{
			if( _agent != null )
				return _agent;
			
			_CreateAgent();
			return _agent;
		}
	}

}
