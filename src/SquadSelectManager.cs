/*
 * Drives the tabbed header of the squad list. Each tab press first calls SetActivePanel, which
 * shows the matching title panel and gives its button the selected sprites and a white label,
 * while resetting the other tabs. It then calls SetActivePlayerInfo, which sends the matching
 * message to every child of the player list grid so rows can switch their visible column group.
 * The ETC and statistics panels are optional and skipped when unassigned; the other four must be
 * set.
 */
using UnityEngine;

public class SquadSelectManager : MonoBehaviour {
		
	public GameObject TitlePlayerPanel;
	public GameObject TitleStatisticsPanel;
	public GameObject TitleDefensePanel;
	public GameObject TitleOffensePanel;
	public GameObject TitlePhysicalPanel;
	public GameObject TitleETCPanel;
	
	/// <summary>
	/// Image buttons and their background sprites come in pairs, one pair per tab, and
	/// SetTopMenuButtonImage takes one pair at a time.
	/// </summary>
	public UIImageButton	PlayerButtonBack;
	public UIImageButton	StatisticsButtonBack;
	public UIImageButton	DefenseButtonBack;
	public UIImageButton	OffenseButtonBack;
	public UIImageButton	PhysicalButtonBack;
	public UIImageButton	ETCButtonBack;
		
	public UISprite PlayerButtonBackSprite;
	public UISprite StatisticsButtonBackSprite;
	public UISprite DefenseButtonBackSprite;
	public UISprite OffenseButtonBackSprite;
	public UISprite PhysicalButtonBackSprite;
	public UISprite ETCButtonBackSprite;
	
	/// <summary>
	/// Its children receive the column messages from SetActivePlayerInfo.
	/// </summary>
	public F1GridHelper PlayerListGrid;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Swaps the hover, pressed and normal sprites and the background sprite between the selected
	/// and plain sets. It tints the first child label white or light grey, then calls UpdateImage
	/// so the change shows at once.
	/// </summary>
	protected virtual void SetTopMenuButtonImage(bool isOn, ref UIImageButton ImageButton, ref UISprite ButtonBack)
	{
		UILabel ButtonLabel = ImageButton.gameObject.GetComponentInChildren<UILabel>();
			
		if(isOn)
		{
			ImageButton.hoverSprite = "first tap_select_over";
			ImageButton.pressedSprite = "first tap_select_down";
			ImageButton.normalSprite = "first tap_select";
			ButtonBack.spriteName = "first tap_select";	
			ButtonLabel.color = new Color(1.0f, 1.0f, 1.0f);
		}
		else
		{
			ImageButton.hoverSprite = "first tap_over";
			ImageButton.pressedSprite = "first tap_down";
			ImageButton.normalSprite = "first tap";
			ButtonBack.spriteName = "first tap";	
			ButtonLabel.color = new Color(0.8509804f, 0.85882354f, 0.87058824f);
		}
		
		ImageButton.UpdateImage();
	}

	/// <summary>
	/// WithoutPanel names the one tab to turn on, and every other tab is turned off. An unknown
	/// name turns every assigned tab off.
	/// </summary>
	protected void SetActivePanel(string WithoutPanel)
	{
		if(WithoutPanel != "player")
		{
			TitlePlayerPanel.SetActive(false);
			SetTopMenuButtonImage(false, ref PlayerButtonBack, ref PlayerButtonBackSprite);
		}
		else if(WithoutPanel == "player")
		{
			TitlePlayerPanel.SetActive(true);
			SetTopMenuButtonImage(true, ref PlayerButtonBack, ref PlayerButtonBackSprite);
		}
		
		if(WithoutPanel != "defense")
		{
			TitleDefensePanel.SetActive(false);
			SetTopMenuButtonImage(false, ref DefenseButtonBack, ref DefenseButtonBackSprite);
		}
		else if(WithoutPanel == "defense")
		{
			TitleDefensePanel.SetActive(true);
			SetTopMenuButtonImage(true, ref DefenseButtonBack, ref DefenseButtonBackSprite);
		}
		
		if(WithoutPanel != "offense")
		{
			TitleOffensePanel.SetActive(false);
			SetTopMenuButtonImage(false, ref OffenseButtonBack, ref OffenseButtonBackSprite);
		}
		else if(WithoutPanel == "offense")
		{
			TitleOffensePanel.SetActive(true);
			SetTopMenuButtonImage(true, ref OffenseButtonBack, ref OffenseButtonBackSprite);
		}
		
		if(WithoutPanel != "physical")
		{
			TitlePhysicalPanel.SetActive(false);
			SetTopMenuButtonImage(false, ref PhysicalButtonBack, ref PhysicalButtonBackSprite);
		}
		else if(WithoutPanel == "physical")
		{
			TitlePhysicalPanel.SetActive(true);
			SetTopMenuButtonImage(true, ref PhysicalButtonBack, ref PhysicalButtonBackSprite);
		}

		// These two panels may be left unassigned; their buttons are then left untouched as well.
		if(TitleETCPanel != null)
		{
			if(WithoutPanel != "etc")
			{
				TitleETCPanel.SetActive(false);
				SetTopMenuButtonImage(false, ref ETCButtonBack, ref ETCButtonBackSprite);
			}
			else if(WithoutPanel == "etc")
			{
				TitleETCPanel.SetActive(true);
				SetTopMenuButtonImage(true, ref ETCButtonBack, ref ETCButtonBackSprite);
			}
		}
		
		if(TitleStatisticsPanel != null)
		{
			if(WithoutPanel != "statistics")
			{
				TitleStatisticsPanel.SetActive(false);
				SetTopMenuButtonImage(false, ref StatisticsButtonBack, ref StatisticsButtonBackSprite);
			}
			else if(WithoutPanel == "statistics")
			{
				TitleStatisticsPanel.SetActive(true);
				SetTopMenuButtonImage(true, ref StatisticsButtonBack, ref StatisticsButtonBackSprite);
			}
		}
	}

	/// <summary>
	/// A string with no matching case sends nothing. DontRequireReceiver lets children that lack
	/// the handler ignore the message without an error.
	/// </summary>
	protected void SetActivePlayerInfo(string WithoutColumn)
	{
		Transform Grid = PlayerListGrid.transform;
		for(int i = 0; i < Grid.childCount; i++)
		{
			Transform child = Grid.GetChild(i);
			
			if(WithoutColumn == "player")
				child.gameObject.SendMessage("OnPlayer", SendMessageOptions.DontRequireReceiver);
					
			else if(WithoutColumn == "statistics")
				child.gameObject.SendMessage("OnStatistics", SendMessageOptions.DontRequireReceiver);
			
			else if(WithoutColumn == "defense")
				child.gameObject.SendMessage("OnDefense", SendMessageOptions.DontRequireReceiver);
			
			else if(WithoutColumn == "offense")
				child.gameObject.SendMessage("OnOffense", SendMessageOptions.DontRequireReceiver);

			else if(WithoutColumn == "physical")
				child.gameObject.SendMessage("OnPhysical", SendMessageOptions.DontRequireReceiver);
			
			else if(WithoutColumn == "etc")
				child.gameObject.SendMessage("OnEtc", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Each press handler pairs the header switch with the row switch, using the same key string
	/// for both.
	/// </summary>
	public void OnPlayerPress() {
		SetActivePanel("player");
		SetActivePlayerInfo("player");
	}
	
	public void OnStatisticsPress() {
		SetActivePanel("statistics");
		SetActivePlayerInfo("statistics");
	}
	
	public void OnDefensePress() {
		SetActivePanel("defense");
		SetActivePlayerInfo("defense");
	}
	
	public void OnOffensePress() {
		SetActivePanel("offense");
		SetActivePlayerInfo("offense");
	}
	
	public void OnPhysicalPress() {
		SetActivePanel("physical");
		SetActivePlayerInfo("physical");
	}
	
	public void OnETCPress() {
		SetActivePanel("etc");
		SetActivePlayerInfo("etc");
	}
}
