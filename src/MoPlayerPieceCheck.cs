/*
 * Drives one player piece on a field board. SetPlayerInfo fills the button sprites, position and
 * name labels, and the role-penalty mark from a PlayerInfo. The enabled state toggles the button
 * and dims both labels with it.
 */
using UnityEngine;

public class MoPlayerPieceCheck : MonoBehaviour
{
    [SerializeField]
    private UIImageButton _Button = default(UIImageButton);

    [SerializeField]
    private UICheckbox _CheckBox = default(UICheckbox);

    [SerializeField]
    private UISprite _BackgroundSprite = default(UISprite);

    [SerializeField]
    private UILabel _NameLabel = default(UILabel);

    [SerializeField]
    private UILabel _PositionLabel = default(UILabel);

    [SerializeField]
    private RolePenaltyMark _RolePenaltyMark = default(RolePenaltyMark);

    public bool IsButtonEnabled
    {
        get { return _Button.isEnabled; }
        set
        {
            _Button.isEnabled = value;
            // Disabled pieces keep their labels visible at half opacity instead of hiding them.
            float alpha = value ? 1f : 0.5f;
            _NameLabel.alpha = alpha;
            _PositionLabel.alpha = alpha;
        }
    }

    public UICheckbox CheckBox { get { return _CheckBox; } }

    public Transform RadioButtonRoot
    {
        set { _CheckBox.radioButtonRoot = value; }
    }

    public void SetPlayerInfo(PlayerInfo _info)
    {
        string spriteName = SpriteNameMap.PieceBox(_info.Position);
        // Normal, hover and pressed share the category sprite, so only the disabled state changes
        // the look; UpdateImage applies the new names.
        _Button.normalSprite = spriteName;
        _Button.hoverSprite = spriteName;
        _Button.pressedSprite = spriteName;
        _Button.disabledSprite = SpriteNameMap.PieceBoxDisabled(_info.Position);
        _Button.UpdateImage();
        _PositionLabel.text = PlayerFieldPosition.PositionName(_info.Position);
        _NameLabel.text = TrimName(_info.caConstAttr.sLastName);
        // The mark receives both the player's preferred position and the position the player
        // occupies.
        _RolePenaltyMark.Show(_info.GetPreferPosition(), _info.Position);
    }

    public void EnableButton(bool _isEnabled)
    {
        IsButtonEnabled = _isEnabled;
    }

    private static string TrimName(string _name)
    {
        // The two limits differ by the ellipsis length, so with seven as the maximum the call
        // receives 4 and 7.
        int suffixLength = "...".Length;
        int maxLength = 7;
        UtilObject.UniqueInstance.CheckNameLength(ref _name, maxLength - suffixLength, maxLength);
        return _name;
    }
}
