using UnityEngine;

/// <summary>
/// Only holds label and sprite references for the row's name and position.
/// </summary>
public class TrainingCommonData : MonoBehaviour {
	
	public UILabel labelPlayerName;
	public UILabel LabelPositionName;
	public UISprite SpritePositionBack;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
