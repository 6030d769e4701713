/*
 * Builds and maintains the gift box list. Refresh destroys the existing rows, sorts
 * GiftBoxManager's gift list newest first, creates one MoGiftItem per gift and pads the layout
 * with placeholder rows up to five. AddGiftItem and DeleteGiftItem adjust the rows and the cached
 * count without a full rebuild. All three share nGiftCount and goEmptyList, and UpdateGiftCount
 * turns the count into the label and the choice between the list and the empty view. Rows call
 * back into OnReceiveBtnClicked, which opens the receive popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoGiftUIController : MonoBehaviour
{
    /// <summary>
    /// Minimum number of rows; FillEmptyGiftData pads with placeholders up to this count.
    /// </summary>
    private const int ItemShowCnt = 5;
    public VerticalLayout layout;
    public GameObject goNoGift;
    public GameObject goGiftList;
    public GameObject giftItemPrefab;

    public UILabel labelGiftCount;
    public MoGiftReceivePopup receivePopup;
    public GameObject goDailyLoginPrefab;

    private UIDraggablePanel dragPanel;

    /// <summary>
    /// Number of real gift rows, kept in step by Refresh, AddGiftItem and DeleteGiftItem.
    /// </summary>
    int nGiftCount = 0;

    /// <summary>
    /// Placeholder rows in creation order; AddGiftItem removes them from the front.
    /// </summary>
    List<GameObject> goEmptyList = new List<GameObject>();

    void Start()
    {
        // The draggable panel is the layout's parent and must be found before Refresh uses it.
        dragPanel = layout.transform.parent.GetComponent<UIDraggablePanel>();
        Refresh();
    }

    public void Refresh()
    {
        // Destruction is deferred to the end of the frame, so childCount does not shrink during
        // this loop. DetachChildren then empties the layout at once, so FillEmptyGiftData counts
        // only the new rows.
        for (int nCnt = 0; nCnt < layout.transform.childCount; ++nCnt)
        {
            Transform obj = layout.transform.GetChild(nCnt);
            DestroyObject(obj.gameObject);
        }
        layout.transform.DetachChildren();
        goEmptyList.Clear();

        List<GiftData> gifts = Singleton<UserManager>.UniqueInstance.GiftBoxManager.lGiftList;
        nGiftCount = gifts.Count;
        // With no gifts, the empty view is shown and no rows or placeholders are built.
        if(!UpdateGiftCount())
            return;

        // Sorts the manager's own list in place, not a copy.
        gifts.Sort(giftCompare);

        for (int i = 0; i < nGiftCount; i++)
        {
            GameObject go = Instantiate(giftItemPrefab) as GameObject;
            go.transform.parent = layout.transform;
            go.name = i.ToString();
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            go.GetComponent<MoGiftItem>().SetGiftData(gifts[i], this);
        }

        // For example, two gifts get three placeholders, and five or more gifts get none.
        FillEmptyGiftData();

        layout.Reposition();
        dragPanel.RestrictWithinBounds(true);
    }

    int giftCompare(GiftData a, GiftData b)
    {
        // Negated so that later receive times come first.
        return a.receiveTime.CompareTo(b.receiveTime)*-1;
    }

    void FillEmptyGiftData()
    {
        for (int i = layout.transform.childCount; i < ItemShowCnt; i++)
        {
            GameObject go = Instantiate(giftItemPrefab) as GameObject;
            go.transform.parent = layout.transform;
            go.name = "zzz_0";
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            go.GetComponent<MoGiftItem>().SetEmptyGiftData();
            goEmptyList.Add(go);
        }
    }

    public void OnReceiveBtnClicked(ulong nGiftSrl)
    {
        receivePopup.SetReceivePopup(nGiftSrl);
    }

    public void DeleteGiftItem(ulong nGiftSrl)
    {
        // Closes the receive popup, then finds the row whose serial matches; if several rows
        // match, the last one wins.
        receivePopup.gameObject.SetActive(false);

        Int32 nDestIndex = Int32.MinValue;
        for (int i = 0; i < layout.transform.childCount; i++)
        {
            Transform itemTrans = layout.transform.GetChild(i);
            ulong nGiftSrl_Item = itemTrans.GetComponent<MoGiftItem>().GiftSrl;
            if (nGiftSrl == nGiftSrl_Item)
                nDestIndex = i;
        }

        if (nDestIndex != Int32.MinValue)
        {
            Transform destObj = layout.transform.GetChild(nDestIndex);
            // Unparenting first makes childCount drop immediately, so FillEmptyGiftData can add a
            // placeholder in the same call. With three gifts and two placeholders, deleting one
            // gift leaves four rows, and one placeholder is added.
            destObj.parent = null;
            DestroyObject(destObj.gameObject);
            // The count drops only when a matching row was found.
            --nGiftCount;
        }

        FillEmptyGiftData();

        // Refresh UI
        layout.Reposition();
        dragPanel.RestrictWithinBounds(true);
        UpdateGiftCount();
    }

    bool UpdateGiftCount()
    {
        labelGiftCount.text = nGiftCount.ToString();
        if(nGiftCount == 0)
        {
            goNoGift.SetActive(true);
            goGiftList.SetActive(false);
        }
        else
        {
            goNoGift.SetActive(false);
            goGiftList.SetActive(true);
        }
        return nGiftCount != 0;
    }

    public void AddGiftItem(GiftData gift)
    {
        GameObject go = Instantiate(giftItemPrefab) as GameObject;
        go.transform.parent = layout.transform;
        go.name = gift.nGiftSrl.ToString();
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);
        go.GetComponent<MoGiftItem>().SetGiftData(gift, this);

        nGiftCount++;

        // One placeholder is removed per added gift while any remain, so four gifts plus one
        // placeholder becomes five gifts and none.
        if (goEmptyList.Count > 0)
        {
            GameObject emptyObj = goEmptyList[0];
            goEmptyList.RemoveAt(0);
            emptyObj.transform.parent = null;
            DestroyObject(emptyObj);
        }

        // Refresh UI
        layout.Reposition();
        dragPanel.RestrictWithinBounds(true);
        UpdateGiftCount();
    }

    void OnDailyLoginPopup()
    {
        if(goDailyLoginPrefab == null)
        {
            F1Logger.Logger.LogWarning("MoGiftUIController.cs - OnDailyLoginPopup prefab is NULL!");
            return;
        }

        // Only one daily-login popup may exist; a second request logs a warning and creates
        // nothing.
        DailyLoginPopup dailyLoginPopup = FindObjectOfType(typeof(DailyLoginPopup)) as DailyLoginPopup;
        if (dailyLoginPopup != null)
        {
            F1Logger.Logger.LogWarning("MoDailyLoginPopup is Duplicate!");
            return;
        }
        Instantiate(goDailyLoginPrefab);
    }


}
