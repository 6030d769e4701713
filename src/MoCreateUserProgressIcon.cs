/*
 * Shows either the over icon and indicator or the number label, and tints that label light blue
 * when over, white otherwise.
 */
using UnityEngine;

public class MoCreateUserProgressIcon : MonoBehaviour {

	public GameObject iconOver;
	public GameObject labelNo;
	public GameObject iconIndicator;

	public void SetOver(bool bOver, bool bShow)
	{
		iconOver.SetActive(bShow);
		iconIndicator.SetActive(bShow);		
		labelNo.SetActive(!bShow);

		UILabel pLabel = labelNo.GetComponent<UILabel>();
		if(pLabel != null)
		{
			if( bOver == true )
			{
				pLabel.color = new Color( 134 / 255f , 193 / 255f , 1);
			}
			else
			{
				pLabel.color = Color.white;
			}
		}
	}
}
