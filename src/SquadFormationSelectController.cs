/*
 * Switches the squad screen among four tabs (default, formation, autosub and order) and resets
 * their controllers. SetActivePanel takes a tab name, shows that tab's panel and highlights its
 * button, and hides and un-highlights the other three. The four press handlers only pass fixed
 * names to it. The default tab is not deactivated but faded and pushed back in z.
 * OnResetAllFormation resets the formation, formation list, autosub and order controllers in that
 * order and logs any that is missing.
 */
using UnityEngine;
using System;
using F1Logger;

public class SquadFormationSelectController : MonoBehaviour
{
	public UIPanel     DefaultDownPanel;
	
	public GameObject 	AutosubPanel;
	public GameObject 	OrderDownPanel;
	public GameObject	FormationPanel;	
	public GameObject	FormationPressPanel;
	
	public UIImageButton	DefaultButtonBack;
	public UIImageButton	FormationButtonBack;
	public UIImageButton	AutosubButtonBack;
	public UIImageButton	OrderButtonBack;
	
	public SquadFormationMgr			pFormationController;
	public FormationListController		pFormationListController;
	public SquadAutosubOrderController	pAutosubOrderController;
	public SquadAutosubController		pAutosubController;
	public SquadOrderTapController		pOrderController;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	
	/// <summary>
	/// Picks a tab button's three sprites by its object name. Button_2_Formation and Button_4_Order
	/// have their own sprite sets; any other button gets the generic tab set. A selected button
	/// shows the select sprite in every state with a white label. An unselected one gets separate
	/// normal, over and select sprites with a light gray label.
	/// </summary>
	protected virtual void SetTopMenuButtonImage(bool isOn, ref UIImageButton ImageButton)
	{
		// Expects a UILabel under the button, because both branches set its color.
		UILabel label = ImageButton.gameObject.GetComponentInChildren<UILabel>();
		if(isOn == true)
		{
			if(ImageButton.gameObject.name == "Button_2_Formation")
			{
				ImageButton.hoverSprite 	= "formation tap_formation-select";
				ImageButton.pressedSprite 	= "formation tap_formation-select";
				ImageButton.normalSprite 	= "formation tap_formation-select";
			}			
			else if(ImageButton.gameObject.name == "Button_4_Order")
			{
				ImageButton.hoverSprite 	= "formation tap_order-select";
				ImageButton.pressedSprite 	= "formation tap_order-select";
				ImageButton.normalSprite 	= "formation tap_order-select";
			}			
			else
			{
				ImageButton.hoverSprite 	= "formation tap-select";
				ImageButton.pressedSprite 	= "formation tap-select";
				ImageButton.normalSprite 	= "formation tap-select";
			}	
			
			label.color = new Color(1.0f,1.0f,1.0f);
		}
		else
		{
			if(ImageButton.gameObject.name == "Button_2_Formation")
			{
				ImageButton.hoverSprite 	= "formation tap_formation-over";
				ImageButton.pressedSprite 	= "formation tap_formation-select";
				ImageButton.normalSprite 	= "formation tap_formation";
			}			
			else if(ImageButton.gameObject.name == "Button_4_Order")
			{
				ImageButton.hoverSprite 	= "formation tap_order-over";
				ImageButton.pressedSprite 	= "formation tap_order-select";
				ImageButton.normalSprite 	= "formation tap_order";
			}	
			else
			{
				ImageButton.hoverSprite 	= "formation tap-over";
				ImageButton.pressedSprite 	= "formation tap-select";
				ImageButton.normalSprite 	= "formation tap";
			}
			label.color = new Color(0.8509804f,
									0.8588235f,
									0.8705882f);
		}
		ImageButton.UpdateImage();
	}
	
	/// <summary>
	/// WithoutPanel names the one tab to show. Each of the four blocks shows or hides its own panel
	/// on its own, so any other string, e.g. "none", hides all four.
	/// </summary>
	protected virtual void SetActivePanel(string WithoutPanel)
	{
		
		if(WithoutPanel != "default")
		{
			FormationPanel.SetActive(false);
			// The default panel stays active. Hidden, it gets alpha 0 and z 20; selected, it gets
			// alpha 1 and z -12. FormationPanel is toggled along with it.
			DefaultDownPanel.alpha = 0;
			
			Vector3 DefaultVec = DefaultDownPanel.transform.localPosition;
			DefaultVec.z = 20;
			DefaultDownPanel.transform.localPosition = DefaultVec;
			SetTopMenuButtonImage(false,ref DefaultButtonBack);
		}
		else if(WithoutPanel == "default")
		{
			FormationPanel.SetActive(true);
			DefaultDownPanel.alpha = 1;
			Vector3 DefaultVec = DefaultDownPanel.transform.localPosition;
			DefaultVec.z = -12;
			DefaultDownPanel.transform.localPosition = DefaultVec;
			SetTopMenuButtonImage(true,ref DefaultButtonBack);
		}
		
		if(WithoutPanel != "formation")
		{
			FormationPressPanel.SetActive(false);
			SetTopMenuButtonImage(false,ref FormationButtonBack);
		}	
		else if(WithoutPanel == "formation")
		{
			FormationPressPanel.SetActive(true);
			SetTopMenuButtonImage(true,ref FormationButtonBack);
		}
			
		
		if(WithoutPanel != "autosub")
		{
			AutosubPanel.SetActive(false);
			SetTopMenuButtonImage(false,ref AutosubButtonBack);
		}	
		else if(WithoutPanel == "autosub")
		{
			AutosubPanel.SetActive(true);
			// The autosub controller is reset every time this tab is selected.
			pAutosubController.Reset();
			SetTopMenuButtonImage(true,ref AutosubButtonBack);
		}

		
		if(WithoutPanel != "order")
		{
			OrderDownPanel.SetActive(false);
			SetTopMenuButtonImage(false,ref OrderButtonBack);
		}	
		else if(WithoutPanel == "order")
		{
			OrderDownPanel.SetActive(true);
			SetTopMenuButtonImage(true,ref OrderButtonBack);
		}

     
	}
	
	public void OnDefaultPress()
	{
		SetActivePanel("default");
	}
	
    public 	void OnFormationPress()
	{
		SetActivePanel("formation");	
	}
	
	public void OnAutosubPress()
	{
		SetActivePanel("autosub");	
	}
	
	public void OnOrderPress()
	{
		SetActivePanel("order");	
	}
	
	public void SwitchFormationLight(PlayerFormationClickLightMessage Data)
	{
		pFormationController.SwitchFormationLight(Data);
	}
	
	/// <summary>
	/// SendMessage reaches every component on the formation manager's object that defines
	/// SwitchAllFormationLight, not just the manager.
	/// </summary>
	public void SwitchAllFormationLight()
	{
		pFormationController.SendMessage("SwitchAllFormationLight");
	}
	
	/// <summary>
	/// Missing controllers are logged and skipped. The formation list resets with false. An
	/// exception thrown out of any step is logged and skips the steps after it.
	/// </summary>
	public void OnResetAllFormation()
	{
		try
		{
			if(pFormationController == null)
			{
				Logger.Log("pFormationController is Null");
			}
			else
			{
				pFormationController.Reset();
			}

			if(pFormationListController == null)
			{
				Logger.Log("pFormationListController is Null");
			}
			else
			{
				pFormationListController.Reset(false);
			}
		
			OnResetAllAutosub();
			OnResetOrder();
		}
		catch(Exception ex)
		{
			Debug.Log("EXCEPTION " + ex);
		}
	}
	
	/// <summary>
	/// Resets the autosub order controller, then the autosub controller; a missing one is logged
	/// and skipped.
	/// </summary>
	public void OnResetAllAutosub()
	{
		if(pAutosubOrderController == null)
		{
			Logger.Log("pAutosubOrderController is Null");
		}
		else
		{
			pAutosubOrderController.Reset();
		}
		
		if(pAutosubController == null)
		{
			 Logger.Log("pAutosubController is Null");
		}
		else
		{
			pAutosubController.Reset();
		}
	}
	
	/// <summary>
	/// Unlike the other resets, a missing order controller is skipped without logging.
	/// </summary>
	public void OnResetOrder()
	{
		if(pOrderController != null)
		{
			pOrderController.SetData();
		}
	}
}
