/*
 * Loads the game world. At boot, once the UI has loaded its views, it updates the asset bundles
 * (the inventory and localization wait on them), shows the first logo and loads the world. Reset
 * loads the world again, for the home menu or, with restart, for a new run: the world scene is
 * rebuilt, the Player spawns, the level generator starts, Ready turns true and OnLoaded is raised;
 * on the way home it also hides the loading overlay that the caller showed.
 */
using System.Collections;
using UnityEngine;

[AdvancedInspector]
public class Preloader : Manager<Preloader>
{
	public const string WORLD = "01 - Game";

	public static event GenericEventHandler OnLoaded;

	bool ready;

	[Inspect]
	public bool Ready
	{
		get { return ready; }
	}

	void Start()
	{
		StartCoroutine(Boot());
	}

	IEnumerator Boot()
	{
		while (BSFManager.Instance == null || !BSFManager.Instance.Loaded)
			yield return null;

		AssetBundleDatabase.UpdateBundles();
		UIScreenDefinition.LOGO_RALRELIA.ShowView();
		Reset();
	}

	public void Reset(bool restart = false)
	{
		ready = false;
		Application.LoadLevel(WORLD);
		StartCoroutine(Load(restart));
	}

	IEnumerator Load(bool restart)
	{
		// The level loads at the end of this frame; the new Player builds its state machine in Start.
		yield return null;
		while (Player.Instance == null || Player.Instance.Machine == null)
			yield return null;

		Manager<LevelGeneratorManager>.Instance.StartGenerator();
		ready = true;

		if (OnLoaded != null)
			OnLoaded();
		if (!restart)
			UIScreenDefinition.LOADING.HideWaiter();
	}
}
