/*
 * Holds an isDownload flag for a list item, hidden from the Inspector.
 */
using UnityEngine;

public class TextureDownloadListItem : MonoBehaviour {

	[HideInInspector]
	public bool			isDownload 	= false;


}
