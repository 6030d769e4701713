/*
 * Swaps a panel between an empty placeholder and its content objects: setting enabled shows the
 * placeholder and hides each content object, or the reverse, and reading it reports the
 * placeholder's state.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using UnityEngine;

[Serializable]
public class EmptyCover
{
	[SerializeField] private GameObject[] nonEmptyS;

	[SerializeField] private GameObject empty;

	public bool enabled
	{
		get
		{
			return empty.activeSelf;
		}
		set
		{
			empty.SetActive(value);
			for (int i = 0; i < nonEmptyS.Length; i++)
			{
				nonEmptyS[i].SetActive(!value);
			}
		}
	}

	[Conditional("UNITY_EDITOR")]
	public void Collect(Transform _xform)
	{
		// The array is sized childCount - 1, so exactly one child may have a name containing
		// "empty" (in any case), and that child becomes the placeholder.
		int nonEmptyCount = _xform.childCount - 1;
		int nonEmptyIndex = 0;
		Regex emptyPattern = new Regex("empty", RegexOptions.IgnoreCase);
		nonEmptyS = new GameObject[nonEmptyCount];
		for (int i = 0; i < _xform.childCount; i++)
		{
			GameObject child = _xform.GetChild(i).gameObject;
			if (emptyPattern.IsMatch(child.name))
			{
				empty = child.gameObject;
			}
			else
			{
				nonEmptyS[nonEmptyIndex] = child;
				nonEmptyIndex++;
			}
		}
	}
}
