/// <summary>
/// Centre-on-child for the paged tab grid. EnableCentering says whether it may centre the panel
/// on a child when a drag ends (the component is enabled only while it may); MoTabContent turns
/// it back on once its own spring to the checked tab has finished.
/// </summary>
public class MoTabGridCenterOnChild : UICenterOnChild
{
	public bool EnableCentering
	{
		get { return enabled; }
		set { enabled = value; }
	}
}
