/*
 * Navigation button whose Start, without calling base, also marks it selected in the PVETeamManage
 * scene. When clicked inside the Tour scene, it enters the tour and hides the main menu instead of
 * changing scene.
 */
using UnityEngine;

public class GoTour : NavigationButton {

    public override void Start()
    {
        if (moveScene == Application.loadedLevelName || "PVETeamManage" == Application.loadedLevelName)
        {
            bSelect = true;
            spriteAlpha.spriteName = imageButton.normalSprite + "_select";
            spriteAlpha.alpha = 1.0f;
        }
    }

    public override void OnClick()
    {
        if (Application.loadedLevelName != "Tour")
        {
            base.OnClick();
        }
        else
        {
            Singleton<UserManager>.UniqueInstance.PveInfo.EnterTour();
            MoMainBarMenuBtn.HideMainMenu();
        }
    }    
}
