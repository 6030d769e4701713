// Stand-in of the NetInterface SDK module: it holds no state here, so set-up and reset do nothing.
public static class NetInterface
{
	public static void StaticInit()
	{
	}

	public static void Reset()
	{
	}
}
