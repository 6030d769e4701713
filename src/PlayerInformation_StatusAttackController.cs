/// <summary>
/// Attack page of the player information screen: the six attack attributes (PVA_PASS through PVA_TECHNIQUE).
/// </summary>
public class PlayerInformation_StatusAttackController : PlayerInformation_StatusCategoryController {
	protected override Constant.ESCORE_CATEGORY eCategory { get { return Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK; } }
	protected override Constant.PVAIDX eFirstAttribute { get { return Constant.PVAIDX.PVA_PASS; } }

	protected override void SetTriangleFlag(bool bIsUp)
	{
		TriangleController.SetAttackFlag(bIsUp, (float)(pInfo.caVarAttr.GetOffenseStatSum() / (600.0f) * 100.0f));
	}

	protected override bool HasScoreDif()
	{
		return pInfo.IsAttackScoreDif();
	}
}
