/*
 * Runs a timed scan animation: show the vortex, stop the emitters after 5 s, hide the vortex 2 s
 * later, then open the sync screen. When the scan has a gift, the first time in a session the
 * rocket ball plays and delays the sync screen by another 4.5 s.
 */
using System;
using UnityEngine;

public class ScanManager : MonoBehaviour
{
	private static ScanManager instance;

	/// <summary>
	/// Static, so the gift animation plays once for as long as the app runs, even across scene
	/// reloads.
	/// </summary>
	private static bool firstTime = true;

	public GameObject vortex;

	public CustomEmitter[] emitters;

	public GameObject rocketBall;

	public static ScanManager Instance
	{
		get
		{
			if (ScanManager.instance == null)
			{
				ScanManager.instance = (ScanManager)UnityEngine.Object.FindObjectOfType(typeof(ScanManager));
			}
			return ScanManager.instance;
		}
	}

	private void Awake()
	{
		Manager<Preloader>.Instance.Reset();
		this.vortex.SetActive(false);
		this.rocketBall.SetActive(false);
	}

	private void Start()
	{
		BSFManager.Instance.CloseAllView(false, false, string.Empty);
		BSFManager.Instance.LockUserInfo(true);
		this.StartAnim();
	}

	private void StartAnim()
	{
		this.vortex.SetActive(true);
		base.Invoke("DestroyTokens", 5f);
		// Disabling the component does not cancel the pending Invoke.
		base.enabled = false;
	}

	public void DestroyTokens()
	{
		for (int i = 0; i < this.emitters.Length; i++)
		{
			this.emitters[i].Stop();
		}
		base.Invoke("DisableTokens", 2f);
	}

	public void DisableTokens()
	{
		this.vortex.SetActive(false);
		if (Manager<GameManager>.Instance.ScanInfo.hasGift && ScanManager.firstTime)
		{
			ScanManager.firstTime = false;
			this.rocketBall.SetActive(true);
			base.Invoke("ShowPopup", 4.5f);
		}
		else
		{
			this.ShowPopup();
		}
	}

	public void ShowPopup()
	{
		// A battery is used each time the sync screen is reached.
		Manager<UserManager>.Instance.UseBattery();
		Manager<Preloader>.Instance.Reset();
		UIScreenDefinition.SYNC.ShowView(new object[0]);
	}
}
