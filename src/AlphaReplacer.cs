/*
 * Sets one alpha value on every NGUI label and sprite found under a parent, keeping each one's
 * RGB. Initialize gathers the components once, so Run must come after it and does not reach
 * children added later.
 */
using UnityEngine;

public class AlphaReplacer {


    #region data
    private UILabel[] LabelS;
    private UISprite[] SpriteS;
    #endregion data

    #region operation
    public void Initialize(GameObject _parent) {
        LabelS = _parent.GetComponentsInChildren<UILabel>();
        SpriteS = _parent.GetComponentsInChildren<UISprite>();
    }
    /// <summary>
    /// Alpha is replaced, not scaled: Run(0.5f) on a label colored (1,0,0,0.8) gives (1,0,0,0.5).
    /// </summary>
    public void Run(float _alpha) {
        for (int i = 0; i < LabelS.Length; i++) {
            UILabel label = LabelS[i];
            Color original = label.color;
            label.color = new Color(original.r, original.g, original.b, _alpha);
        }
        for (int i = 0; i < SpriteS.Length; i++) {
            UISprite sprite = SpriteS[i];
            Color original = sprite.color;
            sprite.color = new Color(original.r, original.g, original.b, _alpha);
        }
    }
    #endregion operation
}
