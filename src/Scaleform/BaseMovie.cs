/*
 * Abstract Scaleform movie that stores its owning BaseCamera, takes the manager from it and gains
 * focus on creation; OnInit is an empty hook for subclasses.
 */
namespace Scaleform
{
public abstract class BaseMovie : Movie
{
	protected Value movie;
	protected BaseCamera camera;
	
	public BaseMovie(BaseCamera camera, SFMovieCreationParams cp) : base(camera.SFManager, cp)
	{
		this.camera = camera;
		
		SFMgr = camera.SFManager;
		
		SetFocus(true);
	}
	
	public Value Movie {
		get
		{
			return movie;
		}
	}
	
	public BaseCamera Camera {
		get
		{
			return camera;
		}
	}

	public virtual void OnInit(Value movie)
	{
	}
}
}
