using System.Collections.Generic;
using NextGen.Events;
using UnityEngine;

/// <summary>
/// Runs tasks one after another, in the order added: OnCompleted when all succeeded, OnBroken
/// at the first that did not.
/// </summary>
public class TasksManager
{
	public enum ExecuteMode
	{
		Sync
	}

	/// <summary>
	/// The object whose coroutines run the tasks; it survives scene changes.
	/// </summary>
	class Runner : MonoBehaviour
	{
	}

	static Runner runner;

	public GameEventAction OnCompleted;
	public GameEventAction OnBroken;

	readonly Queue<ATask> tasks = new Queue<ATask>();

	public TasksManager(ExecuteMode mode)
	{
	}

	public void AddTask(ATask task)
	{
		tasks.Enqueue(task);
	}

	public void Start()
	{
		if (runner == null)
		{
			GameObject go = new GameObject("-TasksRunner");
			Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		StartNext();
	}

	void StartNext()
	{
		if (tasks.Count == 0)
		{
			EventsManager.Dispatch(OnCompleted);
			return;
		}
		ATask task = tasks.Peek();
		task.OnCompleted += TaskCompleted;
		runner.StartCoroutine(task.Run());
	}

	void TaskCompleted(object sender, TaskResultArgs args)
	{
		ATask task = tasks.Dequeue();
		task.Uninit();
		if (args.Result == TaskResultArgs.ResultType.Success)
			StartNext();
		else
			EventsManager.Dispatch(OnBroken);
	}
}
