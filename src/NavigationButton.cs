/*
 * Base for scene-change buttons. Awake hides the "Background_Alpha" overlay sprite. Start shows
 * that overlay at full alpha with the "_select" variant of the normal sprite when moveScene is the
 * loaded scene. Hover fades the overlay in or out over 0.3 seconds unless the button is selected.
 * A click passes moveScene to UtilObject's change check.
 */
using UnityEngine;

public class NavigationButton : MonoBehaviour {
	
    [SerializeField]
	protected string moveScene;

    protected UIImageButton imageButton;
    protected UISprite spriteAlpha;
    protected bool bSelect;

	protected virtual void Awake ()
	{	
        imageButton = GetComponent<UIImageButton>();
        if (imageButton != null)
        {
            spriteAlpha = transform.FindChild("Background_Alpha").GetComponent<UISprite>();
            spriteAlpha.gameObject.SetActive(true);
            spriteAlpha.alpha = 0.0f;

            // Sends "Navi" plus moveScene, for example "NaviTour", to any SetCorrectionPos
            // receiver on this object; no receiver is required.
            gameObject.SendMessage("SetCorrectionPos", "Navi" + moveScene, SendMessageOptions.DontRequireReceiver);
        }
	}

    public virtual void Start()
    {
        if (imageButton != null && moveScene == Application.loadedLevelName)
        {
            bSelect = true;
            spriteAlpha.spriteName = imageButton.normalSprite + "_select";
            spriteAlpha.alpha = 1.0f;
        }
    }

    void OnHover(bool bOn)
	{
        if (spriteAlpha != null && !bSelect)
        {
            TweenAlpha.Begin(spriteAlpha.gameObject, 0.3f, System.Convert.ToSingle(bOn));
        }
    }

	public virtual void OnClick()
	{
        UtilObject.UniqueInstance.CheckChangeInformation(moveScene);
	}
}
