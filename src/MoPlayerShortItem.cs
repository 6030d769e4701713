/*
 * Fills a compact player row with the shortened last name and preferred role. It also enables or
 * disables the row, tinting the name and role white when enabled and gray when disabled.
 */
using UnityEngine;

public class MoPlayerShortItem : MonoBehaviour
{
    [SerializeField]
    UILabel _Name;
    [SerializeField]
    MoPreferedRole _Role;
    [SerializeField]
    UIButton _Button;
    [SerializeField]
    UICheckbox _CheckBox;

    public void SetPlayerInfo(PlayerInfo _info)
    {
        _Name.ShortenText(_info.caConstAttr.sLastName, "...");
        _Role.SetPosition(_info.GetPreferPosition());
    }

    public void EnableButton(bool _enable)
    {
        Color _color = _enable ? Color.white : Color.gray;
        _Name.color = _color;
        _Role.Color = _color;
        _Button.isEnabled = _enable;
        _CheckBox.enabled = _enable;
        _Button.collider.enabled = true;
    }
}
