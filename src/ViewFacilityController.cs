/*
 * Makes a facility texture react to the pointer. Hover dims it to alpha 130/255, and leaving
 * restores full alpha. A click forwards a handler name, chosen from CollideTargetName, to
 * objectMain via SendMessage.
 */
using UnityEngine;

public class ViewFacilityController : MonoBehaviour
{
	public GameObject objectMiddle;
	public GameObject objectMain;
	
	public string CollideTargetName;

	void OnHover(bool isOver)
	{
		if (isOver)
		{
			// Only alpha changes, so the texture's tint is kept.
			UITexture tex = GetComponent<UITexture>();
			Color c = tex.color;
			c.a = 130f / 255f;
			tex.color = c;
		}
		else
		{
			UITexture tex = GetComponent<UITexture>();
			Color c = tex.color;
			c.a = 1f;
			tex.color = c;
		}
	}

	void OnClick()
	{
		string strMethodName = string.Empty;
		
		if (CollideTargetName == "Stadium")
		{
			strMethodName = "OnStadiumClick";
		}
		else if (CollideTargetName == "Business")
		{
			strMethodName = "OnBusinessCenterClick";
		}
		else if (CollideTargetName == "Training")
		{
			strMethodName = "OnTrainingCampClick";
		}
		else if (CollideTargetName == "Media")
		{
			strMethodName = "OnMediaCenterClick";
		}
		else if (CollideTargetName == "Fitness")
		{
			strMethodName = "OnFitnessCenterClick";
		}
		else if (CollideTargetName == "Car")
		{
			strMethodName = "OnCarParkClick";
		}
		else if (CollideTargetName == "Youth")
		{
			strMethodName = "OnYouthClick";
		}
		
		// SendMessage uses its default options here, so objectMain needs a method with the chosen
		// name; an unmatched CollideTargetName sends an empty name.
		objectMain.SendMessage (strMethodName);
	}
}
