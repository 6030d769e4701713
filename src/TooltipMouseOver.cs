/*
 * Drives a hover tooltip with two timers: an appear time and a disappear time. NGUI hover, click,
 * drag and press messages schedule or cancel them, and Update polls them each frame, filling the
 * tooltip through the overridable InitTooltipData or hiding it. A zero timer means nothing is
 * pending. The disappear time is static, so every instance shares one pending hide, and whichever
 * instance's Update passes it first hides its own tooltip.
 */
using UnityEngine;

public class TooltipMouseOver : MonoBehaviour
{
    public float fAppearTime = 0.5f;			// 툴팁 나타나기까지 걸리는 시간
    public float fDisappearTime = 0.5f;			// 툴팁 사라지기까지 걸리는 시간
    public float fMoveTime = 0.3f;				// 마우스 이동 관련
    protected float fTooltipTime = 0;			// 현재 툴팁 타임
    protected float fMouseMoveTime = 0;
    protected bool bQuickly = false;			// 툴팁이 닫히기 전, 표시할 툴팁이 다와 같다면?
    public bool bMouseMove = false;
    public bool bHoverOut = true;
    /// <summary>
    /// Shared by every instance: the Time.time at which a hide is due, or 0 when none is pending.
    /// </summary>
    public static float fTooltipDisappearTime = 0;
    public TooltipManager goTooltip;

    protected virtual void Awake()
    {

    }

    void Start()
    {

    }

    // 툴팁 시간 초기화
    public virtual void ResetTooltipTime()
    {
        fTooltipTime = 0.0f;
        fTooltipDisappearTime = 0.0f;
    }

    //마우스가 움직였는지 확인
    public virtual void OnMouseMoveCheck()
    {
        // 마우스 포스
        Vector3 pos = UnityEngine.Input.mousePosition;

        // 스크린 센터
        pos.x -= Screen.width * 0.5f;
        pos.y -= Screen.height * 0.5f;

        Vector3 pixelPos = NGUIMath.ApplyHalfPixelOffset(pos);

        fNewMousePosX = pixelPos.x;
        fNewMousePosY = pixelPos.y;

        // An unchanged position counts as still only while the window set by the last update is
        // open. Once it lapses, the frame reports movement and opens a new window; with fMoveTime
        // 0.3, a resting pointer reports movement about every 0.3 s.
        if (fNewMousePosX == fOldMousePosX && fNewMousePosY == fOldMousePosY)
        {
            if (fMouseMoveTime > Time.time)
            {
                bMouseMove = false;
                return;
            }
        }

        bMouseMove = true;

        fOldMousePosX = fNewMousePosX;
        fOldMousePosY = fNewMousePosY;
        fMouseMoveTime = Time.time + fMoveTime;
    }

    public virtual void Update()
    {
        OnMouseMoveCheck();

        if(bDragging == true)
        {
            return;
        }

        if (bDontOpenPopup == true)
            return;
        if (goTooltip == null)
            return;

        // While the tooltip is already showing and the pointer rests, a pending appear is dropped
        // so the content is not refilled.
        if(goTooltip.CheckActiveGameObject() == true && bMouseMove == false)
        {
            fTooltipTime = 0.0f;
        }

        // 이 값이 없으면, 값을 세팅해 준 적 없으니 툴팁이 없는 것으로 간주
        if (fTooltipTime != 0.0f)
        {
            // fTooltipTime is not cleared after it fires, so InitTooltipData runs every frame from
            // here until the check above or a hover-out resets it.
            if (fTooltipTime > Time.time)
            {
                return;
            }

            // 툴팁 텍스트 세팅
            InitTooltipData();
            bQuickly = true;
        }

        if (fTooltipDisappearTime != 0.0f)
        {
            if (fTooltipDisappearTime > Time.time)
            {
                return;
            }
            fTooltipDisappearTime = 0.0f;

            goTooltip.OnInActiveGameObject();
        }
        else
        {
            bQuickly = false;
        }
    }

    public virtual void InitTooltipData()
    {
    }

    void OnClick()
    {
        if (goTooltip)
        {
            fTooltipTime = 0;
            fTooltipDisappearTime = 0;
            goTooltip.OnInActiveGameObject();
        }
    }

    bool bDragging = false;

    void OnDrag()
    {
        if (goTooltip != null)
            goTooltip.OnInActiveGameObject();
        bDragging = true;
    }

    void OnPress(bool bPush)
    {
        if (bPush == false)
        {
            bDragging = false;
        }
    }

    void OnHover(bool IsOver)
    {
        if (goTooltip == null)
            return;
        if (IsOver)
        {
            // 툴팁이 닫히기 건이라면.. 안 닫힌 상태로 처리
            if (goTooltip.CheckActiveGameObject() == true)
            {
                bQuickly = true;
                InitTooltipData();
                fTooltipDisappearTime = 0;
            }

            if (fTooltipTime == 0 && fTooltipDisappearTime != 0)
            {
                fTooltipDisappearTime = 0;
            }

            fTooltipTime = Time.time + fAppearTime;
        }
        else
        {
            // Leaving arms a hide only when none is pending, and cancels the pending appear; with
            // fDisappearTime 0.5, leaving at t = 10 hides at 10.5 unless the pointer returns
            // first.
            if (fTooltipDisappearTime == 0)
            {
                fTooltipTime = 0;
                fTooltipDisappearTime = Time.time + fDisappearTime;
            }
        }
        bHoverOut = IsOver;
    }
    private float fOldMousePosX;
    private float fOldMousePosY;
    private float fNewMousePosX;
    private float fNewMousePosY;

    public bool bDontOpenPopup = false;
}
