/// <summary>
/// One step of the SDK's update chain. Work does the step; NextTask hands the chain on, or ends
/// it after the last step; Stop ends it here. Finish reports the end through OnUpdateFinish.
/// </summary>
public class TeldatiaUpdateTask
{
	public delegate void UpdateFinish(bool iSuccess);

	public UpdateFinish OnUpdateFinish;

	TeldatiaUpdateTask m_NextTask = null;

	public TeldatiaUpdateTask(TeldatiaUpdateTask iNextTask)
	{
		m_NextTask = iNextTask;
	}

	public void Start()
	{
		Work();
	}

	protected virtual void Work()
	{
		NextTask();
	}

	protected void NextTask()
	{
		if (m_NextTask == null)
		{
			Finish();
			return;
		}
		m_NextTask.OnUpdateFinish = this.OnUpdateFinish;
		m_NextTask.Start();
	}

	protected void Stop()
	{
		Finish();
	}

	protected virtual void Finish()
	{
		if (this.OnUpdateFinish != null)
		{
			this.OnUpdateFinish(true);
		}
	}
}
