/// <summary>
/// What an FFEventDispatcher hands its data listeners: the data passed to Dispatch and the
/// dispatcher that fired it.
/// </summary>
public class FFEvent
{
	private object data;
	private IDispatcher dispatcher;

	public FFEvent(IDispatcher dispatcher, object data)
	{
		this.dispatcher = dispatcher;
		this.data = data;
	}

	public object Data
	{
		get { return data; }
	}

	public IDispatcher Dispatcher
	{
		get { return dispatcher; }
	}
}
