/*
 * The persistent root of the loader scene. In Awake it makes every manager under it reachable
 * (ManagerBase.Deserialize) before any Start runs, and it hosts coroutines that must outlive the
 * screens and scenes that start them. A second copy (the loader loaded again) removes itself.
 */
using UnityEngine;

public class Universe : MonoBehaviour
{
	static Universe instance;

	public static Universe Instance
	{
		get { return instance; }
	}

	void Awake()
	{
		if (instance != null)
		{
			DestroyImmediate(gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(gameObject);

		foreach (ManagerBase manager in GetComponentsInChildren<ManagerBase>())
			manager.Deserialize();
	}
}
