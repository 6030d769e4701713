/*
 * Loads a scene additively in a coroutine, finds its root by targetRootName, reparents that root
 * under this object and passes it to postLoadDelegate. The first enable loads only when a
 * MoTabContent on this object has a tab that starts checked. Later enables always try, and skip
 * when a root is already attached. Disabling stops a pending load. With unloadWhenInactive it also
 * deactivates the root and gives it to MoPopupManager.LazyDestory, so the next enable reloads the
 * scene.
 */
using UnityEngine;
using System.Collections;
using System;

public class MoSceneAttacher : MonoBehaviour
{
	public Action<GameObject> postLoadDelegate;

	[SerializeField]
	private string sceneName;

	[SerializeField]
	private string targetRootName;

	[SerializeField]
	private bool unloadWhenInactive;
	
	// private
	private bool isStarted;
	private GameObject loadedSceneRoot;
	private AsyncOperation loadingOperation;

	public GameObject sceneRoot
	{
		get { return this.loadedSceneRoot; }
	}
	
	void Awake()
	{
		this.isStarted = false;
		this.loadedSceneRoot = null;
	}
	
	void OnEnable()
	{	
		if(!this.isStarted)
		{
			this.isStarted = true;
			
			MoTabContent tabContent = GetComponent<MoTabContent>();
			
			if(tabContent != null && tabContent.tabCtrl.startsChecked)
			{
				_LoadScene();
			}
		}
		else
		{
			_LoadScene();
		}
	}
	
	void _LoadScene()
	{
		// already loaded
		if(this.loadedSceneRoot != null)
		{
			return;
		}
		
		StartCoroutine("AsyncLoadScene");
	}

	void OnDisable()
	{
		if(this.loadingOperation != null)
		{
			StopCoroutine("AsyncLoadScene");
			Util.DeleteLoadingEffect();
		}
		
		if(this.unloadWhenInactive && this.loadedSceneRoot)
		{
			UnloadScene();
		}
	}
	
	private IEnumerator AsyncLoadScene()
	{
		// A coroutine stopped by OnDisable leaves its operation here, so a restart waits on that
		// same load instead of starting another.
		if(this.loadingOperation == null)
		{
			this.loadingOperation = Application.LoadLevelAdditiveAsync(sceneName);
		}
		Util.LoadingEffect(0);
		
		while(loadingOperation.isDone == false)
		{
			yield return null;
		}

		this.loadingOperation = null;
		Util.DeleteLoadingEffect();
		AttachSceneRoot();
	}
	
	private void AttachSceneRoot()
	{
		// find & attach unity scene root object under transform
		this.loadedSceneRoot = GameObject.Find(this.targetRootName);
		
		if (this.loadedSceneRoot == null)
		{
			return;
		}
		
		Util.AddChildWithLocality(this.transform, this.loadedSceneRoot.transform);

		// callback
		if (this.postLoadDelegate != null)
		{
			this.postLoadDelegate(this.loadedSceneRoot);
		}
	}

	private void UnloadScene()
	{
		loadedSceneRoot.SetActive(false);
		MoPopupManager.LazyDestory(loadedSceneRoot);

		this.loadedSceneRoot = null;
	}
}
