/*
 * At startup, loads a close-button prefab from Resources, parents it under this object and pins it
 * to the top-right corner of the bg sprite through its PositionOffset. It then wires the button's
 * click to act on target. Depending on eType, the click either deactivates target or gets a
 * ButtonDestroy aimed at target. When functionName is set, the click is also forwarded to target
 * and sends that message to it. OnClickCancel lets a key binding trigger the same click by finding
 * the spawned child by name and sending it OnClick.
 */
using UnityEngine;

public class CloseButton : MonoBehaviour {

    public UISprite bg;

    public GameObject target;

    [SerializeField]
    private string functionName = string.Empty;

    public enum E_TYPE
    {
        DISABLE,    // 타겟을 비활성화 시키는 메시지 
        DESTROY     // 타겟을 destroy 하는 메시지
    };

    public E_TYPE eType;
	
    void Start()
    {
        if (target == null)
        {
            // Defaults target to this object, so the disable or destroy action wired below has
            // something to act on.
            target = gameObject;
        }

        GameObject prefab = Resources.Load("Prefabs/CloseButton") as GameObject;
        if (prefab == null)
        {
            Util.DisplayDialog("CloseButton", "prefab is null");
            return;
        }

        GameObject buttonObj = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
        if (buttonObj == null)
        {
            Util.DisplayDialog("CloseButton", "button is null");
            return;
        }

        buttonObj.transform.parent = gameObject.transform;
        buttonObj.transform.localPosition = new Vector3(0.0f, 0.0f, -10.0f);
        buttonObj.transform.localScale = Vector3.one;

        PositionOffset offset = buttonObj.GetComponent<PositionOffset>();
        if (offset == null)
        {
            Util.DisplayDialog("CloseButton", "offset is null");
            return;
        }
        offset.target = bg;
        offset.side = PositionOffset.Side.TopRight;
        offset.xOffset = -9.5f;
        offset.yOffset = -4.5f;

        if (target != null && !string.IsNullOrEmpty(functionName))
        {
            UIForwardEvents forwardEvent = buttonObj.AddComponent<UIForwardEvents>();
            forwardEvent.target = target;
            forwardEvent.onClick = true;
        }


        if (target != null && !string.IsNullOrEmpty(functionName) )
        {
            UIButtonMessage msg = buttonObj.AddComponent<UIButtonMessage>();
            msg.target = target;
            msg.functionName = functionName; 
        }
        
        if (eType == E_TYPE.DISABLE)
        {
            UIButtonActivate disable = buttonObj.AddComponent<UIButtonActivate>();
            disable.target = target;
            disable.state = false;
        }
        else
        {
            ButtonDestroy dest = buttonObj.AddComponent<ButtonDestroy>();
            dest.target = target;
        }
    }

    // UIKeyBinding 으로 카메라로 캡쳐하여 이벤트를 던진다. UIScrollView 에서 막히는 경우 발생.
    // target을 해제한다
    void OnClickCancel()
    {
        // Instantiate names the copy after the prefab with a "(Clone)" suffix, which is why this
        // exact child name is searched; if the prefab is renamed, this lookup finds nothing and
        // the call does nothing.
        Transform buttonObj = transform.FindChild("CloseButton(Clone)");
        if (buttonObj != null)
        {
            buttonObj.SendMessage("OnClick");
        }
    }
}
