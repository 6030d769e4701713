/*
 * While the object is pressed, each drag moves it to the mouse position, converted to coordinates
 * centred on the screen with a further vertical shift of 221. z is fixed at -5.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class PlayerInformation_SkillMover : MonoBehaviour
{

    bool bIsDragging;

    void Start()
    {
        
    }
    void Update()
    {
        
        
    }

    /// <summary>
    /// Only this flag gates OnDrag, so a drag that was not started by a press on this collider
    /// moves nothing.
    /// </summary>
    public virtual void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            bIsDragging = true;
        }else
        {
            bIsDragging = false;
        }
    }
    protected virtual void OnDrag(Vector2 delta)
    {
        if (this.enabled && bIsDragging)
        {

            Vector3 v3MousePos = Input.mousePosition;

            // Shifts the mouse position so the screen centre becomes the origin; y is lowered by a
            // further 221.
            v3MousePos.x -= (Screen.width * 0.5f);
            v3MousePos.y -= (Screen.height * 0.5f + 221);

            Vector3 v3 = NGUIMath.ApplyHalfPixelOffset(v3MousePos, transform.localScale);

            v3.z = -5;

            transform.localPosition = v3;
        
        
        }


    }
}
