/*
 * On start, sets this object's local z to the scene's MoMainbarSetter z, measured in the parent's
 * space, plus z (-30 by default). It keeps x and y, and does nothing when no mainbar exists.
 */
using UnityEngine;

public class MoRelativePosFromMainbar : MonoBehaviour
{
	public float z = -30;
	
	void Start()
	{
		MoMainbarSetter mainbar = FindObjectOfType( typeof( MoMainbarSetter ) ) as MoMainbarSetter;
		
		if (mainbar != null)
		{
			Vector3 localSMainbar = transform.parent.transform.InverseTransformPoint( mainbar.transform.position );
		
			Vector3 oldLocalPos = transform.localPosition;
		
			transform.localPosition = new Vector3(oldLocalPos.x, oldLocalPos.y, localSMainbar.z + z);	
		}
	}
}
