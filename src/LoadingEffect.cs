/*
 * Blocks NGUI input for as long as the effect exists. Start disables input, parents the object
 * under the Anchor's UIAnchor when one is found, and fixes its scale, the camera clip planes and
 * its depth; it then forces a collection. OnDestroy restores input.
 */
using UnityEngine;
using System; // use IntPtr

public class LoadingEffect : MonoBehaviour
{
    private void Start()
    {
        Util.EnableInputForNGUI(false);

        // Anchor 에 붙여준다.
        GameObject anchorObject = GameObject.Find("Anchor");
        UIAnchor anchor = anchorObject != null ? anchorObject.GetComponent<UIAnchor>() : null;
        if (anchor != null)
        {
            transform.parent = anchor.transform;
        }

        transform.localScale = Vector3.one;

        // 보이는 위치 지정.
        Camera cam = Camera.main;
        if (cam == null)
        {
            cam = (Camera)UnityEngine.Object.FindObjectOfType(typeof(Camera));
        }

        cam.nearClipPlane = -3.5f;
        cam.farClipPlane = 0.5f;

        transform.localPosition = new Vector3(0, 0, -1200);

        GC.Collect();
    }

    void OnDestroy()
    {
        Util.EnableInputForNGUI(true);
    }
}
