using UnityEngine;

public class FriendlyMatchPopUp : MonoBehaviour {

    public GameObject   goFriendlyMatch;
    
	// Use this for initialization
	void Start () 
    {
	    if(goFriendlyMatch == null)
            goFriendlyMatch = GameObject.Find("Social_UI").transform.FindChild("FriendlyMatch").gameObject;
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    private void OnClick()
    {
        goFriendlyMatch.SetActive(true);
    }
}
