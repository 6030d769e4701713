/*
 * Mirrors its own active state onto the masking object, showing it while enabled and hiding it
 * while disabled.
 */
using UnityEngine;

public class MoMarketUIController : MonoBehaviour
{
	[SerializeField] private GameObject maskingObject;
	
	private void OnEnable()
	{
		maskingObject.SetActive(true);
	}
	
	private void OnDisable()
	{
		maskingObject.SetActive(false);
	}
}
