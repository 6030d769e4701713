/*
 * Building popup: closing only deactivates its GameObject, and SetBuildingSprite maps three
 * building names to one sprite, leaving the sprite unchanged for any other label.
 */
using UnityEngine;

public class IndividualPopup : MonoBehaviour 
{
	public UILabel labelBuildingName;
	public UISprite spriteBuilding;

	void Start () 
	{
	
	}
	void Update () 
	{
	
	}

	void SetBuildingSprite()
	{
		switch (labelBuildingName.text)
		{
		case "BuildingName1":
			spriteBuilding.spriteName = "popup_coach's house";
			break;
		case "BuildingName2":
			spriteBuilding.spriteName = "popup_coach's house";
			break;
		case "BuildingName3":
			spriteBuilding.spriteName = "popup_coach's house";
			break;
		}
	}

	public void OnClosePopup()
	{
		this.gameObject.SetActive(false);
	}
}
