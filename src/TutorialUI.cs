using UnityEngine;
using System.Collections;

public class TutorialUI : MonoBehaviour
{
    [SerializeField]
    UISprite spriteIcon;

    [SerializeField]
    GameObject objectBody;

    [SerializeField]
    UISprite spriteTutorialBg;

    [SerializeField]
    UISprite spriteArrow;

    [SerializeField]
    UILabel labelTitle;

    [SerializeField]
    GameObject objectNext;

    [SerializeField]
    UILabel labelNext;

    [SerializeField]
    VerticalLayout layoutDesc;

    float width = 0;
    float height = 0;
    float iconXPos = 0;
    string sMoveScene = string.Empty;

    static float MIN_WIDTH = 300;

    void Awake()
    {
        UIAnchor anchor = Util.GetAnchor();
        transform.parent = anchor.transform;
        transform.localScale = Vector3.one;
        transform.localPosition = new Vector3(0, 0, -800);

        // Next stays inactive until Start finishes fading in, so OnClickNext cannot fire during
        // the intro.
        objectNext.SetActive(false);
    }

    /// <summary>
    /// Alpha snaps to 0, waits 0.4 s, fades in over 0.5 s, and after another 1 s shows Next, about
    /// 1.4 s after Start.
    /// </summary>
    IEnumerator Start()
    {
        TweenAlpha.Begin(spriteIcon.gameObject, 0, 0);
        TweenAlpha.Begin(objectBody, 0, 0);

        yield return new WaitForSeconds(0.4f);

        TweenAlpha.Begin(spriteIcon.gameObject, 0.5f, 1);
        TweenAlpha.Begin(objectBody, 0.5f, 1);

        yield return new WaitForSeconds(1f);

        objectNext.SetActive(true);
        TweenAlpha.Begin(objectNext, 0f, 0);
        TweenAlpha.Begin(objectNext, 0.4f, 1);

        PopupManager popuManager = FindObjectOfType(typeof(PopupManager)) as PopupManager;

        // Skipped when no PopupManager exists; the message needs no receiver.
        if (popuManager != null)
        {
            popuManager.SendMessage("RepositionLayer", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Called through SendMessage right after Instantiate, so it runs after Awake and before Start.
    /// The order matters: the icon position sets the width limit, the label sizes replace that
    /// width, and the body uses the final width and height.
    /// </summary>
    public void SetData(int _nIndex)
    {
        TutorialData pTutorialData = Singleton<TFPermanentData>.UniqueInstance.GetTutorialData(_nIndex);
        // On missing data it returns with nothing positioned.
        if (pTutorialData == null)
        {
            Util.DisplayDialog("TutorialUI", "data is null");
            return;
        }

        sMoveScene = pTutorialData.sMoveScene;

        SetDataIcon(pTutorialData);
        SetMaxWidth(pTutorialData);
        SetText(pTutorialData);
        SetDataBody(pTutorialData);

        if (_nIndex == TutorialManager.LAST_INDEX)
        {
            labelNext.stringId = 60039;
        }
        else
        {
            labelNext.stringId = 60038;
        }

        ObjectExtension.ActiveSpriteMakePixelPerfect(gameObject);
    }

    void SetDataIcon(TutorialData _data)
    {
        spriteIcon.spriteName = _data.sIconName;

        // sButtonName must name an active object in the loaded scene; GameObject.Find returns null
        // otherwise and the next line throws.
        GameObject pMoveObject = GameObject.Find(_data.sButtonName);
        spriteIcon.transform.position = new Vector3(pMoveObject.transform.position.x, pMoveObject.transform.position.y, spriteIcon.transform.position.z);

        iconXPos = spriteIcon.transform.localPosition.x;
    }

    void SetMaxWidth(TutorialData _data)
    {
        // With icon local x = 100, LEFT gives 760 - 480 - 50 = 230 and RIGHT gives 480 - 50 = 430.
        // Any other alignment keeps the current width before the 50 is taken off.
        if (_data.eAlign == TutorialData.E_ALIGN.LEFT)
        {
            width = 760 - (380 + spriteIcon.transform.localPosition.x);
        }
        else if (_data.eAlign == TutorialData.E_ALIGN.RIGHT)
        {
            width = 380 + spriteIcon.transform.localPosition.x;
        }

        width -= 50;
    }

    void SetText(TutorialData _data)
    {
        string sDesc = Singleton<StringTable>.UniqueInstance.GetString(_data.nDescStringId);
        // Blank lines are dropped; an empty description makes no rows and the bubble is 300 by
        // 110.
        string[] descList = sDesc.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

        Vector2 vecLabelSizeSum = new Vector2();

        for (int i = 0; i < descList.Length; ++i)
        {
            GameObject objectDesc = Instantiate(Resources.Load("Prefabs/TutorialUIDesc")) as GameObject;
            objectDesc.transform.parent = layoutDesc.transform;
            objectDesc.transform.localPosition = Vector3.zero;
            objectDesc.transform.localScale = Vector3.one;
            // Names count down, so three lines become 03_desc, 02_desc, 01_desc.
            objectDesc.name = string.Format("{0:00}_desc", descList.Length - i);

            Vector2 vecLabelSize = objectDesc.GetComponent<TutorialUIDesc>().SetData(descList[i], (int)width);

            Debug.Log(string.Format("[TutorialUI::SetText] i[{0}] vec[{1}]", i, vecLabelSize));

            // Labels of 200x20 and 150x20 with interSpace 5 give 300 by 50, so the bubble is 300
            // by 160.
            if (vecLabelSizeSum.x < vecLabelSize.x + 100)
            {
                vecLabelSizeSum.x = vecLabelSize.x + 100;
            }

            vecLabelSizeSum.y += vecLabelSize.y + layoutDesc.interSpace;
        }

        layoutDesc.Reposition();

        width = Mathf.Max(MIN_WIDTH, vecLabelSizeSum.x);
        height = vecLabelSizeSum.y + 110.0f;

        Debug.Log(string.Format("[TutorialUI::SetText] labelSizeSum[{0}]", vecLabelSizeSum));
    }

    void SetDataBody(TutorialData _data)
    {
        float halfMaxWidth = width / 2;

        Debug.Log(string.Format("[TutorialUI::SetDataBody] maxWidth[{0}] halfMaxWidth[{1}]", width, halfMaxWidth));

        // Body x plus arrow x is iconXPos + 10 for LEFT and iconXPos - 10 for RIGHT, whatever the
        // width.
        if (_data.eAlign == TutorialData.E_ALIGN.LEFT)
        {
            objectBody.transform.localPosition = new Vector3(iconXPos + halfMaxWidth - 30, objectBody.transform.localPosition.y, -1);
            spriteArrow.transform.localPosition = new Vector3(40 - halfMaxWidth, 0, 0);
        }
        else if (_data.eAlign == TutorialData.E_ALIGN.RIGHT)
        {
            objectBody.transform.localPosition = new Vector3(iconXPos - halfMaxWidth + 30, objectBody.transform.localPosition.y, -1);
            spriteArrow.transform.localPosition = new Vector3(halfMaxWidth - 40, 0, 0);
        }

        spriteTutorialBg.transform.localScale = new Vector3(width, height, 1);

        labelTitle.transform.localPosition = new Vector3(70 - halfMaxWidth, height - 35, -1);
        objectNext.transform.localPosition = new Vector3(halfMaxWidth - 60, height - 37, -1);
        layoutDesc.transform.localPosition = new Vector3(40 - halfMaxWidth, layoutDesc.transform.localPosition.y, layoutDesc.transform.localPosition.z);
        labelTitle.stringId = _data.nTitleStringId;
    }

    void OnClickNext()
    {
        // Hiding Next first stops a second click during the fade-out.
        objectNext.SetActive(false);
        gameObject.TweenAlphaBegin(0.5f, 0);

        // The last step stores the flag TutorialManager reads on this platform, sends CI_EndTutorial
        // with 1, then loads sMoveScene.
        // Earlier steps only advance nStep before loading.
        if (TutorialManager.UniqueInstance.nStep == TutorialManager.LAST_INDEX)
        {
            FreeData freeData = new FreeData();
#if UNITY_IOS || UNITY_ANDROID
            freeData.m_eFreeDataId = FreeData.E_ID.TUTORIAL_MOBILE;
#else
            freeData.m_eFreeDataId = FreeData.E_ID.TUTORIAL;
#endif
            freeData.m_nArg1 = 1;

            Singleton<UserManager>.UniqueInstance.freeDataManager.UpdateFreeData(freeData);

            NetworkModule.OutPacket packetToGS = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_EndTutorial);
            packetToGS.Encode4(System.Convert.ToInt32(true));
            NetworkManager.UniqueInstance.SendPacket(packetToGS, Protocol.EINTERCLIENT.NUM_IC);

            Util.LoadLevel(sMoveScene);
        }
        else
        {
            TutorialManager.UniqueInstance.nStep++;
            Util.LoadLevel(sMoveScene);
        }
    }
}
