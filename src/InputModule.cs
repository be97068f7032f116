/*
 * Base for player input sources: subclasses answer per-frame queries and may record one gesture in
 * a single-slot buffer. Setting Buffer restarts its lifetime from player.inputBufferTime, and
 * Update counts that down and drops the gesture when it runs out, so a gesture stays usable for
 * that long.
 */
using UnityEngine;

public abstract class InputModule
{
    protected Player player;
    private InputBufferType buffer = InputBufferType.None;
    protected float bufferTime = 0;
	public abstract bool Reset();
    public abstract bool Jump();
	public abstract bool Hop();
    public abstract int Dash();
    public abstract bool Slam();
	public abstract bool Shot();
	public abstract float Move();
    public abstract bool Released();
	protected bool enabled = true;

    public InputModule(Player player)
    {
        this.player = player;
    }

	public bool Enabled
	{
		get {return enabled;}
		set {enabled = value;}
	}

    public InputBufferType Buffer
    {
        get { 
			return buffer; 
		}
        protected set
        {
            bufferTime = player.inputBufferTime;
            buffer = value;
        }
    }

    public virtual void Update()
    {
        if (bufferTime > 0)
        {
            bufferTime -= Time.deltaTime;
        }
        else
        {
            buffer = InputBufferType.None;
        }
    }

    /// <summary>
    /// True at most once per buffered gesture, since a match clears the buffer; a query for a
    /// different type leaves it in place.
    /// </summary>
    protected bool IsBuffered(InputBufferType type)
    {
        if (buffer == type)
        {
            ClearBuffer();
            return true;
        }
        else
        {
            return false;
        }
    }

    public virtual void ClearBuffer()
    {
        buffer = InputBufferType.None;
    }
}
