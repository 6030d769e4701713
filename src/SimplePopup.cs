/*
 * Sets the text of a popup's content label.
 */
using UnityEngine;

public class SimplePopup : MonoBehaviour
{
	public UILabel	labelContents;
	
	public int nStringID;

	void Start()
	{
		
	}

	void Update()
	{
		
	}
	
	public void SetContents( string strContents )
	{
		labelContents.text = strContents;
	}
}
