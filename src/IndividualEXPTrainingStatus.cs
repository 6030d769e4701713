/*
 * Sets the status icons on a player row: market, contract, red or yellow card, and injury.
 * SetStatus first hides all four icons. Outside the "Match" scene, a market-locked player shows
 * only the market icon with greyed labels, and an owned player with seven or fewer contract days
 * shows only the contract icon. Both of those cases return early. Otherwise the card icon is
 * chosen from the next-match card count and league type, and the injury icon from the injury days.
 * The player is stored so that OnOpenPlayerInfoPopupWithContract can open the contract popup for
 * it later.
 */
using UnityEngine;

public class IndividualEXPTrainingStatus : MonoBehaviour
{
    [SerializeField]
    private GameObject objectButtonCard;
    [SerializeField]
    private Injury_UI_Controller objectButtonInjure;
    [SerializeField]
    private GameObject objectButtonExpire;
    [SerializeField]
    private GameObject objectButtonMarket;

    private PlayerInfo playerInfo;


	// Use this for initialization
	void Start () 
    {
	
	}

	// Update is called once per frame
	void Update () 
    {
	}

    public void OnOpenPlayerInfoPopupWithContract()
    {
        GameObject popup    = null;
        // The scene must contain an object named "Anchor". An existing "ContractPopup" child is
        // reused; otherwise a new one is loaded from Resources.
        Transform anchor    = GameObject.Find("Anchor").transform;
        if (anchor.FindChild("ContractPopup") == null)
            popup = Instantiate(Resources.Load("Prefabs/ContractPopup")) as GameObject;
        else
            popup = anchor.FindChild("ContractPopup").gameObject;

        if (popup == null)
        {
            F1Logger.Logger.LogWarning("Contract Popup is NULL!");
            return;
        }

        // Parent, scale, position and name are reset even when the popup is reused. Renaming
        // removes the "(Clone)" suffix that Instantiate adds, so the FindChild lookup finds this
        // popup on the next call.
        popup.transform.parent          = anchor;
        popup.transform.localScale      = Vector3.one;
        popup.transform.localPosition   = new Vector3(0f, 0f, -100f);
        popup.name = "ContractPopup";
        popup.GetComponent<PlayerInformation_ContractPopupSetter>().UpdateUI(playerInfo);

        popup.SetActive(true);
    }

    public void SetStatus(PlayerInfo playerInfo)
    {
        // The player is kept for the contract popup, which reads it when the button is pressed.
        this.playerInfo = playerInfo;

        GameObject objCard      = objectButtonCard;
        Injury_UI_Controller script = objectButtonInjure;
        GameObject contractGO   = objectButtonExpire;
        GameObject objMarket    = objectButtonMarket;

        // The four icons are reset only when all four references are assigned; with any missing,
        // the previous visibility stays.
        if (objMarket != null && contractGO != null && objCard != null && script != null)
        {
            objMarket.SetActive(false);
            contractGO.SetActive(false);
            objCard.SetActive(false);
            script.gameObject.SetActive(false);
        }
        
        // The market and contract checks below run only outside the "Match" scene.
        if (Application.loadedLevelName != "Match")
        {
            // A player locked for the market shows only the market icon, and the parent's labels
            // turn light grey. The return skips the contract, card and injury checks.
            if (playerInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET)
            {
                if (objMarket != null && contractGO != null && objCard != null && script != null)
                {
                    objMarket.SetActive(true);
                    contractGO.SetActive(false);
                    objCard.SetActive(false);
                    script.gameObject.SetActive(false);
                }

                if (transform.parent != null)
                {
                    Util.SetLabelFontColor(transform.parent.gameObject, FontManager.FontColor.lightGray);
                }

                return;
            }
            else
            {
                // Any player who is not market-locked gets white labels, which undoes the grey
                // from an earlier market-locked player on a reused row.
                if (transform.parent != null)
                {
                    Util.SetLabelFontColor(transform.parent.gameObject, FontManager.FontColor.white);

                    if (objMarket != null)
                    {
                        objMarket.SetActive(false);
                    }
                }
            }
        }

        // The contract warning applies only to players owned by the current user, that is, when
        // nCSN equals the user's CSN.
        if (Application.loadedLevelName != "Match" && playerInfo.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN)
        {
            int nRemainContractDate = playerInfo.GetRemainContractDay();
            // With 7 or fewer days left, only the contract icon is shown. For example, 3 days
            // gives the contract sprites and 0 or fewer gives the expire sprites.
            if (nRemainContractDate <= 7)
            {
                if (objMarket != null && contractGO != null && objCard != null && script != null)
                {
                    objMarket.SetActive(false);
                    contractGO.SetActive(true);
                    objCard.SetActive(false);
                    script.gameObject.SetActive(false);
                }

                if (nRemainContractDate <= 0)
                {
                    UIImageButton imgBtn = contractGO.transform.GetComponent<UIImageButton>();
                    if (imgBtn == null)
                    {
                        Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                        return;
                    }

                    imgBtn.normalSprite = "icon_expire";
                    imgBtn.hoverSprite = "icon_expire_over";
                    imgBtn.pressedSprite = "icon_expire_down";
                    imgBtn.UpdateImage();
                }
                else if (nRemainContractDate <= 7)
                {
                    UIImageButton imgBtn = contractGO.transform.GetComponent<UIImageButton>();
                    if (imgBtn == null)
                    {
                        Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                        return;
                    }

                    imgBtn.normalSprite = "icon_contract";
                    imgBtn.hoverSprite = "icon_contract_over";
                    imgBtn.pressedSprite = "icon_contract_down";
                    imgBtn.UpdateImage();
                }

                // The card and injury icons are hidden so that the contract icon is the only
                // status shown, and the return skips the card and injury checks.
                objCard.SetActive(false);
                script.gameObject.SetActive(false);

                return;
            }
            else
            {
                if (contractGO != null)
                    contractGO.SetActive(false);
            }
        }

        Constant.LEAGUE_TYPE eLeagueType;
        // GetNextMatchRYCard also reports the league type through the out parameter. A count of 2
        // or 3 shows a red card, 1 shows a yellow card, and anything else hides the icon.
        byte nMatchCard = playerInfo.GetNextMatchRYCard(out eLeagueType,true);
        if (nMatchCard == 3 || nMatchCard == 2)
        {
            if (objCard != null)
            {
                objCard.SetActive(true);
            }

            // The league type picks the sprite suffix: "_l" for normal, "_c" for cup, "_s" for
            // champions, and none for any other type. The same sprite is used for the normal,
            // hover and pressed states, so the button does not change on interaction.
            switch (eLeagueType)
            {
                case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL:
                    {
                        UIImageButton imgBtn = objCard.transform.GetComponent<UIImageButton>();
                        if (imgBtn == null)
                        {
                            Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                            return;
                        }

                        imgBtn.normalSprite     = "red card_l";
                        imgBtn.hoverSprite      = "red card_l";
                        imgBtn.pressedSprite    = "red card_l";

                        imgBtn.UpdateImage();
                    }
                    break;
                case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP:
                    {
                        UIImageButton imgBtn = objCard.transform.GetComponent<UIImageButton>();
                        if (imgBtn == null)
                        {
                            Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                            return;
                        }

                        imgBtn.normalSprite     = "red card_c";
                        imgBtn.hoverSprite      = "red card_c";
                        imgBtn.pressedSprite    = "red card_c";

                        imgBtn.UpdateImage();
                    }
                    break;
                case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS:
                    {
                        UIImageButton imgBtn = objCard.transform.GetComponent<UIImageButton>();
                        if (imgBtn == null)
                        {
                            Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                            return;
                        }

                        imgBtn.normalSprite     = "red card_s";
                        imgBtn.hoverSprite      = "red card_s";
                        imgBtn.pressedSprite    = "red card_s";

                        imgBtn.UpdateImage();
                    }
                    break;
                default:
                    {
                        UIImageButton imgBtn = objCard.transform.GetComponent<UIImageButton>();
                        if (imgBtn == null)
                        {
                            Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                            return;
                        }

                        imgBtn.normalSprite     = "red card";
                        imgBtn.hoverSprite      = "red card";
                        imgBtn.pressedSprite    = "red card";

                        imgBtn.UpdateImage();
                    }
                    break;
            }
        }
        else if (nMatchCard == 1)
        {
            if (objCard != null)
            {
                objCard.SetActive(true);
            }

            // The yellow-card branch uses the same league-to-suffix mapping as the red-card branch
            // above.
            switch (eLeagueType)
            {
                case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL:
                    {
                        UIImageButton imgBtn = objCard.transform.GetComponent<UIImageButton>();
                        if (imgBtn == null)
                        {
                            Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                            return;
                        }

                        imgBtn.normalSprite     = "yellow card_l";
                        imgBtn.hoverSprite      = "yellow card_l";
                        imgBtn.pressedSprite    = "yellow card_l";

                        imgBtn.UpdateImage();
                    }
                    break;
                case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP:
                    {
                        UIImageButton imgBtn = objCard.transform.GetComponent<UIImageButton>();
                        if (imgBtn == null)
                        {
                            Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                            return;
                        }

                        imgBtn.normalSprite     = "yellow card_c";
                        imgBtn.hoverSprite      = "yellow card_c";
                        imgBtn.pressedSprite    = "yellow card_c";

                        imgBtn.UpdateImage();
                    }
                    break;
                case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS:
                    {
                        UIImageButton imgBtn = objCard.transform.GetComponent<UIImageButton>();
                        if (imgBtn == null)
                        {
                            Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                            return;
                        }

                        imgBtn.normalSprite     = "yellow card_s";
                        imgBtn.hoverSprite      = "yellow card_s";
                        imgBtn.pressedSprite    = "yellow card_s";

                        imgBtn.UpdateImage();
                    }
                    break;
                default:
                    {
                        UIImageButton imgBtn = objCard.transform.GetComponent<UIImageButton>();
                        if (imgBtn == null)
                        {
                            Debug.LogWarning("PlayerListItemDataPlayer UIImageButton is NULL!");
                            return;
                        }

                        imgBtn.normalSprite     = "yellow card";
                        imgBtn.hoverSprite      = "yellow card";
                        imgBtn.pressedSprite    = "yellow card";

                        imgBtn.UpdateImage();
                    }
                    break;
            }
        }
        else
        {
            if (objCard != null)
            {
                objCard.SetActive(false);
            }
        }

        // The injury icon appears only when injury days are positive, and the day count is passed
        // to its controller for display.
        if (playerInfo.InjuryDays > 0)
        {
            script.gameObject.SetActive(true);
            script.SetInjury(playerInfo.InjuryDays);
        }
        else
        {
            script.gameObject.SetActive(false);
        }
    }
}
