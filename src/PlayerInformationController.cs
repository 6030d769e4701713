/*
 * Drives the player information panel. UpdateUI stores the given PlayerInfo, rebuilds the triangle
 * mesh, pushes the player to the info controller and the tab manager, then decides which editing
 * controls are visible. Control buttons are hidden when the player's CSN differs from the current
 * user's CSN or when the caller asks for it. A caller's hide request is also kept in bHide, so
 * Update hides them again every frame. Closing, either by Escape or by OnClosePlayerInformation,
 * resets the tabs, hands pInfo back to the object that opened the panel, and destroys the panel.
 */
using UnityEngine;
using Protocol;

// UnityEngine.MonoBehaviour»ó¼Ó
public class PlayerInformationController : MonoBehaviour
{
    /// <summary>
    /// Object that is told about the final player state when the panel closes; when it is null,
    /// closing just destroys the panel.
    /// </summary>
    public GameObject objectFrom = null;
    /// <summary>
    /// Player most recently passed to UpdateUI; OnClosePlayerInformation sends this same instance
    /// back to objectFrom.
    /// </summary>
    public PlayerInfo pInfo = null;
    public PlayerInformation_PlayerInformationController pPlayerInformationController = null;
    public PlayerInformationTabManager pTabManager = null;
    public BuildFilledCircleMesh TriangleController = null;
    public PlayerInformationContractSecond pSecondTabManager = null;
    /// <summary>
    /// Hidden on close if it is still active, so it does not stay visible when the panel goes away.
    /// </summary>
    public GameObject objectHeight = null;
    //─────────────────────────────────────────────────
    // Control Button
    // Common

    bool bHide=false;
    /// <summary>
    /// One-shot flag: the next UpdateUI passes it to UpdateSpecUI and then clears it, so a later
    /// refresh does not replay the effect.
    /// </summary>
    bool bProgressEffect = false;


    /// <summary>
    /// Write-only, so the value can only be read by UpdateUI.
    /// </summary>
    public bool PregressEffect
    {
        set { bProgressEffect = value; }
    }



    //object
    public UIImageButton objectInsertSkillButton;

    //object
    public UIImageButton objectAttackAvgButton;         //AVG     Attack Point Average Infomation
    /// <summary>
    /// Each stat has a Plus/Minus pair; UpdateAttackControlButton toggles the average button and
    /// all 12 attack buttons together, and any unassigned field here throws when it runs.
    /// </summary>
    public UIImageButton objectAttackPassPlusButton;    //Plus     Pass 
    public UIImageButton objectAttackPassMinusButton;   //Minus    Pass
    public UIImageButton objectAttackDriblePlusButton;  //Plus     Dribble
    public UIImageButton objectAttackDribleMinusButton; //Minus    Dribble
    public UIImageButton objectAttackCrossPlusButton;   //Plus     Cross
    public UIImageButton objectAttackCrossMinusButton;  //Minus    Cross
    public UIImageButton objectAttackShootDistansePlusButton;   //Plus     Shoot
    public UIImageButton objectAttackShootDistanseMinusButton;  //Minus    Shoot
    public UIImageButton objectAttackShootAccuracyPlusButton;   //Plus     ShootAccuracy
    public UIImageButton objectAttackShootAccuracyMinusButton;  //Minus    ShootAccuracy
    public UIImageButton objectAttackTechniquePlusButton;       //Plus     Technique
    public UIImageButton objectAttackTechniqueMinusButton;      //Minus    Technique

    //object
    public UIImageButton objectDefenseAvgButton;        //AVG      Defense Point Average Infomation
    public UIImageButton objectDefenseTacklePlusButton; //Plus     Tackle
    public UIImageButton objectDefenseTackleMinusButton;    //Minus    Tackle
    public UIImageButton objectDefenseMarkingPlusButton;    //Plus     Marking
    public UIImageButton objectDefenseMarkingMinusButton;   //Minus    Marking
    public UIImageButton objectDefensePositioningPlusButton;    //Plus     Positioning
    public UIImageButton objectDefensePositioningMinusButton;   //Minus    Positioning
    public UIImageButton objectDefenseHeadingPlusButton;    //Plus     Heading
    public UIImageButton objectDefenseHeadingMinusButton;   //Minus    Heading
    public UIImageButton objectDefenseJumpPlusButton;   //Plus     Jump
    public UIImageButton objectDefenseJumpMinusButton;  //Minus    Jump
    public UIImageButton objectDefenseHandlingPlusButton;   //Plus     Handling
    public UIImageButton objectDefenseHandlingMinusButton;  //Minus    Handling

    //object
    public UIImageButton objectPMAvgButton;                 //AVG      PM Point Average Infomation
    public UIImageButton objectPMFitnessPlusButton;         //Plus     Fitness
    public UIImageButton objectPMFitnessMinusButton;        //Minus    Fitness
    public UIImageButton objectPMStrenthPlusButton;         //Plus     Strenth
    public UIImageButton objectPMStrenthMinusButton;        //Minus    Strenth
    public UIImageButton objectPMAggressionPlusButton;      //Plus     Aggression
    public UIImageButton objectPMAggressionMinusButton;     //Minus    Aggression
    public UIImageButton objectPMSpeedPlusButton;           //Plus     Speed
    public UIImageButton objectPMSpeedMinusButton;          //Minus    Speed
    public UIImageButton objectPMOfftheballPlusButton;      //Plus     Offtheball
    public UIImageButton objectPMOfftheballMinusButton;     //Minus    Offtheball
    public UIImageButton objectPMDecisionPlusButton;        //Plus     Decision
    public UIImageButton objectPMDecisionMinusButton;       //Minus    Decision

    // Contract
    public UIImageButton objectContractButton;              //Contract Info and Button
    
    // PlayerInfomation release
    public UIImageButton objectPlayerRelease;               //Release
    
    // PlayerInfomation Sell
    public UIImageButton objectSellPlayer;                  //Sell


    // Save or Cancel
    public UIImageButton objectAttackSaveButton;        //Save Attack
    public UIImageButton objectAttackCancelButton;      //Cancel Attack
    public UIImageButton objectDefenseSaveButton;       //Save Defense
    public UIImageButton objectDefenseCancelButton;     //Cancel Defense
    public UIImageButton objectPMSaveButton;            //Save PM
    public UIImageButton objectPMCancelButton;          //Cancel PM


    // One Touch Control Button
    public UIImageButton buttonAllPointDistribute;          //Select   One Touch Activate
    /// <summary>
    /// The sprite and label are toggled with SetActive, while the three one-touch buttons are
    /// toggled through isEnabled; UpdateUI always changes all five together.
    /// </summary>
    public UISprite spriteAllPointDisribute;        //Sprite   Attack+,Defense+,PM+ Drawable
    public UILabel labelAllPointDistribute;             //Label    Attack+,Defense+,PM+ Drawable
    public UIImageButton buttonAllPointDistributeOK;         //OK       Accept  One Touch Distribute
    public UIImageButton buttonAllPointDistributeCancel;     //Cancel   Cancel  One Touch Distribue

    // reset
    public GameObject goResetAttributePoint;                    //능력치 초기화


    //─────────────────────────────────────────────────

    // Use this for initialization
    void Start()
    {
    

    }

    // Update is called once per frame
    void Update()
    {
        // GetKey is true on every frame the key is held, but the close path deactivates this
        // object, so Update stops running after the first close.
        if (Input.GetKey(KeyCode.Escape))
        {
            OnClosePlayerInformation();
        }
        // bHide mirrors the last bButtonHide given to UpdateUI. Re-hiding every frame overrides
        // any other code that turns the control buttons back on while hiding was requested.
        if(bHide)
        {
            UpdateControlButton(false);
        }
        
    }

    /// <summary>
    /// Refreshes the whole panel for one player. bAttack, bDefense and bPM go straight to
    /// UpdateSpecUI, and bButtonHide both hides the controls now and keeps them hidden through
    /// Update.
    /// </summary>
    public void UpdateUI(PlayerInfo pPlayerInfo, bool bAttack,bool bDefense,bool bPM, bool bButtonHide)
    {
        
        pInfo = pPlayerInfo;

        // The mesh is recalculated before the sub-controllers receive the new player.
        TriangleController.RecalculateMesh();

        pPlayerInformationController.UpdateUI(pInfo);
        pTabManager.SetPlayerInfo(pInfo);
        pTabManager.UpdateSpecUI(bAttack, bDefense, bPM, bProgressEffect);
        pTabManager.UpdateContractUI();
        // Consumed here, so PregressEffect must be set before each UpdateUI that should show the
        // effect.
        bProgressEffect = false;
        bHide = bButtonHide;
        // A player owned by another user only gets the controls hidden once. bHide stays false for
        // that player unless bButtonHide was also true, so Update does not keep hiding them.
        if ((pInfo.nCSN != Singleton<UserManager>.UniqueInstance.UserInfo.CSN) || bButtonHide)
        {

            UpdateControlButton(false);
        }
        // One-touch distribution is enabled only when the caller did not ask to hide the buttons
        // and at least one of the attack, defense or PM areas can still take points. This depends
        // only on bButtonHide and the IsPlusAble checks, not on the CSN check above.
        if(bButtonHide == false)
        {
            if (pPlayerInfo.IsAttackPlusAble() || pPlayerInfo.IsDefensePlusAble() || pPlayerInfo.IsPMPlusAble())
            {
                buttonAllPointDistribute.isEnabled = true;
                spriteAllPointDisribute.gameObject.SetActive(true);
                labelAllPointDistribute.gameObject.SetActive(true);
                buttonAllPointDistributeOK.isEnabled = true;
                buttonAllPointDistributeCancel.isEnabled = true;
            }
            else
            {
                buttonAllPointDistribute.isEnabled = false;
                spriteAllPointDisribute.gameObject.SetActive(false);
                labelAllPointDistribute.gameObject.SetActive(false);
                buttonAllPointDistributeOK.isEnabled = false;
                buttonAllPointDistributeCancel.isEnabled = false;
            }
        }                           
        else
        {
            buttonAllPointDistribute.isEnabled = false;
            spriteAllPointDisribute.gameObject.SetActive(false);
            labelAllPointDistribute.gameObject.SetActive(false);
            buttonAllPointDistributeOK.isEnabled = false;
            buttonAllPointDistributeCancel.isEnabled = false;
        }

        // Runs after all visibility changes, so the tab manager checks scores against the final
        // button state.
        pTabManager.CheckAllScoreChanged();
    }
    /// <summary>
    /// Resets the tabs, notifies objectFrom, then removes the panel. The three tab calls run first
    /// so the panel's tab state is reset before it closes.
    /// </summary>
    public void OnClosePlayerInformation()
    {

        pTabManager.OnCSPress();
        pSecondTabManager.OnNewSeasonPress();
        pTabManager.OnSpecPress();
        if (objectHeight.activeSelf)
        {
            objectHeight.SetActive(false);
        }


        if (objectFrom != null)
        {
            // Outside the Training scene the opener is notified by SendMessage.
            // DontRequireReceiver means an opener with no UpdateUI method is silently skipped.
            if (Application.loadedLevelName != "Training")
            {
                objectFrom.SendMessage("UpdateUI", pInfo, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                TrainingPlayerInfo pTrainingInfo = objectFrom.GetComponent<TrainingPlayerInfo>();
                // If the component is missing, a warning is logged and the panel is only
                // deactivated; the early return skips the Destroy below.
                if (pTrainingInfo == null) {   F1Logger.Logger.LogWarning("Training TrainingPlayerInfo is Null");  gameObject.SetActive(false); return;    }
                // The second argument tells TrainingPlayerInfo whether its skill object is
                // currently showing.
                if (pTrainingInfo.goSkill.activeSelf == true)
                {
                    pTrainingInfo.UpdateUI(pInfo, true);
                }
                else
                {
                    pTrainingInfo.UpdateUI(pInfo, false);
                }
            }

        }
        // Deactivating first hides the panel right away, because Destroy only removes the object
        // at the end of the frame.
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    public void UpdateAttackControlButton(bool bOn)
    {
        objectAttackAvgButton.gameObject.SetActive(bOn);
        objectAttackPassPlusButton.gameObject.SetActive(bOn);
        objectAttackPassMinusButton.gameObject.SetActive(bOn);
        objectAttackDriblePlusButton.gameObject.SetActive(bOn);
        objectAttackDribleMinusButton.gameObject.SetActive(bOn);
        objectAttackCrossPlusButton.gameObject.SetActive(bOn);
        objectAttackCrossMinusButton.gameObject.SetActive(bOn);
        objectAttackShootDistansePlusButton.gameObject.SetActive(bOn);
        objectAttackShootDistanseMinusButton.gameObject.SetActive(bOn);
        objectAttackShootAccuracyPlusButton.gameObject.SetActive(bOn);
        objectAttackShootAccuracyMinusButton.gameObject.SetActive(bOn);
        objectAttackTechniquePlusButton.gameObject.SetActive(bOn);
        objectAttackTechniqueMinusButton.gameObject.SetActive(bOn);

    }
    /// <summary>
    /// Toggles the defense average button and the six Plus/Minus pairs for the defense stats.
    /// </summary>
    public void UpdateDefenseControlButton(bool bOn) 
    {
        objectDefenseAvgButton.gameObject.SetActive(bOn);
        objectDefenseTacklePlusButton.gameObject.SetActive(bOn);
        objectDefenseTackleMinusButton.gameObject.SetActive(bOn);
        objectDefenseMarkingPlusButton.gameObject.SetActive(bOn);
        objectDefenseMarkingMinusButton.gameObject.SetActive(bOn);
        objectDefensePositioningPlusButton.gameObject.SetActive(bOn);
        objectDefensePositioningMinusButton.gameObject.SetActive(bOn);
        objectDefenseHeadingPlusButton.gameObject.SetActive(bOn);
        objectDefenseHeadingMinusButton.gameObject.SetActive(bOn);
        objectDefenseJumpPlusButton.gameObject.SetActive(bOn);
        objectDefenseJumpMinusButton.gameObject.SetActive(bOn);
        objectDefenseHandlingPlusButton.gameObject.SetActive(bOn);
        objectDefenseHandlingMinusButton.gameObject.SetActive(bOn);

    }
    /// <summary>
    /// Toggles the PM average button and the six Plus/Minus pairs for the PM stats.
    /// </summary>
    public void UpdatePMControlButton(bool bOn) 
    {
        objectPMAvgButton.gameObject.SetActive(bOn);
        objectPMFitnessPlusButton.gameObject.SetActive(bOn);
        objectPMFitnessMinusButton.gameObject.SetActive(bOn);
        objectPMStrenthPlusButton.gameObject.SetActive(bOn);
        objectPMStrenthMinusButton.gameObject.SetActive(bOn);
        objectPMAggressionPlusButton.gameObject.SetActive(bOn);
        objectPMAggressionMinusButton.gameObject.SetActive(bOn);
        objectPMSpeedPlusButton.gameObject.SetActive(bOn);
        objectPMSpeedMinusButton.gameObject.SetActive(bOn);
        objectPMOfftheballPlusButton.gameObject.SetActive(bOn);
        objectPMOfftheballMinusButton.gameObject.SetActive(bOn);
        objectPMDecisionPlusButton.gameObject.SetActive(bOn);
        objectPMDecisionMinusButton.gameObject.SetActive(bOn);

    }
    /// <summary>
    /// Toggles all three stat groups plus the contract, release, sell, skill-insert and
    /// attribute-reset controls. It does not touch the one-touch distribution buttons, which
    /// UpdateUI handles separately.
    /// </summary>
    public void UpdateControlButton(bool bOn)
    {

        UpdateAttackControlButton(bOn);
        UpdateDefenseControlButton(bOn);
        UpdatePMControlButton(bOn);
        
        objectContractButton.gameObject.SetActive(bOn);
        objectPlayerRelease.gameObject.SetActive(bOn);
        objectSellPlayer.gameObject.SetActive(bOn);
        objectInsertSkillButton.gameObject.SetActive(bOn);

        goResetAttributePoint.SetActive(bOn);
    }


}
