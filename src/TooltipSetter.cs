/*
 * Sets up a tooltip source on its own GameObject. The first use of ToolTip adds a TooltipColumn,
 * adds a widget collider when none exists and, if a forward target is set, adds a UIForwardEvents
 * that passes click, hover, press and drag on to it. Start sends the tooltip type and, for two
 * types, a default string ID; the setters send a player name or a role.
 */
using UnityEngine;
using Constant;

// 이놈은 던지는 역할만 하는 넘입니다. 받는 놈은.. TooltipColumn.
public class TooltipSetter : MonoBehaviour
{
    public GameObject forwardEventTarget;

    public TOOLTIP_TYPE		tooltipType = TOOLTIP_TYPE.TOOLTIP_TITLE_NORMAL;
    private TooltipColumn tooltip;
	private BoxCollider		boxCollider;

    /// <summary>
    /// A public setter called before Start still creates these components through this getter.
    /// </summary>
    private TooltipColumn ToolTip
    {
        get
        {
			if (tooltip == null)
			{
				tooltip = gameObject.AddComponent<TooltipColumn>();
			
				boxCollider = gameObject.GetComponent<BoxCollider>();
				if (boxCollider == null)
				{
					NGUITools.AddWidgetCollider(gameObject);
				}
			
				if(forwardEventTarget != null)
				{
					var forwardEvents = gameObject.AddComponent<UIForwardEvents>();
					forwardEvents.target = forwardEventTarget;
					forwardEvents.onClick = forwardEvents.onHover = forwardEvents.onPress = forwardEvents.onDrag = true;
				}
			}
			
			return tooltip;
        }
    }

    void Start()
    {
        ToolTip.SetTooltipType(tooltipType);

		if(tooltipType == TOOLTIP_TYPE.TOOLTIP_TITLE_NORMAL)
		{
			ToolTip.SetTooltipStringID(80000004);
		}
		else if(tooltipType == TOOLTIP_TYPE.TOOLTIP_ROLE)
		{
			ToolTip.SetTooltipStringID(80000003);
		}
	}

	public void SetPlayerName(TFPlayer tfPlayer)
	{
		if(tfPlayer == null)
			return;

		ToolTip.SetTooltipData(tfPlayer.caConstAttr.sFirstName + " " + tfPlayer.caConstAttr.sLastName);
	}

	public void SetPlayerName(PlayerInfo info)
	{
		if(info == null)
			return;

		ToolTip.SetTooltipData(info.caConstAttr.sFirstName + " " + info.caConstAttr.sLastName);
	}

	public void SetRole(Position pos)
	{
		ToolTip.SetTooltipData((byte)pos);
		ToolTip.SetCorrectionPos("MainRolePosition");
	}
}
