/*
 * Rotates the finance widget's sponsor panels on a timer and keeps the title matched to the panel
 * shown. Update rolls left/down every four seconds unless the pointer hovers over the widget.
 * FinanceWidget_UI_Item also calls OnClickMoveItem when a drag is released, and each call resets
 * the timer. curType follows the panel in view so that SetTitle can pick its string id.
 */
using UnityEngine;

public class FinanceWidget_UI_Controller : MonoBehaviour
{
    private FinanceSponsorInfo.E_TYPE           curType     = FinanceSponsorInfo.E_TYPE.TV_RIGHT;   // 재정 타입 첫번째는 TV 오른쪽

    [SerializeField] public  RollingObject_UI_Controller    rollingController = null;               // 다음 재정 위젯으로 넘어가게 하는 UI컨트롤러
    [SerializeField] private UILabel                        labelTitle = null;                      // 타이틀 라벨

    private const    float                      rollingTime = 4f;                       // 롤링 되는 시간
    /// <summary>
    /// Reset to the full four seconds on every roll, whether automatic or from a swipe.
    /// </summary>
    private          float                      remainRollingTIme = rollingTime;        // 롤링이 남은 시간

    private          bool                       fMouseOver = false;                     // 마우스 오버체크

    void Start()
    {
        SetTitle();
    }

    void Update()
    {
        if (fMouseOver == false)
        {
            remainRollingTIme -= Time.deltaTime;

            if (remainRollingTIme < 0f)
            {
                OnClickMoveItem(RollingObject_UI_Controller.E_DIRECTION.LEFT_DOWN);
            }
        }
    }

    void OnHover(bool _isOver)
    {
        fMouseOver = _isOver;
    }

    public void OnClickMoveItem(RollingObject_UI_Controller.E_DIRECTION _eDirection)
    {
        OnClickMoveItem(_eDirection, false);
    }

    public void OnClickMoveItem(RollingObject_UI_Controller.E_DIRECTION _eDirection, bool bReset)
    {
        remainRollingTIme = rollingTime;
        rollingController.Rolling(_eDirection, bReset);

        // A reset roll only moves the strip back into place, so the current type and title stay
        // unchanged.
        if (bReset == false)
        {
            if (_eDirection == RollingObject_UI_Controller.E_DIRECTION.LEFT_DOWN)
            {
                // Moves to the next type; the range passed to CircleIndex spans TV_RIGHT through
                // EQUIPMENT_SPONSOR.
                curType = (FinanceSponsorInfo.E_TYPE)Util.CircleIndex((int)curType + 1, (int)FinanceSponsorInfo.E_TYPE.TV_RIGHT, (int)FinanceSponsorInfo.E_TYPE.EQUIPMENT_SPONSOR);
            }
            else if (_eDirection == RollingObject_UI_Controller.E_DIRECTION.RIGHT_UP)
            {
                curType = (FinanceSponsorInfo.E_TYPE)Util.CircleIndex((int)curType - 1, (int)FinanceSponsorInfo.E_TYPE.TV_RIGHT, (int)FinanceSponsorInfo.E_TYPE.EQUIPMENT_SPONSOR);
            }

            SetTitle();
        }
    }
    
    void SetTitle()
    {
        // Indexed by the integer value of curType; slot 0 holds 0.
        int[] nTitleId = { 0, 40016, 40017, 40018 };
        labelTitle.stringId = nTitleId[(int)curType];
    }
}
