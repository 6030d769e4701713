/*
 * One choice in the emblem list: it shows an emblem image and localized name, changes its button
 * look when told whether it is selected, and on click reports its index and item ID to the emblem
 * panel.
 */
using UnityEngine;

public class MoCreateuserSelectEmblemItem : MonoBehaviour
{
    public ItemInfo pInfo;
    public int nIndex;
    public UITexture    texEmblem;
    public UILabel      labelName;
    public UIImageButton buttonSelected;
    public UISprite buttonBackground;
    public GameObject   objectEmblemManager;

    void Awake()
    {
        // The panel is found by name when the item wakes, so an "Anchor" object with a
        // "3_Panel_SelectEmblem" child must exist by then, or this throws.
        objectEmblemManager = GameObject.Find("Anchor").transform.FindChild("3_Panel_SelectEmblem").gameObject;
    }

    public void SetData(ItemInfo pItemInfo, int aIndex)
    {
        pInfo = pItemInfo;
        nIndex = aIndex;

        LargeEmblemUi.Build(texEmblem, pInfo.nJerseyEmblemId);
        labelName.text = Singleton<StringTable>.UniqueInstance.GetString(pInfo.nNameStringId);
    }

    public void OnSelected(bool bOn)
    {
        // A selected item uses the highlighted sprite for every state; an unselected one differs
        // only in its normal sprite, which the background copies.
        if (bOn)
        {
            buttonSelected.normalSprite = "player_list_c";
            buttonSelected.hoverSprite = "player_list_c";
            buttonSelected.pressedSprite = "player_list_c";
        }
        else
        {
            buttonSelected.normalSprite = "player_list";
            buttonSelected.hoverSprite = "player_list_c";
            buttonSelected.pressedSprite = "player_list_c";
        }
        buttonBackground.spriteName = buttonSelected.normalSprite;
        buttonSelected.UpdateImage();
    }

    void OnClick()
    {
        CreateUserMessage pMessage = new CreateUserMessage();
        pMessage.nIndex = nIndex;
        // The emblem item ID travels in the nPlayerID field of the shared message type.
        pMessage.nPlayerID = pInfo.nItemId;
        objectEmblemManager.SendMessage("OnSelectEmblem", pMessage, SendMessageOptions.DontRequireReceiver);		
    }
}
