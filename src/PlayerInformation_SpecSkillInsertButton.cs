/*
 * Holds the player given by SetPlayerInfo and handles clicks on the skill insert button. A player
 * whose untradeable type is START gets message 260004. Otherwise a click toggles the insert popup,
 * activating it before passing it the player data, and then calls clickDelegate.
 */
using System;
using UnityEngine;

public class PlayerInformation_SpecSkillInsertButton : MonoBehaviour
{
    public PlayerInfo pInfo;
    public PlayerInformation_InsertSkillPopupController pInsertController;
    public Action<PlayerInfo> clickDelegate = null;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetPlayerInfo(PlayerInfo pPlayerInfo)
    {
        pInfo = pPlayerInfo;
    }

    //스킬끼우기 버튼 누르면 SkillInsert UI 전시
    void OnClick()
    {
        if ( pInfo.eUntradeableType == PlayerInfo.E_UNTRADEABLE_TYPE.START )
        {
            Util.AddMessageBox( 260004, MessageBox.TYPE.OK );
        }
        else
        {
            if ( pInsertController != null )
            {
                if ( pInsertController.gameObject.activeSelf == false )
                {
                    pInsertController.gameObject.SetActive( true );
                    pInsertController.SetInsertSkillData( pInfo );
                }
                else
                {
                    pInsertController.gameObject.SetActive( false );
                }
            }

            // Invoked whenever the START check passes, whether the popup was opened or closed, and
            // even if pInsertController is null.
            if ( clickDelegate != null )
            {
                clickDelegate( pInfo );
            }
        }
    }
}
