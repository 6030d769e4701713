/*
 * Toggles the main menu from the main bar button. Each OnClick flips the pressed state, shows the
 * matching sprite and tells MoMainMenu. While the menu is open, the back button's click is
 * redirected to Hide so that back closes the menu; closing restores the previous handler. The
 * static helpers find the main bar in the scene and close or toggle the menu through its child
 * button.
 */
using UnityEngine;

public class MoMainBarMenuBtn : MonoBehaviour
{
    public UIEventListener mainbarBackBtn;

    private UIImageButton mainbarMenuBtn;
    private MoMainMenu mainMenuWindow;

    bool isPressed;

    /// <summary>
    /// Original sprite names, captured in Awake before OnClick overwrites the button's sprite
    /// fields.
    /// </summary>
    string normalSpriteName;
    string pressedSpriteName;
    UIEventListener.VoidDelegate prevBackBtnClickEvent;
    
    void Awake()
    {
        isPressed = false;
        mainbarMenuBtn = GetComponent<UIImageButton>();
        normalSpriteName = mainbarMenuBtn.normalSprite;
        pressedSpriteName = mainbarMenuBtn.pressedSprite;
        prevBackBtnClickEvent = null;
    }
    void Start()
    {
        mainMenuWindow = (MoMainMenu) FindObjectOfType(typeof(MoMainMenu));
    }
   

    public void OnClick()
    {
        isPressed = !isPressed;
        // All three sprite fields get the same name, so hovering or pressing does not change the
        // shown state.
        mainbarMenuBtn.pressedSprite = mainbarMenuBtn.hoverSprite = mainbarMenuBtn.normalSprite = isPressed ? pressedSpriteName : normalSpriteName;
        mainbarMenuBtn.UpdateImage();
        mainMenuWindow.Pressed(isPressed);

        if (isPressed)
        {
            // Saved on opening so that closing can put it back.
            prevBackBtnClickEvent = mainbarBackBtn.onClick;
            mainbarBackBtn.onClick = Hide;
            
        }
        else
        {
            mainbarBackBtn.onClick = prevBackBtnClickEvent;
        }
    }

    public void Hide(GameObject go)
    {
        // Acts only while the menu is open, so on a closed menu it does nothing.
        if (isPressed)
        {
            OnClick();
        }
    }

    /// <summary>
    /// Finds the main bar by its MoMainbarSetter component and closes the menu through its child
    /// button; does nothing if either is missing.
    /// </summary>
    public static void HideMainMenu()
    {
        MoMainbarSetter mainBarInstance = (MoMainbarSetter) FindObjectOfType(typeof(MoMainbarSetter));
        if (mainBarInstance != null)
        {
            MoMainBarMenuBtn mainBarMenuButton = mainBarInstance.gameObject.GetComponentInChildren<MoMainBarMenuBtn>();

            if (mainBarMenuButton != null)
            {
                mainBarMenuButton.Hide(null);
            }
        }
    }

    public static void ToggleMainMenu()
    {
        MoMainbarSetter mainBarInstance = (MoMainbarSetter) FindObjectOfType(typeof(MoMainbarSetter));
        if (mainBarInstance != null)
        {
            MoMainBarMenuBtn mainBarMenuButton = mainBarInstance.gameObject.GetComponentInChildren<MoMainBarMenuBtn>();

            if (mainBarMenuButton != null)
            {
                mainBarMenuButton.OnClick();
            }
        }
    }
}
