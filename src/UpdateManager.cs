using System.Collections.Generic;
using PelbeLor.Library;

/// <summary>
/// Counts down the running UpdateTimers every frame. Clear drops them all, as on a scene change.
/// </summary>
public class UpdateManager : TMonoSingleton<UpdateManager>
{
    private List<UpdateTimer> m_timers = new List<UpdateTimer>();

    public override void Initialize()
    {
    }

    public override void Destroy()
    {
        m_timers.Clear();
    }

    public void Add(UpdateTimer timer)
    {
        m_timers.Add(timer);
    }

    public void Remove(UpdateTimer timer)
    {
        m_timers.Remove(timer);
    }

    public void Clear()
    {
        foreach (var timer in m_timers.ToArray())
            timer.Stop();
    }

    private void Update()
    {
        foreach (var timer in m_timers.ToArray())
        {
            if (timer.IsRun)
                timer.Update();
        }
    }
}
