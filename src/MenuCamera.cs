/*
 * Drives the player camera for menus and the intro. Once the player, its camera behaviour and its
 * Root bone exist, it switches to the default or tutorial context and then follows BSFManager view
 * changes through the transitions table. Run activates the intro scene, sets the static Intro
 * flag, and waits for the scene to deactivate before starting gameplay and returning the camera to
 * its default. Instance and Intro are static, so the MenuCamera that woke most recently owns them.
 */
using UnityEngine;
using System.Collections;
using EvveRen.Scene;

[AdvancedInspector]
public class MenuCamera : MonoBehaviour
{
	[Expandable]
	[System.Serializable]
	public class MenuTransition
	{
		[Inspect]
		public CameraContext context;
		
		[Inspect]
		public string menuName;
		
		[Inspect]
		public float transition;
		
		public MenuTransition()
		{
		}
	}
	
	[Inspect]
	public CameraContext defaultTransition = new CameraContext();
	
	[Inspect]
	public CameraContext defaultTutorialTransition = new CameraContext();
	
	[Inspect]
	public MenuTransition[] transitions = new MenuTransition[0];
	
	[AllowSceneObject]
	[Inspect]
	public Scene introScene;

	[Inspect]
	[AllowSceneObject]
	public Scene introTutorialScene;
	
	public static MenuCamera Instance
	{
		get
		{
			return instance;
		}
	}
	
	private static MenuCamera instance = null;
	
	public static bool Intro
	{
		get
		{
			return intro;
		}
	}
	
	private static bool intro = false;
	
	private void Awake()
	{
		instance = this;
		intro = false;
	}
	
	private void Start()
	{
		StartCoroutine (WaitForPlayer ());
	}
	
	private IEnumerator WaitForPlayer()
	{
		// The loop polls once per frame. The Root bone is checked here because WaitForScene later
		// moves the player to it.
		while (Player.Instance == null || Player.Instance.cameraBehaviour == null || !Player.Instance.cameraBehaviour || Player.Instance.FindBone ("Root") == null)
		{
			yield return null;
		}

		// Subscription happens only after the player is ready, because OnShowView drives the
		// player's camera.
		BSFManager.Instance.OnShowView += OnShowView;

		if(Manager<GameManager>.Instance.Tutorial)
		{
			Player.Instance.cameraBehaviour.Transition(defaultTutorialTransition, 0);
			// In tutorial mode the tutorial intro scene is activated here, which is why Run only
			// activates introScene outside the tutorial.
			introTutorialScene.Activated = true;
		}
		else
		{
			Player.Instance.cameraBehaviour.Transition (defaultTransition, 0);	
		}
	}
	
	private void OnShowView(object sender, string view)
	{
		foreach (var item in transitions) 
		{
			// The first entry whose menuName matches wins. Views with no matching entry leave the
			// camera unchanged.
			if(item.menuName == view)
			{
				Player.Instance.cameraBehaviour.Transition(item.context, item.transition);
				break;
			}
		}
	}
	
	public void Run()
	{
		if(!Manager<GameManager>.Instance.Tutorial && introScene != null)
			introScene.Activated = true;
		
		// GameStartCondition reads this flag while the intro runs.
		intro = true;
		StartCoroutine (WaitForScene ());
	}
	
	public IEnumerator WaitForScene()
	{
		if(Manager<GameManager>.Instance.Tutorial)
		{
			// The wait ends when the scene is deactivated or is null.
			while(introTutorialScene != null && introTutorialScene.Activated)
			{
				yield return null;
			}
		}
		else
		{
			while(introScene != null && introScene.Activated)
			{
				yield return null;
			}
		}
		
		intro = false;
		
		GameManager.StartRun ();
		
		// The player is moved to where its Root bone stands after the intro, and its rotation is
		// cleared before the visuals are reset and the run begins.
		Player.Instance.transform.position = Player.Instance.FindBone ("Root").transform.position;
		Player.Instance.transform.rotation = Quaternion.identity;

		Player.Instance.ResetVisual ();
		Player.Instance.Run ();
		Player.Instance.cameraBehaviour.Transition (Player.Instance.cameraBehaviour.Default, 0.25f, false);

		UIScreenDefinition.INGAME_HUD.ShowPrompt ();
	}
}
