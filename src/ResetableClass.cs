/// <summary>
/// Base of everything SingletonManager.Reset can reset; ResetData puts the object back to its
/// first state.
/// </summary>
public abstract class ResetableClass
{
	public virtual void ResetData()
	{
	}
}
