using System;
using System.Collections;
using NextGen.Events;

/// <summary>
/// The outcome a task reports with OnCompleted.
/// </summary>
public class TaskResultArgs : EventArgs
{
	public enum ResultType
	{
		Success,
		Fail
	}

	public ResultType Result { get; private set; }

	public TaskResultArgs(ResultType result)
	{
		Result = result;
	}
}

/// <summary>
/// One step of a TasksManager chain, run as a coroutine. It is over when it dispatches
/// OnCompleted, not when Execute ends.
/// </summary>
public abstract class ATask
{
	public GameEventAction<object, TaskResultArgs> OnCompleted;

	public float Progress { get; private set; }

	protected abstract IEnumerator Execute();

	internal IEnumerator Run()
	{
		return Execute();
	}

	protected void ProgressChanged(float progress)
	{
		Progress = progress;
	}

	public virtual void Uninit()
	{
		EventsManager.Clear(OnCompleted);
	}
}
