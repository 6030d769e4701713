/*
 * Marked to run in edit mode but defines no members or behaviour.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ChildArranger : MonoBehaviour
{
}
