/*
 * Shows a notice that can be closed, with its closed state kept in a static flag, so once closed
 * it starts hidden in every later instance for the rest of the session.
 */
using UnityEngine;
using System.Collections;

public class Schedule_UI_Notice_FailSchedule : MonoBehaviour {

    #region Declare

    static bool SHOW_NOTICE = true;

    [SerializeField]
    GameObject objBody;

    #endregion

    #region Mono

    void Start()
    {
        objBody.SetActive(SHOW_NOTICE);
    }
    #endregion

    #region Unity UI Event

    void OnClickCloseButton()
    {
        SHOW_NOTICE = false;
        StartCoroutine("hideNotice");
    }

    IEnumerator hideNotice()
    {
        // Slides the body 200 units down over 0.5 s, then hides it once a wait of the same length
        // ends.
        TweenPosition.Begin(objBody, 0.5f, new Vector3(0, -200, 0));
        yield return new WaitForSeconds(0.5f);
        objBody.SetActive(false);
    }
    #endregion
}
