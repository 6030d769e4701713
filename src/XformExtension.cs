/*
 * Adds Transform helpers for visiting, clearing and resizing child lists, for building a name path
 * up through the parents, and for changing one local position or scale component. Removal always
 * takes the first child and unparents it before Destroy. Destroy is deferred, so without the
 * unparenting the child count would not drop inside the loop.
 */
using UnityEngine;
using System;

public static class XformExtension
{
	public static void VisitChildren( this Transform _parent, Action<Transform> _action )
	{
		for( int i=0; i<_parent.childCount; ++i )
		{
			_action( _parent.GetChild(i) );
		}
	}
	
	/// <summary>
	/// Each row of the range array is a half-open child index range. For {{0,2},{5,6}} it visits
	/// children 0, 1 and 5.
	/// </summary>
	public static void VisitChildren( this Transform _Parent, int [,] _rangeS , Action<Transform> _action )
	{
		if( _rangeS.GetLength(1) != 2 )
			throw new InvalidOperationException(" ranges must be [,2]");

		for( int i=0; i< _rangeS.GetLength(0); ++i )
		{
			for( int j=_rangeS[i,0]; j< _rangeS[i,1]; ++j )
			{
				_action( _Parent.GetChild(j) );
			}
		}
	}

	public static void RemoveChildren( this Transform _Parent )
	{
		Transform childTransform = null;
		while( _Parent.childCount != 0 )
		{
			childTransform = _Parent.GetChild(0);
			childTransform.parent = null;
			UnityEngine.Object.Destroy( childTransform.gameObject );
		}
	}

	public static void ResizeChildren( this Transform _Parent , int _size , GameObject _prefab )
	{
		GameObject tempObject;

		// Growing
		while( _Parent.childCount < _size )
		{
			// Each clone takes the prefab's name, dropping the suffix Instantiate would add.
			tempObject = UnityEngine.Object.Instantiate(_prefab) as GameObject;
			tempObject.name = _prefab.name;
			
			Util.AddChildWithLocality( _Parent, tempObject.transform );
		}
		
		// Shrink
		Transform childTransform = null;
		// Shrinking removes from the front, so the last _size children remain.
		while( _Parent.childCount > _size )
		{
			childTransform = _Parent.GetChild(0);
			childTransform.parent = null;
			UnityEngine.Object.Destroy( childTransform.gameObject );
		}		
	}
	
	public static void ResizeChildren( this Transform _Parent, int _size )
	{
		// The first child serves as the template, so the parent must have at least one child.
		_Parent.ResizeChildren( _size, _Parent.GetChild(0).gameObject );
	}
	
	public static void SendMessageToChildren( this Transform _parent, string _funcName, string _arg)
	{
		_parent.VisitChildren((child) => { child.SendMessage(_funcName,_arg); } );
	}

	public static string GetPath( this Transform _xform , int _depth )
	{
		string path = string.Empty;

		Transform iterateXform = _xform;
		// Walks up _depth+1 levels and puts the nearest name last. For C under B with depth 1, it
		// returns /B/C. The parent chain must be at least that deep.
		for( int i=0; i<_depth+1; ++i )
		{
			path = "/" + iterateXform.name + path;
			iterateXform = iterateXform.parent;
		}

		return path;
	}

	public static void MoveLocalPostion( this Transform _xform , Vector3 _move )
	{
		// localPosition returns a copy, so the value is edited and then written back.
		Vector3 temp = _xform.localPosition;
		temp += _move;
		_xform.localPosition = temp;
	}

	public static void SetLocalPositionX( this Transform _xform , float _x )
	{
		Vector3 temp = _xform.localPosition;
		temp.x = _x;
		_xform.localPosition = temp;
	}

	public static void SetLocalPositionY( this Transform _xform , float _y )
	{
		Vector3 temp = _xform.localPosition;
		temp.y = _y;
		_xform.localPosition = temp;
	}

	public static void SetLocalPositionZ( this Transform _xform , float _z )
	{
		Vector3 temp = _xform.localPosition;
		temp.z = _z;
		_xform.localPosition = temp;
	}
	
	public static void SetLocalScaleY( this Transform _xform , float _y )
	{
		Vector3 temp = _xform.localScale;
		temp.y = _y;
		_xform.localScale = temp;		
	}

	public static void ResetLocal( this Transform xform )
	{
		xform.localScale = Vector3.one;
		xform.localRotation = Quaternion.identity;
		xform.localPosition = Vector3.zero;
	}
}
