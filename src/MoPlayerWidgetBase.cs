/*
 * Base for player widgets; SetPlayerInfo does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class MoPlayerWidgetBase : MonoBehaviour
{
    public virtual void SetPlayerInfo(PlayerInfo _info)
    {
    }
}
