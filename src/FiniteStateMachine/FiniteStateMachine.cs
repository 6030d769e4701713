namespace FiniteStateMachine
{

	/** Delegate type as a function pointer. */
	public delegate void Action();
}
