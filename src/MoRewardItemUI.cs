/*
 * Shows one reward slot. An item ID is looked up in the shop data and drawn as a texture with its
 * name and quantity. ID 0 or an unknown item falls back to a placeholder sprite and fixed text.
 */
using UnityEngine;
using Logger = F1Logger.Logger;

public class MoRewardItemUI : MonoBehaviour
{
    public UITexture textureReward;
    public UISprite spriteReward;
    public UILabel labelItemName;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void SetRewardItem(int _nValue, int _nQuantity)
    {
        // Activated first, so the placeholder paths also leave the slot visible.
        gameObject.SetActive(true);

        if (_nValue == 0)
        {
            SetNoneItem();
            return;
        }

        ItemInfo tpItemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(_nValue);

        if (tpItemInfo != null)
        {
            textureReward.gameObject.SetActive(true);
            spriteReward.gameObject.SetActive(false);

            MoItemUi.Build(textureReward, tpItemInfo.nItemId);
            textureReward.transform.localScale = new Vector3(70, 70, 1);
            string strItemName = Singleton<StringTable>.UniqueInstance.GetString(tpItemInfo.nNameStringId);
            string strQuantity = null;

            // Quantities of 0 or 1 add nothing; a quantity of 3 appends " x3" after the item name.
            if (_nQuantity <= 1)
            {
                strQuantity = string.Empty;
            }
            else
            {
                strQuantity = " x" + _nQuantity.ToString();
            }

            labelItemName.text = strItemName + strQuantity;
        }
        else
        {
            SetNoneItem();
            Logger.LogWarning("Mobile Reward ItemInfo is Null!");
        }
    }

    /// <summary>
    /// Swaps the texture for the sprite so that only one of the two shows.
    /// </summary>
    private void SetNoneItem()
    {
        textureReward.gameObject.SetActive(false);
        spriteReward.gameObject.SetActive(true);
        spriteReward.spriteName = "noitem";
        labelItemName.stringId = 60219;
    }
}
