/*
 * Base for one entry in the recycle player list. It keeps the player, the owning list and the
 * selected and locked flags, and subclasses draw them through the three virtual hooks.
 */
using UnityEngine;

public class TradeRecycle_PlayerBase : MonoBehaviour
{
    protected PlayerInfo pInfo;
    protected TradeRecycle_PlayerList parent;

    public bool selected { get; internal set; }
    public bool locked { get; internal set; }

    public void Initialize(PlayerInfo playerInfo, TradeRecycle_PlayerList aParent)
    {
        selected = false;
        pInfo = playerInfo;
        parent = aParent;
        locked = false;
        selected = false;

        _OnPlayerInfo(playerInfo);
        _OnStateChange();
    }

    public void Hilight()
    {
        _OnHilight();
    }

    public void Select()
    {
        selected = true;
        _OnStateChange();
    }

    public void Deselect()
    {
        selected = false;
        _OnStateChange();
    }

    /// <summary>
    /// Sent to every entry once all slots are full, locking those not in a slot.
    /// </summary>
    public void LockIfDeselected()
    {
        locked = (!selected);
        _OnStateChange();
    }

    public void Unlock()
    {
        locked = false;
        _OnStateChange();
    }

    /// <summary>
    /// Clicks only ask the list to change selection; selected changes when the controller's answer
    /// comes back through Select or Deselect.
    /// </summary>
    void _OnButtonClick()
    {
        if (selected)
        {
            parent.RequesetDeselect(pInfo);
        }
        else
        {
            parent.RequestSelect(pInfo);
        }
    }

    void OnHover(bool isOver)
    {
        if (isOver)
        {
            parent.NotifyHover(pInfo);
        }
    }

    protected virtual void _OnStateChange()
    {
    }

    protected virtual void _OnHilight()
    {
    }

    protected virtual void _OnPlayerInfo(PlayerInfo playerInfo)
    {
    }
}
