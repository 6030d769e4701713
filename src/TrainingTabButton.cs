using UnityEngine;

public class TrainingTabButton : MonoBehaviour {
	
	public GameObject TrainingTabMgr;
	public string strTabButton;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Any value of strTabButton other than "Player" or "Skill" makes the click do nothing.
	/// </summary>
	void OnClick(){
		switch(this.strTabButton)
		{
		case "Player" : 
			TrainingTabMgr.SendMessage("OnPlayerPress");
			break;
		case "Skill" :
			TrainingTabMgr.SendMessage("OnSkillPress");
			break;
		}
	}
}
