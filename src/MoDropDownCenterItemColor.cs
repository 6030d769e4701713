/*
 * Each frame finds the child nearest the clip center of the parent drag panel, shifted against the
 * panel's current momentum. It colors that child's label with centerColor and the previously
 * focused one with otherColor. The arrow objects show whether at least three rows lie above or
 * below the focused row.
 */
using UnityEngine;
using ArabicSupport;

public class MoDropDownCenterItemColor : MonoBehaviour
{
    public Color centerColor;
    public Color otherColor;

    public GameObject goArrowTop;
    public GameObject goArrowBottom;
    UIDraggablePanel dragPanel;
    GameObject lastCenter;

    void Start()
    {
        dragPanel = this.transform.parent.GetComponent<UIDraggablePanel>();
    }

    void Update()
    {
        Vector4 clip = dragPanel.panel.clipRange;
        Transform ttr = dragPanel.panel.cachedTransform;
        Vector3 center = ttr.localPosition;
        center.x += clip.x;
        center.y += clip.y;
        center = ttr.parent.TransformPoint(center);

        Vector3 offset = center - dragPanel.currentMomentum * (dragPanel.momentumAmount * 0.1f);

        dragPanel.currentMomentum = Vector3.zero;

        float min = float.MaxValue;
        Transform ct = null;
        Transform myTransform = transform;

        int count = myTransform.childCount;
        int nFocusId = 0;
        for (int i = 0; i < count; ++i)
        {
            Transform t = myTransform.GetChild(i);
            float sqrDist = Vector3.SqrMagnitude(t.position - offset);

            // Strict less-than keeps the first child on ties; with no children ct stays null and
            // nothing changes.
            if (sqrDist < min)
            {
                min = sqrDist;
                ct = t;
                nFocusId = i;
            }
        }

        if (ct && ct.gameObject != lastCenter)
        {
            if (lastCenter)
            {
                MoDropDownItemUI lastFocusUi = lastCenter.GetComponent<MoDropDownItemUI>();
                lastFocusUi.labelText.color = otherColor;
            }
            
            lastCenter = ct.gameObject;
            
            MoDropDownItemUI newFocusUi = lastCenter.GetComponent<MoDropDownItemUI>();
            newFocusUi.labelText.color = centerColor;

            // With 10 rows, focus 2 hides the top arrow and shows the bottom one; focus 7 shows
            // the top arrow and hides the bottom one, since 7 < 7 fails.
            goArrowTop.SetActive (nFocusId >= 3);
            goArrowBottom.SetActive (nFocusId < count - 3);
        }
    }
}
