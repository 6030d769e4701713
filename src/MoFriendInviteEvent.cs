/*
 * Shows progress in the invite event. It writes the invited count from the INVITE_EVENT_COUNT
 * free-data record as "xN" and turns on up to three tween objects as the count passes 10, 20 and
 * 30. The display is set once in Start, and SetInviteEvent is public so it can be run again.
 */
using UnityEngine;

public class MoFriendInviteEvent : MonoBehaviour 
{
    [SerializeField] UILabel labelInvitedCount;
    [SerializeField] TweenScale[] atweenScale;


    void Start()
    {
        SetInviteEvent();
    }

    void Update()
    {

    }

    public void SetInviteEvent()
    {
        FreeData freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.INVITE_EVENT_COUNT);
        if(freeData != null)
        {
            labelInvitedCount.text = "x" + freeData.m_nArg1.ToString();
            // The thresholds add up: a count of 25 turns on objects 0 and 1. Nothing here turns
            // them off again.
            if(freeData.m_nArg1 >= 10)
            {
                atweenScale[0].gameObject.SetActive(true);
            }
            if (freeData.m_nArg1 >= 20)
            {
                atweenScale[1].gameObject.SetActive(true);
            }
            if (freeData.m_nArg1 >= 30)
            {
                atweenScale[2].gameObject.SetActive(true);
            }
        }
        else
        {
            // With no record, the label reads "x0" and the tween objects are left as they are.
            labelInvitedCount.text = "x0";
        }
    }
	
}
