/*
 * MonoBehaviour with no members, so it adds no behaviour by itself.
 */
using UnityEngine;

public class DontChangeColor : MonoBehaviour
{

}
