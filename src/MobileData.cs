/// <summary>
/// Holds one mobile sub-menu value; UserManager creates and exposes one instance.
/// </summary>
public class MobileData
{
	public MobileSubMenu SubMenu;
}
