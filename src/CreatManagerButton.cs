using UnityEngine;

/// <summary>
/// Forwards the click by message to the scene object, so the receiver must define
/// OnCreateManagerButtonClicked.
/// </summary>
public class CreatManagerButton : MonoBehaviour
{
	public GameObject CreateManagerScene;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    void OnClick()
    {
        CreateManagerScene.SendMessage("OnCreateManagerButtonClicked");
    }
}
