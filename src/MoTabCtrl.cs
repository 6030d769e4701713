/*
 * Radio-style tab button. Checking a tab unchecks every other MoTabCtrl found under tabRoot,
 * disables its own button (which Awake set to show the pressed sprite), whitens its label and
 * fires onChecked. Unchecking turns the label light gray and fires onUnChecked. Clicks and the
 * isChecked setter route through SetChecked, and Start applies startsChecked.
 * SetCheckedWhenInactive repeats these steps but scans only tabRoot's direct children and allows a
 * missing button.
 */
using UnityEngine;

public class MoTabCtrl : MonoBehaviour {
	public UnityEngine.Transform	tabRoot;			// unchecked electing workers when this checked
	public bool 					startsChecked;
	public delegate void DelegateCheck();
	public DelegateCheck onChecked;						// callback on checked
	public DelegateCheck onUnChecked;					// callback on unchecked
	UILabel tabLabel;
	public UIImageButton tabImageBtn{get; internal set;}
	bool mChecked = false;
	public bool bStarted = false;
	public bool isChecked
	{
		get{ return mChecked; }
		set{ SetChecked (value); }
	}

	void Awake()
	{
		tabImageBtn = this.GetComponent<UIImageButton>();
		tabImageBtn.disabledSprite = tabImageBtn.pressedSprite;
		
		tabLabel = tabImageBtn.GetComponentInChildren<UILabel>();
		
	}
	
	void Start()
	{
		SetChecked (startsChecked);
		bStarted = true;
	}
	
	protected virtual void SetChecked(bool check)
	{
		// Same-state calls return early, so onChecked and onUnChecked fire only on a real change
		// and already unchecked siblings stay silent.
		if (mChecked == check)
		{
			// nothing to do
			return;
		}
		
		mChecked = check;
		tabImageBtn.isEnabled = !mChecked;
		
		if (mChecked)
		{
			if (tabLabel != null)
			{
				tabLabel.color = FontManager.FontColor.white;
			}
			
			//check other workers
			if (tabRoot)
			{
				// Passing true includes inactive tabs, and the result also contains this tab,
				// hence the identity check below.
				MoTabCtrl[] workers = tabRoot.GetComponentsInChildren<MoTabCtrl>(true);
				foreach(MoTabCtrl w in workers)
				{
					if (w != this)
					{
						w.SetChecked(false);
					}
				}
			}

			if(onChecked != null)
			{
				onChecked();
			}
		}
		else
		{
			if (tabLabel != null)
			{
				tabLabel.color = FontManager.FontColor.lightGray;
			}

			if(onUnChecked != null)
			{
				onUnChecked();
			}
		}
	}

	public void OnClick()
	{
		if(enabled == false)
		{ return; }
		
		isChecked = true;
	}
	
	public void SetCheckedWhenInactive(bool _check)
	{
        if (mChecked == _check)
        {
            // nothing to do
            return;
        }

        mChecked = _check;
		if (tabImageBtn != null) {
			tabImageBtn.isEnabled = !mChecked;
		}
        
		if (mChecked)
	    {
			tabLabel.color = FontManager.FontColor.white;
            
            //check other workers
	        if (tabRoot)
	        {
                // Unlike SetChecked, only immediate children of tabRoot are inspected;
                // GetComponent also finds tabs on inactive children.
                for (int i = 0; i < tabRoot.childCount; ++i)
                {
                    MoTabCtrl w = tabRoot.GetChild(i).GetComponent<MoTabCtrl>();
                    if (w != null && w != this)
                    {
                        w.SetChecked(false);
                    }
                }
            }

            if(onChecked != null)
	        {
		        onChecked();
	        }
        }
        else
        {
			tabLabel.color = FontManager.FontColor.lightGray;

            if(onUnChecked != null)
            {
                onUnChecked();
            }
        }
    }
}
