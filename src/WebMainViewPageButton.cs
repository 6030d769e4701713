/*
 * Button component holding a serialized page name, with an empty click handler.
 */
using UnityEngine;

public class WebMainViewPageButton : MonoBehaviour {

	[SerializeField]
	private string		_pageName;
	
	void OnClick () {
	
	}
}
