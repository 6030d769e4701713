/// <summary>
/// 模擬系統參數
/// </summary>
public struct SimulationParameter {
    public float GoalRatioParam;

    public float GetGoalRatioParam(Constant.LEAGUE_TYPE _eLeagueType) {
        float ret = 1.0f;
        // PVE leagues always get 1.0; every other league type uses the stored GoalRatioParam.
        return _eLeagueType == Constant.LEAGUE_TYPE.LEAGUE_TYPE_PVE ? ret : GoalRatioParam;
    }
}
