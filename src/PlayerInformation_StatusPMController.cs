/// <summary>
/// Physical/mental page of the player information screen: the six attributes PVA_FITNESS through PVA_DECISION.
/// </summary>
public class PlayerInformation_StatusPMController : PlayerInformation_StatusCategoryController {
	protected override Constant.ESCORE_CATEGORY eCategory { get { return Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_PM; } }
	protected override Constant.PVAIDX eFirstAttribute { get { return Constant.PVAIDX.PVA_FITNESS; } }

	protected override void SetTriangleFlag(bool bIsUp)
	{
		TriangleController.SetPMFlag(bIsUp, (float)(pInfo.caVarAttr.GetPMStatSum() / (600.0f) * 100.0f));
	}

	protected override bool HasScoreDif()
	{
		return pInfo.IsPMScoreDif();
	}
}
