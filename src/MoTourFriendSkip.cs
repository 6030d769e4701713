/*
 * A skip row in the friend list: pressing shows its highlight and releasing hides it. A click runs
 * clickCallback if set, and Reset clears the highlight.
 */
using UnityEngine;
using System;

public class MoTourFriendSkip : MonoBehaviour {
	[SerializeField] private float _height;
	[SerializeField] private GameObject _highlight;

	public Action clickCallback;

	public float height {
		get {
			return _height;
		}
	}

	public void Reset() {
		_highlight.SetActive(false);
	}

	private void OnClick() {
		if (clickCallback != null) {
			clickCallback();
		}
	}

	private void OnPress(bool pressed) {
		_highlight.SetActive(pressed);
	}
}
