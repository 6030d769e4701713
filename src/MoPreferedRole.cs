/// <summary>
/// ----------------------------------------------------------------------------
/// 프리퍼드 포지션 출력 전용.
/// </summary>
public class MoPreferedRole : MoRole {
	/// <summary>
	/// Uses the preferred-role background sprite instead of the normal one.
	/// </summary>
	public override void SetPosition( Position _pos )
	{
		SetPreferredRole( _pos );
	}
}
