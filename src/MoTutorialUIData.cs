/*
 * Shows one tutorial step. SetData looks up the step's data by index, copies the icon from the
 * matching scene button, fills the title and description lines, sizes the background to the text,
 * and then starts a coroutine that fades the panel in and highlights that button. The methods
 * share nIndex and height. nIndex must be set before SetDataIcon and the coroutine, and SetText
 * must run before the background is scaled. Awake hides the overlay, body and highlight so the
 * first fade starts from hidden.
 */
using UnityEngine;
using System.Collections;

public class MoTutorialUIData : MonoBehaviour {

    [SerializeField] private GameObject[] objSceneButtons; 
    [SerializeField] private GameObject objBlack;
    [SerializeField] private GameObject objBody;
    [SerializeField] private GameObject objBG;
    [SerializeField] private GameObject objNextButton;
    [SerializeField] private UILabel labelNext;
    [SerializeField] private UISprite spriteIcon;
    [SerializeField] private UILabel labelTitle;
    [SerializeField] private GameObject objMenuSelect;
    [SerializeField] private VerticalLayout layoutDesc;

    private int nIndex;
    private float height;

    private void Awake()
    {
        objBlack.SetActive(false);
        objBody.SetActive(false);
        objMenuSelect.SetActive(false);
    }

    public void SetData(int _nIndex)
    {
        TutorialData tInfo = Singleton<TFPermanentData>.UniqueInstance.GetTutorialData(_nIndex);
        if (tInfo == null)
        {
            Util.DisplayDialog("TutorialUI", "data is null");
            return;
        }
        // Assigned only after the null check, so a missing entry keeps the previous index and
        // starts no fade.
        nIndex = _nIndex;

        SetDataIcon(tInfo);
        SetDataName(tInfo);

        // Left-aligned steps slide the body to x -255 and all others to x 245, over 0.3 s.
        if (tInfo.eAlign == TutorialData.E_ALIGN.LEFT)
        {
            TweenPosition.Begin(objBody, 0.3f, new Vector3(-255f, 0f, -30f));
        }
        else
        {
            TweenPosition.Begin(objBody, 0.3f, new Vector3(245f, 0f, -30f));
        }
        SetText(tInfo);
        // Background height is the description height plus 260, with a floor of 508. A height of
        // 300 gives 560, and a height of 100 gives 508.
        objBG.transform.localScale = new Vector3(501f, Mathf.Max(508f, height+260f));
        // Keeps the Next button tied to the background's bottom edge: with a height of 560, y =
        // 280 - 560 = -280.
        objNextButton.transform.localPosition =new Vector3(183f, 280f - objBG.transform.localScale.y);

        if (_nIndex == TutorialManager.LAST_INDEX)
        {
            labelNext.stringId = 230001;
        }
        else
        {
            labelNext.stringId = 230000;
        }

        StartCoroutine("fadeInEffect");

    }

    private void SetDataIcon(TutorialData _data)
    {
        // Tries two child paths for the icon. If neither exists, tSprite stays null and the
        // GetComponent call throws.
        Transform tSprite = objSceneButtons[nIndex].transform.FindChild("Background_icon");
        if(tSprite == null)
            tSprite = objSceneButtons[nIndex].transform.FindChild("icon/Sprite_icon");

        UISprite spriteButton = tSprite.GetComponent<UISprite>();
        spriteIcon.spriteName = spriteButton.spriteName;
    }
    private void SetDataName(TutorialData _data)
    {
        labelTitle.stringId = _data.nTitleStringId;
    }
    private void SetText(TutorialData _data)
    {
        // Destroy only takes effect at the end of the frame. DetachChildren empties the layout at
        // once, so Reposition sees only the new lines.
        for (int i = 0; i < layoutDesc.transform.childCount; ++i)
            Destroy(layoutDesc.transform.GetChild(i).gameObject);
        layoutDesc.transform.DetachChildren();

        string str = Singleton<StringTable>.UniqueInstance.GetString(_data.nDescStringId);
        // Each non-empty line of the description becomes one prefab instance, and blank lines are
        // dropped.
        string[] strarr = str.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        height = 0f;
        for (int i = 0; i < strarr.Length; ++i)
        {
            GameObject newObj = Instantiate(Resources.Load("Prefabs/M_TutorialUIDesc")) as GameObject;
            newObj.transform.parent = layoutDesc.transform;
            newObj.transform.localPosition = Vector3.zero;
            newObj.transform.localScale = Vector3.one;
            newObj.name = string.Format("{0:00}_desc", i);
            // Sums each line's reported y size plus 5 for spacing, so two lines of 40 give a
            // height of 90.
            height += newObj.GetComponent<TutorialUIDesc>().SetData(strarr[i], 0).y;
            height += 5f;
        }
        layoutDesc.Reposition();
        Debug.Log(string.Format("[MoTutorialUIData::SetText] height[{0}]", height));
    }


    IEnumerator fadeInEffect()
    {
        
        // Only the first step fades in the black overlay and then the body, 0.5 s apart. Later
        // steps leave them as they are.
        if (nIndex == 0)
        {
            objBlack.SetActive(true);
            TweenAlpha.Begin(objBlack, 0f, 0f);
            TweenAlpha.Begin(objBlack, 0.5f, 1f);
            yield return new WaitForSeconds(0.5f);
            objBody.SetActive(true);

            TweenAlpha.Begin(objBody, 0f, 0f);
            TweenAlpha.Begin(objBody, 0.5f, 1f);
        }

        objMenuSelect.SetActive(true);

        // The highlight takes the button's position and is then offset by -20 on z.
        objMenuSelect.transform.localPosition = objSceneButtons[nIndex].transform.localPosition;
        objMenuSelect.transform.localPosition += new Vector3(0f, 0f, -20f);

        // Highlight size is the button background's scale shrunk by 10 on both axes, with height
        // at least 92: 200x80 becomes 190x92.
        Vector3 scale = objSceneButtons[nIndex].transform.FindChild("Background_bg").localScale;
        scale += new Vector3(-10f, -10f);
        scale.Set(scale.x, Mathf.Max(92f,scale.y), scale.z);

        objMenuSelect.transform.localScale = scale;

        TweenAlpha.Begin(objMenuSelect, 0f, 0f);
        TweenAlpha.Begin(objMenuSelect, 0.5f, 1f);

        yield return new WaitForSeconds(0.1f);
        // After 0.1 s, the button fades from 0.5 to full alpha over 0.3 s and is moved -20 on z.
        TweenAlpha.Begin(objSceneButtons[nIndex], 0f, 0.5f);
        TweenAlpha.Begin(objSceneButtons[nIndex], 0.3f, 1f);

        objSceneButtons[nIndex].transform.localPosition += new Vector3(0f, 0f, -20f);
    }

    void OnClickNextButton()
    {
        // Reading through a Vector2 drops z, so writing it back sets z to 0 and removes the -20
        // offset applied in the fade.
        Vector2 pos = objSceneButtons[nIndex].transform.localPosition;
        objSceneButtons[nIndex].transform.localPosition = pos;
    }

}//end of class MoTutorialUIData
