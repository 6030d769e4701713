/*
 * Shows the player's stat total, or, in the TeamManage and Training scenes, a level-up marker
 * instead when _ShowLevelUp is set and any of the first three UpPoint entries reaches 5.
 */
using UnityEngine;
using System;

public class MoPlayerWidgetGrade : MoPlayerWidgetBase
{
    #region implements
    public override void SetPlayerInfo(PlayerInfo _info)
    {
        int[] _upPoints = _info.UpPoint;
        // UpPoint needs at least three entries; for example {2, 5, 1} gives 5 and shows the
        // marker.
        int _maxLevel = _upPoints[0];
        for (int i = 1; i < 3; ++i )
        {
            _maxLevel = Math.Max(_maxLevel, _upPoints[i] );
        }

        bool isTraining = Application.loadedLevelName == "TeamManage"
            || Application.loadedLevelName == "Training";
        bool _showLevelUp = isTraining && _ShowLevelUp && _maxLevel >= 5;
        int _totalStatus = _info.caVarAttr.GetStatSum();

        _LevelUp.SetActive(_showLevelUp);
        _Label.gameObject.SetActive(!_showLevelUp);
        
        if (!_showLevelUp) // 레벨업 표시하지 않음.
        {
            _Label.text = _totalStatus.ToString();
        }
    }
    #endregion

    [SerializeField]
    private UILabel _Label;

    [SerializeField]
    private GameObject _LevelUp;

    [SerializeField]
    private bool _ShowLevelUp = true;
}
