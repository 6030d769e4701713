using UnityEngine;

/// <summary>
/// An empty MonoBehaviour with no fields or behaviour.
/// </summary>
public class MatchResultView : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
