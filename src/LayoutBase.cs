/*
 * Gathers this object's children, skipping inactive ones when hideInactive is set, optionally
 * sorts them, records the first and last, and passes the list to the subclass's _ImplReposition.
 * After that it calls OnReposition and refreshes the scrollbars of any UIDraggablePanel above it.
 * A Reposition before Start is postponed through repositionNow, which Update polls each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LayoutBase : MonoBehaviour
{
	/// <summary>
	/// NameAsc and NameDesc share the values 1 and 2 with the vertical names, so either spelling
	/// reaches the same switch case.
	/// </summary>
	public enum SortMethod
	{
		ByFunc = 0,
		NameVerticalUp = 1, // NameAsc,
		NameVerticalDown = 2, // NameDesc,
		NameAsc = 1, // NameVerticalUp
		NameDesc = 2, // NameVerticalDown
	}

	public Func<Transform, Bounds> OnWidgetBound;

	// if true, ignore inactive object
	public bool hideInactive = true;

	public SortMethod sortMethod;

	public System.Action<LayoutBase> OnReposition;

	public bool repositionNow;

	public bool sorted;

	private System.Comparison<Transform> _Sort = UIGrid.SortByName;

	public Comparison<Transform> SortFunc
	{
		set
		{
			_Sort = value;
			if (value != null)
				sortMethod = SortMethod.ByFunc;
		}
	}

	private bool mStarted;

	public Transform firstItem
	{
		get; internal set; 
	}

	public Transform lastItem
	{
		get; internal set; 
	}

	public bool isStarted { get { return mStarted; } }

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		// if not yet started, wait until after Start() gets called
		if (!mStarted)
		{
			// The flag also makes Update reposition once more on the first frame after Start has
			// run.
			repositionNow = true; return;
		}

		var tr = transform;
		var transformS = new List<Transform>();
		transformS.Capacity = tr.childCount;

		for (int i = 0; i < tr.childCount; ++i)
		{
			Transform child = tr.GetChild(i);
			if (child == null) continue;

			// Skip inactive objects if they aren't to be repositioned
			if (hideInactive && !NGUITools.GetActive(child.gameObject))
				continue;

			transformS.Add(child);
		}

		// sort if requested
		if (sorted)
		{
			switch (sortMethod)
			{
				case SortMethod.ByFunc:
					transformS.Sort(_Sort);
					break;
				case SortMethod.NameAsc:
					transformS.Sort(UIGrid.SortByName);
					break;
				case SortMethod.NameDesc:
					transformS.Sort(_SortByNameDesc);
					break;
			}
		}

		// With no children, firstItem and lastItem keep their earlier values.
		if (transformS.Count > 0)
		{
			firstItem = transformS[0];
			lastItem = transformS[transformS.Count - 1];
		}

		_ImplReposition(transformS);

		// callback method
		if (OnReposition != null)
			OnReposition(this);

		// panel  refresh
		var ourPanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (ourPanel != null)
			ourPanel.UpdateScrollbars(true);
	}

	protected virtual void _ImplReposition(List<Transform> _transformS)
	{
	}

	public static int _SortByNameDesc(Transform left, Transform right)
	{
		// The operands are swapped, which reverses ascending name order.
		return string.Compare(right.name, left.name);
	}
}
