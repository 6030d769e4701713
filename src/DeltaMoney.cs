/*
 * Plain data holder for one value change: which user value changed, by how much, and a mouse
 * position.
 */
using UnityEngine;

public class DeltaMoney {
	public Constant.E_USERINFO_SETTER		eType;
	public int			nDelta;
	public Vector3		mousePosition;
}
