/*
 * Content page tied to a MoTabCtrl inside a draggable panel: Start registers OnChecked and
 * OnUnChecked on the tab and hides the page unless the tab starts checked. Checking the tab
 * springs the panel to this page's negated x. When that finishes, it re-enables centering, shows
 * the page and calls postChecked. Unchecking hides it when autoInactive is set.
 */
using UnityEngine;

public class MoTabContent : MonoBehaviour {
	public MoTabCtrl tabCtrl;
	public MoTabCtrl.DelegateCheck postChecked;

	UIDraggablePanel contentsPanel;
	MoTabGridCenterOnChild centerOnChild;
	
	public bool autoInactive = true;

	public void MoveCenter() 
	{
		SpringPanel sp = contentsPanel.GetComponent<SpringPanel>();
		if (sp != null)
		{
			sp.target =  Vector3.zero;
			sp.enabled = false;
		}
		
		// Moving by the negated position returns the panel to its origin at once, e.g. from (120,
		// 0, 0) it moves by (-120, 0, 0).
		Vector3 newPos = -contentsPanel.transform.localPosition;
		
		contentsPanel.MoveRelative(newPos);
		this.gameObject.SetActive(true);

		if(postChecked != null)
		{
			postChecked ();
		}
	}
	
	void Start()
	{	
		contentsPanel = NGUITools.FindInParents<UIDraggablePanel>(this.gameObject);
		centerOnChild = contentsPanel.GetComponentInChildren<MoTabGridCenterOnChild>();

		tabCtrl.onChecked = OnChecked;
		tabCtrl.onUnChecked = OnUnChecked;

		if(!tabCtrl.startsChecked)
		{
			this.gameObject.SetActive(false);
		}
		else
		{
			if(postChecked != null)
			{
				postChecked();
			}
		}
	}

	void OnChecked()
	{
		Vector3 pos = this.transform.localPosition;
		SpringPanel sp = SpringPanel.Begin(contentsPanel.gameObject, new Vector3(-pos.x,0,0), 300.0f);
		if(sp && contentsPanel.onDragFinished != null)
		{
			sp.onFinished = () => 
				{
					contentsPanel.onDragFinished();
					// after finish of centering, enable centering
					centerOnChild.EnableCentering = true;
					this.gameObject.SetActive(true);

					if(postChecked != null)
					{
						postChecked ();
					}
				};
		}
	}

	void OnUnChecked()
	{
		if(this.autoInactive)
			this.gameObject.SetActive(false);
	}
}
