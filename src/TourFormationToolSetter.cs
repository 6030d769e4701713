/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class TourFormationToolSetter : MonoBehaviour
{
    #region Variable
    #endregion

    #region MonoBehaviour

	void Start ()
    {
	}
	
	void Update ()
    {
	}
	#endregion
}
