using UnityEngine;

public class ManagerInfoButton : MonoBehaviour {

    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// NGUI sends OnClick here; the handler takes no action.
    /// </summary>
    void OnClick()
    {

    }

}
