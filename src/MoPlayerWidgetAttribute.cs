/*
 * Fills one label with a single player attribute score or the rounded average of six, chosen by
 * the serialized category. Single categories map straight onto PVAIDX, the three Avg categories
 * each average a fixed group of six scores through _SetAvgAttribute, and both paths end in
 * _SetAttribute writing the number into the child named "Label".
 */
using UnityEngine;

public class MoPlayerWidgetAttribute : MoPlayerWidgetBase
{
    public Category category;

    public override void SetPlayerInfo(PlayerInfo _info)
    {
        F1SimulationEngine.TFPlayerVarAttr _attribute = _info.caVarAttr.Clone();
        // Values below _AvgBegin are cast directly to PVAIDX, so the order of the first eighteen
        // Category members must match PVAIDX's numeric values.
        if (category < Category._AvgBegin)
        {
            _SetAttribute(_attribute.GetScore((Constant.PVAIDX)category));
        }
        else switch (category)
        {
            // AvgAttack has the same value as _AvgBegin, so this case covers it.
            case Category._AvgBegin:
                _SetAvgAttribute(
                    _attribute.GetScore(Constant.PVAIDX.PVA_BEGIN),
                    _attribute.GetScore(Constant.PVAIDX.PVA_DRIBBLE),
                    _attribute.GetScore(Constant.PVAIDX.PVA_CROSS),
                    _attribute.GetScore(Constant.PVAIDX.PVA_SHOOTDISTANCE),
                    _attribute.GetScore(Constant.PVAIDX.PVA_SHOOTACCURACY),
                    _attribute.GetScore(Constant.PVAIDX.PVA_TECHNIQUE));
                break;

            case Category.AvgDefense:
                _SetAvgAttribute(
                    _attribute.GetScore(Constant.PVAIDX.PVA_TACKLE),
                    _attribute.GetScore(Constant.PVAIDX.PVA_MARKING),
                    _attribute.GetScore(Constant.PVAIDX.PVA_POSITIONING),
                    _attribute.GetScore(Constant.PVAIDX.PVA_HEADING),
                    _attribute.GetScore(Constant.PVAIDX.PVA_JUMP),
                    _attribute.GetScore(Constant.PVAIDX.PVA_HANDLING));
                break;

            case Category.AvgPnm:
                _SetAvgAttribute(
                    _attribute.GetScore(Constant.PVAIDX.PVA_FITNESS),
                    _attribute.GetScore(Constant.PVAIDX.PVA_STRENGTH),
                    _attribute.GetScore(Constant.PVAIDX.PVA_AGGRESSION),
                    _attribute.GetScore(Constant.PVAIDX.PVA_SPEED),
                    _attribute.GetScore(Constant.PVAIDX.PVA_OFFTHEBALL),
                    _attribute.GetScore(Constant.PVAIDX.PVA_DECISION));
                break;
        }
    }

    #region interface

    public void _SetAttribute(int _attribute)
    {
        label.text = _attribute.ToString();
    }

    public void _SetAvgAttribute(params int[] _attributeS)
    {
        int _sum = 0;
        for (int i = 0; i < _attributeS.Length; ++i)
        {
            _sum += _attributeS[i];
        }
        // Float division, then Mathf.RoundToInt, which rounds halves to the nearest even integer.
        // Example: 70, 72, 75, 68, 80, 66 sum to 431, and 431 / 6 ≈ 71.83 gives 72.
        float _value = (float)_sum / (float)_attributeS.Length;
        _SetAttribute(Mathf.RoundToInt(_value));
    }

    #endregion

    private UILabel _label;

    private UILabel label
    {
        get
        {
            // Looked up once on first use and cached; without a "Label" child this access throws.
            if (_label == null)
            {
                _label = transform.Find("Label").GetComponent<UILabel>();
            }
            return _label;
        }
    }

    #region typedef

    public enum Category
    {
        Pass,
        Dribble,
        Cross,
        ShootDistance,
        ShootAccuracy,
        Technique,

        Tackle,
        Marking,
        Positioning,
        Heading,
        Jump,
        Handling,

        Fitness,
        Strength,
        Aggression,
        Speed,
        OffTheBall,
        Decision,

        /// <summary>
        /// Marks where the average categories start and shares its value with AvgAttack.
        /// </summary>
        _AvgBegin,
        AvgAttack = _AvgBegin,
        AvgDefense,
        AvgPnm
    }
    #endregion
}
