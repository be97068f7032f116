/*
 * Shows one waiter visual while at least one id requests it. The first id shows it and removing
 * the last id closes it; adding an id twice counts once.
 */
using System;
using System.Collections.Generic;

public class Waiter
{
	private UIScreenDefinition visual;

	private bool isShowed;

	private List<string> idList = new List<string>();

	public Waiter()
	{
	}

	public void Init(UIScreenDefinition visual)
	{
		UDebug.Log("INIT THE WAITER");
		this.visual = visual;
	}

	public void Dispose()
	{
		if (this.visual != null)
		{
			this.visual = null;
		}
		this.idList.Clear();
		this.idList = null;
		this.isShowed = false;
	}

	public void Show(string id)
	{
		if (!this.idList.Contains(id))
		{
			if (!this.isShowed)
			{
				UDebug.Log("SHOW THE WAITER");
				this.isShowed = true;
				// Only the first request opens the visual, and later ids just join the list.
				this.visual.ShowWaiter(new object[0]);
			}
			this.idList.Add(id);
		}
	}

	public void Hide(string id)
	{
		if (this.idList.Contains(id))
		{
			this.idList.Remove(id);
			if (this.idList.Count == 0)
			{
				UDebug.Log("HIDE THE WAITER");
				this.visual.CloseWaiter();
				this.isShowed = false;
			}
		}
	}
}
