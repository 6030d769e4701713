/*
 * Runs the startup loading steps as one Async.Series. Only steps whose target is not yet loaded or
 * initialized are added, except Verify, which is always added. Each step is wrapped so it first
 * sets currentTask and progress and notifies the progress callback, then runs the real action.
 * When the series ends, PveInfo.SetPvEStageData and then _OnEnd receive the error string; _OnEnd
 * marks the process done and notifies once more.
 */
using System;

public class PrerequisiteProcess
{
	public static int dlcActionIdx = 0;
	public static int totalActionCount = 0;

	/// <summary>
	/// Private, so Run is the only way to build one, and Run starts the series straight away.
	/// </summary>
	PrerequisiteProcess(System.Action<PrerequisiteProcess> _progressCallback)
	{
		currentTask = string.Empty;
		isDone = false;
		progress = 0;
		error = string.Empty;

		progressCallback = _progressCallback;
		serires = new Async.Series();

		if (!Singleton<DlcManager>.UniqueInstance.IsInitialized)
			_Add("Organizing Training", MonoSingleton<NetworkManager>.UniqueInstance.ConnectMaintenance);
	
		if (!Singleton<DlcManager>.UniqueInstance.IsInitialized)
			_Add("Setting Ticket Price", Singleton<DlcManager>.UniqueInstance.Initialize);

		_Add("Calculating Fixtures", Singleton<DlcManager>.UniqueInstance.Verify);
		// Taken right after Verify is queued, so it counts the queued steps up to and including
		// Verify.
		DlcVerifier.dlcActionIdx = serires.remainedCount;

		if (!Singleton<StringTable>.UniqueInstance.isLoaded)
			_Add("Opening Shop", Singleton<StringTable>.UniqueInstance.LoadString);

		if (!Singleton<TFPermanentData>.UniqueInstance.isLoaded)
			_Add("Getting Players in Formation", Singleton<TFPermanentData>.UniqueInstance.LoadAll);

		if (!Singleton<F1SimulationEngine.SimPreparer>.UniqueInstance.isLoaded)
			_Add("Checking Friendlies", Singleton<F1SimulationEngine.SimPreparer>.UniqueInstance.LoadEventNodeParam);

		serires.OnEnd(Singleton<UserManager>.UniqueInstance.PveInfo.SetPvEStageData);
		serires.OnEnd(_OnEnd);

		// Read before Run, so it holds the full step count that progress divides by.
		actionCount = serires.remainedCount;
		DlcVerifier.totalActionCount = actionCount;
	}

	System.Action<PrerequisiteProcess> progressCallback;

	int actionCount;

	Async.Series serires;


	public string currentTask { get; internal set; }
	public float progress { get; internal set; }
	public bool isDone { get; internal set; }
	public string error { get; internal set; }

	// Validation
	public bool isSuccessfullyDone { get { return isDone && string.IsNullOrEmpty(error); } }

	public static PrerequisiteProcess Run(System.Action<PrerequisiteProcess> _progressCallback = null)
	{
		var impl = new PrerequisiteProcess(_progressCallback);
		impl._Run();
		return impl;	
	}

	public static PrerequisiteProcess Run(System.Action<string> _endCallback)
	{
		System.Action<PrerequisiteProcess> _callback = (PrerequisiteProcess _process) =>
		{
			if (_process.isDone && _endCallback != null)
				_endCallback(_process.error);
		};

		var impl = new PrerequisiteProcess(_callback);
		impl._Run();
		return impl;
	}

	private void _Run()
	{
		serires.Run();
	}

	private void _Add(string _desc, System.Action<System.Action<string>> _action)
	{
		serires.Add((System.Action<string> callback) =>
		{
			_OnProgress(_desc);
			_action(callback);
		});
	}

	private void _OnProgress(string _desc)
	{
		var remainedCount = serires.remainedCount;

		currentTask = _desc;
		// Fraction done before the current step: with 5 steps, the first reports 1 - 5/5 = 0 and
		// the second 1 - 4/5 = 0.2.
		progress = 1.0f - ((float) remainedCount / (float) actionCount);
		if (progressCallback != null)
			progressCallback(this);
		GC.Collect();
	}

	private void _OnEnd(string _error)
	{
		currentTask = string.IsNullOrEmpty(_error) ? "Completed" : "Error";
		isDone = true;
		error = _error;
		if (string.IsNullOrEmpty(_error))
		{
			// On success the queue must be empty; a leftover count throws.
			if (serires.remainedCount != 0)
				throw new InvalidCastException("Something wrong " + serires.remainedCount);
			progress = 1.0f;
		}
		if (progressCallback != null)
			progressCallback(this);
	}
}
