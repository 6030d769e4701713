/*
 * Activates only the tab content whose index equals the clicked type, hides the rest, then
 * refreshes the panel if one exists.
 */
using UnityEngine;

public class TabClickReceiver : MonoBehaviour
{
	public GameObject[] tabContents;
	void OnClickTabButton(int type)
	{
		for (int i = 0; i < tabContents.Length; ++i)
		{
			tabContents[i].SetActive(i == type);
		}
		
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		
		if (panel != null)
		{
			panel.Refresh();
		}
	}
}
