/*
 * Records the draggable panel's starting position in Start and springs the panel back to it each
 * time this object is enabled again.
 */
using UnityEngine;

public class MoRepositionDraggablePanel : MonoBehaviour 
{
	public UIDraggablePanel	draggablePanel;
	Vector3					originPos;

	bool isStarted;

	public float strength = 8f;

	void Awake()
	{
		isStarted = false;
	}

	void Start () 
	{
		originPos = draggablePanel.transform.localPosition;

		isStarted = true;
	}

	void OnEnable()
	{
		// On the first enable OnEnable runs before Start, so there is no stored position yet and
		// the spring is skipped.
		if(false == isStarted)
		{
			return;
		}

		SpringPanel.Begin( draggablePanel.gameObject, originPos, strength );
	}
}
