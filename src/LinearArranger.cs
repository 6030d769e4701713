/*
 * Moves a set of transforms along one axis at a time. Initialize records each child's bounds,
 * taken from OnCalculateWidgetBound or from NGUI widget bounds scaled by local scale, and sums
 * their sizes per axis. Space methods chain the elements edge to edge with a fixed gap, starting
 * from a min, centre or max pivot. Align methods move every element so its min, centre or max sits
 * on one coordinate. Initialize must run before any Space or Align call, as both read the element
 * array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LinearArranger
{
	private const int _indexX = 0;
	private const int _indexY = 1;
	private const int _indexZ = 2;

	private sealed class Element
	{
		/// <summary>
		/// Measured once at Initialize, relative to the transform's own position, so moving the
		/// element does not change it.
		/// </summary>
		public Bounds bounds;
		public Vector3 initialLocalPosition;
		private Transform _transform;

		public Element(Transform _transform, Bounds _bounds)
		{
			this.initialLocalPosition = _transform.localPosition;
			this.bounds = _bounds;
			this._transform = _transform;
		}

		public Transform transform
		{
			get { return this._transform; }
		}

		public void AlignMin(int _index, float _to)
		{
			Vector3 localPosition = _transform.localPosition;
			// Places the bound edge on _to: with bounds.min.x = -20 and _to = 0, the local x
			// becomes 20.
			localPosition[_index] = _to - bounds.min[_index];
			_transform.localPosition = localPosition;
		}

		public void AlignMid(int _index, float _to)
		{
			Vector3 localPosition = _transform.localPosition;
			localPosition[_index] = _to - bounds.center[_index];
			_transform.localPosition = localPosition;
		}

		public void AlignMax(int _index, float _to)
		{
			Vector3 localPosition = _transform.localPosition;
			localPosition[_index] = _to - bounds.max[_index];
			_transform.localPosition = localPosition;
		}
	}

	public Func<Transform, Bounds> OnCalculateWidgetBound;

	private Element[] _elementS;

	private Vector3 _wholeElementSize;

	private Bounds _wholeBounds;

	private static Bounds CalculateWidgetBound(Transform _xform)
	{
		// Bounds includes local scale
		var bound = NGUIMath.CalculateRelativeWidgetBounds(_xform);
		var localScale = _xform.localScale;
		// Scaling converts the widget's own-space bounds to parent units: a min x of -10 at scale
		// 2 becomes -20.
		bound.min = Vector3.Scale(bound.min, localScale);
		bound.max = Vector3.Scale(bound.max, localScale);
		return bound;
	}

	// Initialize
	public void Initialize(List<Transform> _transformS)
	{
		_elementS = new Element[_transformS.Count];
		_wholeElementSize = Vector3.zero;

		var funcCalculateBound = OnCalculateWidgetBound ?? CalculateWidgetBound;

		for (var i=0; i< _elementS.Length; ++i)
		{
			var element = new Element(_transformS[i], funcCalculateBound(_transformS[i]));
			_elementS[i] = element;
			// Per-axis sum; widths 40 and 60 give an x size of 100.
			_wholeElementSize += element.bounds.size;
		}
	}

	// Terminate
	public void Terminate()
	{
		_elementS = null;
		_wholeElementSize = Vector3.zero;
	}

	public void SpaceFromLeft(float _pivot, float _interSpace)
	{
		SpaceFromMin(_indexX, _pivot, _interSpace);
	}

	public void SpaceFromCenterX(float _pivot, float _interSpace)
	{
		SpaceFromMid(_indexX, _pivot, _interSpace);
	}

	public void SpaceFromRight(float _pivot, float _interSpace)
	{
		SpaceFromMax(_indexX, _pivot, _interSpace);
	}

	public void SpaceFromBottom(float _pivot, float _interSpace)
	{
		SpaceFromMin(_indexY, _pivot, _interSpace);
	}

	public void SpaceFromCenterY(float _pivot, float _interSpace)
	{
		SpaceFromMid(_indexY, _pivot, _interSpace);
	}

	public void SpaceFromTop(float _pivot, float _interSpace)
	{
		SpaceFromMax(_indexY, _pivot, _interSpace);
	}

	public void AlignLeft(float _to)
	{
		AlignMin(_indexX, _to);
	}

	public void AlignCenterX(float _to = 0f)
	{
		AlignMid(_indexX, _to);
	}

	public void AlignRight(float _to)
	{
		AlignMax(_indexX, _to);
	}

	public void AlignBottom(float _to)
	{
		AlignMin(_indexY, _to);
	}

	public void AlignCenterY(float _to)
	{
		AlignMid(_indexY, _to);
	}

	public void AlignTop(float _to)
	{
		AlignMax(_indexY, _to);
	}

	public void SpaceFromMin(int _index, float _pivot, float _interSpace)
	{
		var pivot = _pivot;
		for (var i=0; i<_elementS.Length; ++i)
		{
			var element = _elementS[i];
			element.AlignMin(_index, pivot);
			// The next element starts after this one plus the gap: widths 40 and 60 with gap 10
			// from pivot 0 put the minimums at 0 and 50.
			pivot += element.bounds.size[_index] + _interSpace;
		}
	}

	private void SpaceFromMax(int _index, float _pivot, float _interSpace)
	{
		// Shifts the start back by the full padded length so the last element's max lands on the
		// pivot: 40 + 60 + 10 = 110, so the start is -110.
		_pivot -= _GetSizeWithPadding(_index, _interSpace);
		SpaceFromMin(_index, _pivot, _interSpace);
	}

	private void SpaceFromMid(int _index, float _pivot, float _interSpace)
	{
		// Half the padded length centres the row: a length of 110 gives a start of -55.
		_pivot -= 0.5f * _GetSizeWithPadding(_index, _interSpace);
		SpaceFromMin(_index, _pivot, _interSpace);
	}

	private void SpaceBoth(int _index)
	{
		var pivot1to2 = _elementS[0].bounds.min[_index];
		var pivot2to1 = _elementS[_elementS.Length - 1].bounds.max[_index];
		var trimedWholeElementSize = pivot2to1 - pivot1to2 - _wholeElementSize[_index];
		trimedWholeElementSize /= (_elementS.Length - 1);
		SpaceFromMin(_index, pivot1to2, trimedWholeElementSize);
	}

	private void AlignMin(int _index, float _pivot)
	{
		for (var i=0; i<_elementS.Length; ++i)
		{
			_elementS[i].AlignMin(_index, _pivot);
		}
	}

	private void AlignMax(int _index, float _pivot)
	{
		for (var i=0; i<_elementS.Length; ++i)
		{
			_elementS[i].AlignMax(_index, _pivot);
		}
	}

	private void AlignMid(int _index, float _pivot)
	{
		for (var i=0; i<_elementS.Length; ++i)
		{
			_elementS[i].AlignMid(_index, _pivot);
		}
	}

	private float _GetSizeWithPadding(int _index, float _interSpace)
	{
		// Element sizes plus one gap between each neighbour pair, so n elements have n - 1 gaps.
		return _wholeElementSize[_index] + _interSpace * (_elementS.Length - 1);
	}
}
