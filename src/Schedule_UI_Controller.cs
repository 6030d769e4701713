/*
 * Switches the banner strip between notice banners, either at once or with a slide in which the
 * outgoing banner drops to hidePosition and the incoming one rises from there. bannerList is
 * indexed by the integer value of BannerNoticeManager.E_TYPE, and each banner is driven only
 * through SetData and ActionEffect messages.
 */
using UnityEngine;
using System.Collections;

public class Schedule_UI_Controller : MonoBehaviour {

    #region Declare

    [SerializeField]
    GameObject[] bannerList;

    Vector3 hidePosition;

    #endregion

    #region Mono

    void Awake()
    {
        // The strip itself sits at y 97; banners hide 230 units below their resting point.
        this.transform.localPosition = new Vector3(0, 97f, 0);
        hidePosition = new Vector3(0, -230, 0);
    }

    #endregion

    #region Methods

    public void ShowBanner(BannerNoticeManager.E_TYPE _eType)
    {
        for (int i = 0; i < bannerList.Length; ++i)
        {
            // Only the banner whose index equals the type stays active; every banner is snapped to
            // its resting point, refilled and told to play its non-slide effect (false).
            bannerList[i].SetActive(i == (int)_eType);

            // 위치 초기화.
            TweenPosition.Begin(bannerList[i], 0, Vector3.zero);

            // 데이터 셋팅 후 액션 동작. (액션 동작 인자(true, false) <- (슬라이드, 페이드))
            // 슬라이드가 아닌 한점으로 적용될 때는 페이드 동작에 -> 슬라이드는 처음 공지사항 보여질 때만 필요함.
            bannerList[i].SendMessage("SetData", SendMessageOptions.DontRequireReceiver);
            bannerList[i].SendMessage("ActionEffect", false, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void ShowBanner(BannerNoticeManager.E_TYPE _eHide, BannerNoticeManager.E_TYPE _eShow)
    {
        if (_eHide == _eShow)
        {
            // 숨기고 보이는 배너가 같음. 즉, 초기화.
            ShowBanner(_eHide);
        }
        else
        {
            GameObject hideItem = bannerList[(int)_eHide];
            GameObject showItem = bannerList[(int)_eShow];
            // Two different banners swap through a coroutine, so this call returns before the swap
            // finishes.
            StartCoroutine(showNotice(hideItem, showItem));
        }
    }

    IEnumerator showNotice(GameObject hideItem, GameObject showItem)
    {
        showItem.SetActive(false);
        hideItem.SetActive(true);

        TweenPosition.Begin(hideItem, 0f, Vector3.zero);

        // The outgoing banner slides out over 0.5 s and is switched off once a wait of the same
        // length ends.
        TweenPosition.Begin(hideItem, .5f, hidePosition);
        yield return new WaitForSeconds(.5f);
        hideItem.SetActive(false);

        showItem.SetActive(true);
        showItem.SendMessage("SetData", SendMessageOptions.DontRequireReceiver);

        // The incoming banner is placed at the hidden spot before it slides up, and is told to
        // play its slide effect (true).
        TweenPosition.Begin(showItem, 0f, hidePosition);

        TweenPosition.Begin(showItem, 0.5f, Vector3.zero);
        showItem.SendMessage("ActionEffect", true, SendMessageOptions.DontRequireReceiver);
    }
    #endregion
}
