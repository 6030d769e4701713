using UnityEngine;

public class GridShadow : MonoBehaviour
{	
	public GameObject goTop;
	public GameObject goBottom;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void CheckScrollBar(float fValue)
	{
		// A scroll value of 1 or more shows only the top shadow, 0 or less only the bottom,
		// anything between shows both.
		if( fValue >= 1 )
		{
			goTop.SetActive( true );
			goBottom.SetActive( false );
		}
		else if( fValue <= 0 )
		{
			goTop.SetActive( false );
			goBottom.SetActive( true );
		}
		else
		{
			goTop.SetActive( true );
			goBottom.SetActive( true );
		}
	}
}
