using UnityEngine;

public static class ObjectExtension
{
    // child도 frame 들어감
    public static void TweenAlphaBegin(this GameObject _thisObj, float _duration, float _alpha)
    {
        // The root fades on its own, and each child UIPanel gets its own tween as well, since
        // panels do not pass on the parent's alpha.
        TweenAlpha.Begin(_thisObj, _duration, _alpha);

        UIPanel[] pUIPanelList = _thisObj.GetComponentsInChildren<UIPanel>();

        for (int i = 0; i < pUIPanelList.Length; ++i)
        {
            TweenAlpha.Begin(pUIPanelList[i].gameObject, _duration, _alpha);
        }
    }

    public static void ActiveSpriteMakePixelPerfect(this GameObject _thisObj)
    {
        UISprite[] spriteList = _thisObj.GetComponentsInChildren<UISprite>();

        foreach (UISprite pSprite in spriteList)
        {
            // Only Simple sprites are resized; sliced and tiled sprites keep the size they were
            // given.
            if (pSprite.type == UISprite.Type.Simple)
            {
                pSprite.MakePixelPerfect();
            }
        }
    }

	/// <summary>
	///	@brief	자식 위치 정렬
	///	@note	gameObject의 child들을 찾아 layout 가지고 있으면 reposition 시키는 함수
	///	@note	SetActive(true)는 Awake, OnEnable, start 순서대로 진행된다.
	///	@note	하지만 중간에 dontdestroyonload 처리나 instantiate 한게 있다면, 다른 곳에 붙어있지않아서 reposition 시 에러 발생 가능성있음 체크할것.
	///	@note	reposition 에러나면 texture가 겹쳐보임. 일단 실제 game.iOS 코드 따서.	20131030
	/// </summary>
    public static void ActiveLayoutReposition(this GameObject _thisObj)
    {
        // GetComponentsInChildren includes the object itself and only active children.
        LayoutBase[] layoutList = _thisObj.GetComponentsInChildren<LayoutBase>();

        foreach (LayoutBase layout in layoutList)
        {
			Debug.Log (string.Format("[ActiveLayoutReposition] name[{0}]", layout.gameObject.name));
            layout.Reposition();
        }
    }

    /// <summary>
    /// The nearest T on this object or one of its parents, as NGUITools.FindInParents.
    /// </summary>
    public static T FindInParents<T>(this GameObject _thisObj) where T : Component
    {
        return NGUITools.FindInParents<T>(_thisObj);
    }
}
