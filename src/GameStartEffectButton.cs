/*
 * On wake, looks up the button and its child sprite animation and shows an error dialog if either
 * is missing; pauses the animation while the pointer is over the button and resumes it on exit.
 */
using UnityEngine;

public class GameStartEffectButton : MonoBehaviour
{
    private UIImageButton	button;
    private UISpriteAnimation spriteAni;	

    void Awake()
    {
        button = gameObject.GetComponent<UIImageButton>();
        if(button == null)
        {
            Util.DisplayDialog("GameStartEffectButton", "error. button is null");
        }

        spriteAni = gameObject.GetComponentInChildren<UISpriteAnimation>();
        if (spriteAni == null)
        {
            Util.DisplayDialog("GameStartEffectButton", "error. spriteAni is null");
        }
    }

    // UISprite로 동기화시키기 위해 애니메이션 중지
    void OnHover(bool isOver)
    {
        if (isOver)
        {
            // 애니메이션 중지
            spriteAni.enabled = false;
        }
        else
        {
            // 애니메이션 시작
            spriteAni.enabled = true;
        }
    }
}
