/*
 * Logs how long a named task took, indenting each line by two spaces for every timer that is still
 * running.
 */
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Utils;

public class TimeWatcher
{
    #region Properties

    private string header = string.Empty;
    UnityStopwatch timer = new UnityStopwatch();
    private string currentTask = string.Empty;
    private bool wasInc = true;
    #endregion
    #region Public Static

    /// <summary>
    /// Shared by all instances: Start raises it and StopAndPrint lowers it before printing. With an
    /// outer and an inner timer, the inner line gets two spaces and the outer line none. Start with
    /// inc false leaves it unchanged.
    /// </summary>
    private static int level = 0;
    #endregion

    #region Constructor
    public TimeWatcher(string header = "")
    {
        this.header = header;
    }

    #endregion

    #region Methods
    public void Start(string task, bool inc = true)
    {
        wasInc = inc;
        if(wasInc)
            level++;
        timer.Reset();
        timer.Start();
        currentTask = task;
    }
    public void StopAndPrint()
    {
        if (wasInc)
            level--;
        timer.Stop();
        Debug.Log(String.Format("===================== {0}>> {1} {2}: {3} ms",  new String(' ',level*2), header, currentTask, timer.ElapsedMilliseconds.ToString()));
    }
    #endregion
}
