/*
 * Shows floating resource-change effects one at a time from a queue. AddDeltaMoney records each
 * change with the pointer's world position, and Update takes one entry at a time, paced by
 * waitTime. Inventory item types appear small at the pointer; other types appear at a fixed slot
 * in userinfoPos. SetAnchor must have found the NGUI anchor before effects spawn, because each one
 * is parented to tfAnchor. A level load re-finds the anchor and drops any pending entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeltaMoneyEffectManager : MonoSingleton<DeltaMoneyEffectManager>
{
    /// <summary>
    /// Loaded lazily from Resources on the first dequeue, then reused for every later effect.
    /// </summary>
    private GameObject objectPrefab;        // 효과 오브젝트 프리팹
    private Transform tfAnchor;
    /// <summary>
    /// Seconds left before the next entry may show; it can dip slightly below zero before Update
    /// adds the next interval.
    /// </summary>
    private float waitTime;
    private List<DeltaMoney> deltaMoneyList = new List<DeltaMoney>();
	 /// <summary>
	 /// Indexed by the integer value of the entry's type; slots left at zero are never looked up,
	 /// since inventory item types take the pointer branch instead.
	 /// </summary>
	 private Vector3[] userinfoPos = new Vector3[7];
    void Awake()
    {
        userinfoPos[0] = new Vector3(-0.15f, -0.85f);
        userinfoPos[1] = new Vector3( 0.38f, -0.85f);
        userinfoPos[2] = new Vector3( 0.92f, -0.85f);
        userinfoPos[3] = Vector3.zero;
        userinfoPos[4] = Vector3.zero;
        userinfoPos[5] = Vector3.zero;
		userinfoPos[6] = new Vector3(-0.89f, -0.85f);
    }

    // Use this for initialization
    void Start()
    {
        SetAnchor();
    }

    /// <summary>
    /// The anchor belongs to the old scene, so it is found again, and queued effects are dropped so
    /// none spawn under a destroyed parent.
    /// </summary>
    void OnLevelWasLoaded()
    {
        SetAnchor();
        deltaMoneyList.Clear();
    }

    void SetAnchor()
    {
        // Searches by scene object name; if it is not found, a dialog is shown and tfAnchor keeps
        // its old value.
        GameObject objectTemp = GameObject.Find("UI Root (2D)");

        if (objectTemp == null)
        {
            Util.DisplayDialog("DeltaMoneyEffectManager", "root is null");
            return;
        }

        UIAnchor uiAnchor = objectTemp.GetComponentInChildren<UIAnchor>();
        if (uiAnchor == null)
        {
            Util.DisplayDialog("DeltaMoneyEffectManager", "anchor is null");
            return;
        }

        tfAnchor = uiAnchor.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (waitTime > 0f)
        {
            // While counting down, nothing is dequeued, so queued effects keep their spacing.
            waitTime -= Time.deltaTime;
            return;
        }

        if (deltaMoneyList.Count > 0)
        {
            DeltaMoney deltaMoney = deltaMoneyList[0];

            // 0.5초에 한번씩만 띄우도록 합니다.
            waitTime += 0.5f;

            // Taken before removal, this is the number of entries still waiting; it raises each
            // small effect 0.05 units per waiting entry so that effects fired together do not
            // overlap.
            int nListCnt = deltaMoneyList.Count - 1;
            deltaMoneyList.RemoveAt(0);

            // 프리팹을 가져옵니다.
            if (objectPrefab == null)
            {
                objectPrefab = Resources.Load("Prefabs/M_DeltaMoneyEffect") as GameObject;
            }

            // userinfo 상세 위젯에 표기합니다.
            if (IsInventoryItem(deltaMoney.eType) == false)
            {
                GameObject objectTemp = Instantiate(objectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                objectTemp.transform.parent = tfAnchor;
                objectTemp.transform.localScale = Vector3.one;

                DeltaMoneyEffect deltaMoneyEffect = objectTemp.GetComponent<DeltaMoneyEffect>();
                deltaMoneyEffect.SetData(deltaMoney.eType, deltaMoney.nDelta, false, userinfoPos[(int)deltaMoney.eType]);
            }

            // 인벤 아이템의 개수 변경의 경우 더 작은 버젼으로 띄웁니다.
            if (IsInventoryItem(deltaMoney.eType))
            {
                GameObject objectTemp = Instantiate(objectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                objectTemp.transform.parent = tfAnchor;
                objectTemp.transform.localScale = Vector3.one;

                DeltaMoneyEffect deltaMoneyEffect = objectTemp.GetComponent<DeltaMoneyEffect>();
                deltaMoneyEffect.SetData(deltaMoney.eType, deltaMoney.nDelta, true, deltaMoney.mousePosition + new Vector3(0f, nListCnt * 0.05f, 0f));
            }
        }
    }

    /// <summary>
    /// Only these three types count as inventory items and get the small pointer-anchored effect.
    /// </summary>
    bool IsInventoryItem(Constant.E_USERINFO_SETTER _eType)
    {
        if (_eType == Constant.E_USERINFO_SETTER.HEALTH_DRINK ||
            _eType == Constant.E_USERINFO_SETTER.SPORT_DRINK ||
            _eType == Constant.E_USERINFO_SETTER.TREATMENT_PACK)
        {
            return true;
        }

        return false;
    }

    public void AddDeltaMoney(Constant.E_USERINFO_SETTER _eType, int _nDelta)
    {
        // 표시할 델타 머니가 없었던 경우라면 지연 시간을 조금 더해줍니다.
        if (deltaMoneyList.Count == 0)
        {
            // The first entry after an idle queue is held back 0.2 s; later entries only join the
            // queue and do not reset the timer.
            waitTime = 0.2f;
        }

        // 델타 머니 리스트에 추가합니다.
        DeltaMoney deltaMoney = new DeltaMoney();
        deltaMoney.eType = _eType;
        deltaMoney.nDelta = _nDelta;
        // When no UI camera is current, the pointer cannot be converted and the change is not
        // queued, so no effect shows for it.
        if (UICamera.currentCamera != null)
        {
            deltaMoney.mousePosition = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
            // Lifts the point 0.1 units above the pointer and flattens z to 0.
            deltaMoney.mousePosition = new Vector3(deltaMoney.mousePosition.x, deltaMoney.mousePosition.y + 0.1f, 0f);
            deltaMoneyList.Add(deltaMoney);
        }
    }
}
