/*
 * Closes popups with the Escape key. On the key press, every active instance looks at all the
 * others. Only the one with the highest orderNum is removed, after 0.2 seconds; if two share that
 * highest value, both are removed. A popup that is alone goes at once.
 */
using UnityEngine;

public class BackBtnPopup : MonoBehaviour
{
    public byte orderNum = 0;
    public bool canDelete = true;

    void Start()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackBtnPopup[] popups = FindObjectsOfType<BackBtnPopup>();
            if (popups.Length >= 2)
            {
                // Another popup with a higher orderNum keeps this one open. All instances run this
                // check in the same frame, so the delayed destroy lets each of them still see the
                // others.
                bool bLastPopup = true;
                for (int i = 0; i < popups.Length; i++)
                {
                    if (popups[i] == this)
                        continue;

                    if (popups[i].orderNum > orderNum)
                        bLastPopup = false;
                }

                if (bLastPopup)
                    DestroyObjectType(gameObject, 0.2f);
            }
            else
            {
                DestroyObjectType(gameObject, 0f);
            }
        }
    }

    void DestroyObjectType(GameObject go, float fTime)
    {
        // When canDelete is false, the object is only deactivated and the delay is ignored.
        if ( !canDelete ) {
        	go.SetActive (false);
        	return;
        }            

        if (fTime != 0f)
            Destroy(go, fTime);
        else
            Destroy(go);
    }
}
