/*
 * Base for C# screen objects that pair with Flash views. BSFManager creates them and sets their
 * prompt or waiter flag, and OnInit then binds the movie and the instance id.
 */
using System;

public class BSFScreen
{
	public bool isPrompt;

	public bool isWaiter;

	public int instanceId;

	protected Scaleform.Value movie;

	private bool isClosed;

	public static Action OnCloseEvent;

	/// <summary>
	/// Any screen not flagged as a prompt, waiters included, closes the other views here.
	/// </summary>
	public virtual void OnInit(Scaleform.Value movie, int instanceId)
	{
		this.movie = movie;
		this.instanceId = instanceId;
		if (!this.isPrompt)
		{
			BSFManager.Instance.CloseAllView(true, false, string.Empty);
		}
	}

	public virtual void Dispose()
	{
		if (BSFScreen.OnCloseEvent != null)
		{
			BSFScreen.OnCloseEvent();
		}
	}

	public virtual void Close()
	{
		if (this.isPrompt)
		{
			BSFManager.Instance.ClosePrompt(this);
		}
		if (this.movie != null)
		{
			this.movie.InvokeOneWay("close", new object[0]);
		}
		this.Dispose();
	}
}
