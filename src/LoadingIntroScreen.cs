/*
 * Intro loading screen that shows one random localized tip and keeps a progress bar moving. It
 * registers with UpdateManager for per-frame Update calls and subscribes to
 * BSFManager.OnLoadedVisual; both paths send a percentage to the movie's updateProgressBar.
 * Dispose removes both registrations.
 */
using System;
using UnityEngine;

public class LoadingIntroScreen : BSFScreen, IUpdatable
{
	/// <summary>
	/// Last bundle download count seen, used to notice when the count changes.
	/// </summary>
	private float numberBundle;
	private string[] tips;
	//--------------------------------------------------
	// Overrides
	//--------------------------------------------------
	
	public override void OnInit(Scaleform.Value _movie, int _instanceId)
	{
		base.OnInit(_movie, _instanceId);
		Manager<UpdateManager>.Instance.Register(this);

		numberBundle = AssetBundleDatabase.DownloadCount;
		string tmp = LocalizationManager.GetText("UI_LoadingIntro", "tdyn_tips");
		// Tips are one localized string separated by ';'; Random.Range with ints excludes the
		// upper bound, so the index stays within the array.
		tips = tmp.Split(new char[]{';'});
		int index = UnityEngine.Random.Range(0, tips.Length);
		movie.Invoke("changeTips", new object[]{tips[index]});
		BSFManager.OnLoadedVisual += UpdateProgression;
	}

	public override void Dispose()
	{
		BSFManager.OnLoadedVisual -= UpdateProgression;
		Manager<UpdateManager>.Instance.Unregister(this);
		base.Dispose();
	}

	public void UpdateProgression(int current, int total)
	{
		// Example: current 3 of total 4 gives 0.75 * 100, cast to 75.
		int percent = (int)(((float)current / (float)total) * 100);
		movie.Invoke("updateProgressBar", new object[]{ percent });
	}

	public void Update()
	{
		// When the download count changes, the stored count is updated and the bar restarts at 1.
		if (AssetBundleDatabase.DownloadCount != numberBundle)
		{
			numberBundle = AssetBundleDatabase.DownloadCount;
			movie.Invoke("updateProgressBar", new object[]{ 1 });
		}
		else if (numberBundle != 0)
		{
			// Example: DownloadProgress 50, DownloadCurrentIndex 2 and 4 bundles give 50 * 2 / 4 =
			// 25; the result is then held between 1 and 100.
			int progress = (int)(AssetBundleDatabase.DownloadProgress * AssetBundleDatabase.DownloadCurrentIndex / numberBundle );
			progress = Mathf.Clamp(progress, 1, 100);
			movie.Invoke("updateProgressBar", new object[]{ progress });
		}
	}
}
