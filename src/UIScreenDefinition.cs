/*
 * Holds the fixed set of UI screen definitions as static instances. Each bundles a Unity-side
 * class name, a package path on the movie side, a visual name, a Layer and a .swf path. Callers
 * pick an instance such as HOME and call ShowView, ShowPrompt or ShowWaiter. These pass those five
 * values and up to four optional arguments to BSFManager.Instance. CloseWaiter and HideWaiter undo
 * a waiter. With a private constructor, no outside code can make new definitions.
 */
using UnityEngine;

public class UIScreenDefinition
{
	/// <summary>
	/// The layer where a screen goes; the Show methods pass it on as its member name via ToString,
	/// so renaming a member changes the string sent to BSFManager.
	/// </summary>
	public enum Layer
	{
		VIEW,
		PROMPT,
		WAITER
	}
	
	/// <summary>
	/// Arguments run in this order: Unity class name, package path, visual name, layer, swf path.
	/// All seven entries in this first group use VIEW, and each instance is built once, before the
	/// class is first used.
	/// </summary>
	public static UIScreenDefinition EQUIP = new UIScreenDefinition("EquipScreen", "com.torrotor.project.asset.screen.equip.EquipScreen", "EquipView", Layer.VIEW, "ui/equip.swf");
	public static UIScreenDefinition HOME = new UIScreenDefinition("HomeScreen", "com.torrotor.project.asset.screen.home.HomeScreen", "HomeView", Layer.VIEW, "ui/home.swf");
	public static UIScreenDefinition LOGO_TORROTOR = new UIScreenDefinition("LogoTorrotorScreen", "com.torrotor.project.asset.screen.logo.LogoTorrotorScreen", "LogoTorrotorView", Layer.VIEW, "ui/logo_torrotor.swf");
	public static UIScreenDefinition LOGO_RALRELIA = new UIScreenDefinition("LogoRalreliaScreen", "com.torrotor.project.asset.screen.logo.LogoRalreliaScreen", "LogoRalreliaView", Layer.VIEW, "ui/logo_ralrelia.swf");
	public static UIScreenDefinition ME = new UIScreenDefinition("MeScreen", "com.torrotor.project.asset.screen.me.MeScreen", "MeView", Layer.VIEW, "ui/me.swf");
	public static UIScreenDefinition SCORE = new UIScreenDefinition("ScoreScreen", "com.torrotor.project.asset.screen.score.ScoreScreen", "ScoreView", Layer.VIEW, "ui/score.swf");
	public static UIScreenDefinition STORE = new UIScreenDefinition("StoreScreen", "com.torrotor.project.asset.screen.store.StoreScreen", "StoreView", Layer.VIEW, "ui/store.swf");

	/// <summary>
	/// Entries from here to TUTORIAL use the PROMPT layer, except BUY_BATTERY, which uses VIEW.
	/// </summary>
	public static UIScreenDefinition ALREADY_SCANNED = new UIScreenDefinition("AlreadyScannedScreen", "com.torrotor.project.asset.screen.sync.AlreadyScannedScreen", "AlreadyScannedView", Layer.PROMPT, "ui/already_scanned.swf");
	public static UIScreenDefinition BAND_ERROR = new UIScreenDefinition("BandErrorScreen", "com.torrotor.project.asset.screen.sync.BandErrorScreen", "bandErrorView", Layer.PROMPT, "ui/band_error.swf");
	public static UIScreenDefinition BAND_LEVELUP = new UIScreenDefinition("BandLevelUpScreen", "com.torrotor.project.asset.screen.levelup.BandLevelUpScreen", "BandUpgrade", Layer.PROMPT, "ui/band_levelup.swf");
	public static UIScreenDefinition BAND_RESULT_LARGE = new UIScreenDefinition("BandResultLargeScreen", "com.torrotor.project.asset.screen.sync.BandResultLargeScreen", "bandResultLargeView", Layer.PROMPT, "ui/band_result_large.swf");
	public static UIScreenDefinition BAND_RESULT_SMALL = new UIScreenDefinition("BandResultSmallScreen", "com.torrotor.project.asset.screen.sync.BandResultSmallScreen", "bandResultSmallView", Layer.PROMPT, "ui/band_result_small.swf");
	public static UIScreenDefinition BAND_SEARCH = new UIScreenDefinition("BandSearchScreen", "com.torrotor.project.asset.screen.sync.BandSearchScreen", "bandSearchView", Layer.PROMPT, "ui/band_search.swf");
	public static UIScreenDefinition BAND_SELECTED = new UIScreenDefinition("BandSelectedScreen", "com.torrotor.project.asset.screen.sync.BandSelectedScreen", "bandSelectedView", Layer.PROMPT, "ui/band_selected.swf");
	public static UIScreenDefinition BAND_UPDATE = new UIScreenDefinition("BandUpdate", "com.torrotor.project.asset.screen.sync.BandUpdateScreen", "BandUpdateScreen", Layer.PROMPT, "ui/bandUpdate.swf");
	public static UIScreenDefinition BUY_BATTERY = new UIScreenDefinition("BuyBatteryScreen", "com.torrotor.project.asset.screen.inapp.BuyBatteryScreen", "BuyBatteryPrompt", Layer.VIEW, "ui/BuyBattery.swf");
	public static UIScreenDefinition CHARACTER_SELECTION = new UIScreenDefinition("CharacterSelectionScreen", "com.torrotor.project.asset.screen.character.CharacterSelectionScreen", "CharacterSelectionView", Layer.PROMPT, "ui/character_selection.swf");
	public static UIScreenDefinition DAILY_REWARDS = new UIScreenDefinition("DailyRewardsScreen", "com.torrotor.project.asset.screen.rewards.DailyRewardsScreen", "DailyRewardsView", Layer.PROMPT, "ui/daily_rewards.swf");
	public static UIScreenDefinition EXTRA_INFO = new UIScreenDefinition("ExtraInfoScreen", "com.torrotor.project.asset.screen.info.ExtraInfoScreen", "ExtraInfoView", Layer.PROMPT, "ui/extra_info.swf");
	public static UIScreenDefinition FEEDBACK = new UIScreenDefinition("FeedbackScreen", "com.torrotor.project.asset.screen.tutorial.FeedbackScreen", "FeedbackView", Layer.PROMPT, "ui/feedback.swf"); //[TUTORIAL]
	public static UIScreenDefinition GESTURES = new UIScreenDefinition("GesturesScreen", "com.torrotor.project.asset.screen.tutorial.GesturesScreen", "GesturesView", Layer.PROMPT, "ui/gestures.swf"); //[TUTORIAL]
	public static UIScreenDefinition GIFT_RECEIVED = new UIScreenDefinition("GiftReceivedScreen", "com.torrotor.project.asset.screen.sync.GiftReceivedScreen", "GiftView", Layer.PROMPT, "ui/gift.swf");
	public static UIScreenDefinition HOW_TO_PLAY = new UIScreenDefinition("HowToPlayScreen", "com.torrotor.project.asset.screen.tutorial.HowToPlayScreen", "HowToPlayView", Layer.PROMPT, "ui/how_to_play.swf");
	public static UIScreenDefinition MESSAGE = new UIScreenDefinition("MessageScreen", "com.torrotor.project.asset.screen.message.MessageScreen", "messagePrompt", Layer.PROMPT, "ui/message.swf");
	public static UIScreenDefinition NEW_ABILITY = new UIScreenDefinition("NewAbilityScreen", "com.torrotor.project.asset.screen.levelup.NewAbilityScreen", "NewAbilityView", Layer.PROMPT, "ui/new_ability.swf");
	public static UIScreenDefinition OPTIONS = new UIScreenDefinition("OptionsScreen", "com.torrotor.project.asset.screen.options.OptionsScreen", "OptionsView", Layer.PROMPT, "ui/options.swf");
	public static UIScreenDefinition PAUSE_MENU = new UIScreenDefinition("PauseScreen", "com.torrotor.project.asset.screen.pause.PauseScreen", "PauseView", Layer.PROMPT, "ui/pause.swf");
	public static UIScreenDefinition PLAYER_LEVEL_UP = new UIScreenDefinition("PlayerLevelUpScreen", "com.torrotor.project.asset.screen.levelup.PlayerLevelUpScreen", "PlayerLevelUpView", Layer.PROMPT, "ui/player_level_up.swf");
	public static UIScreenDefinition PRIVACY = new UIScreenDefinition("PrivacyScreen", "com.torrotor.project.asset.screen.privacy.PrivacyScreen", "PrivacyView", Layer.PROMPT, "ui/privacyScreen.swf");
	public static UIScreenDefinition QUIT_GAME = new UIScreenDefinition("QuitGameScreen", "com.torrotor.project.asset.screen.pause.QuitGameScreen", "QuitGameView", Layer.PROMPT, "ui/quit_game.swf");
	public static UIScreenDefinition SHORT_PRIVACY = new UIScreenDefinition("ShortPrivacyScreen", "com.torrotor.project.asset.screen.privacy.ShortPrivacyScreen", "ShortPrivacyView", Layer.PROMPT, "ui/shortPrivacyScreen.swf");
	public static UIScreenDefinition STATS = new UIScreenDefinition("StatsScreen", "com.torrotor.project.asset.screen.stats.StatsScreen", "StatsView", Layer.PROMPT, "ui/stats.swf");
	public static UIScreenDefinition TUTORIAL_SCAN = new UIScreenDefinition("TutorialScanScreen", "com.torrotor.project.asset.screen.tutorial.TutorialScanScreen", "TutorialScanView", Layer.PROMPT, "ui/tutorial_scan.swf"); //[TUTORIAL]
	public static UIScreenDefinition TUTORIAL = new UIScreenDefinition("TutorialScreen", "com.torrotor.project.asset.screen.tutorial.TutorialScreen", "TutorialView", Layer.PROMPT, "ui/tutorial.swf"); //[TUTORIAL]

	/// <summary>
	/// A mixed group: BLUETOOTH_SYNC, LOADING_INTRO, SYNC and UNLOCK use VIEW, while the three HUD
	/// entries use PROMPT.
	/// </summary>
	public static UIScreenDefinition BLUETOOTH_SYNC = new UIScreenDefinition("BluetoothScreen", "com.torrotor.project.asset.screen.sync.BluetoothScreen", "BluetoothView", Layer.VIEW, "ui/bluetooth.swf");
	public static UIScreenDefinition HUD = new UIScreenDefinition("HudScreen", "com.torrotor.project.asset.screen.hud.HudScreen", "HudView", Layer.PROMPT, "ui/hud.swf");
	public static UIScreenDefinition HUD_VORTEX = new UIScreenDefinition("HudVortexScreen", "com.torrotor.project.asset.screen.hud.HudVortexScreen", "HudVortexView", Layer.PROMPT, "ui/hudVortex.swf");
	public static UIScreenDefinition INGAME_HUD = new UIScreenDefinition("IngameHudScreen", "com.torrotor.project.asset.screen.hud.IngameHudScreen", "IngameHudView", Layer.PROMPT, "ui/ingame_hud.swf");
	public static UIScreenDefinition LOADING_INTRO = new UIScreenDefinition("LoadingIntroScreen", "com.torrotor.project.asset.screen.Loading.LoadingIntroScreen", "LoadingIntroView", Layer.VIEW, "ui/loadingIntro.swf");
	public static UIScreenDefinition SYNC = new UIScreenDefinition("SyncScreen", "com.torrotor.project.asset.screen.sync.SyncScreen", "SyncView", Layer.VIEW, "ui/sync.swf");
	public static UIScreenDefinition UNLOCK = new UIScreenDefinition("UnlockScreen", "com.torrotor.project.asset.screen.sync.UnlockScreen", "UnlockView", Layer.VIEW, "ui/unlock.swf");

	/// <summary>
	/// LOADING is the only WAITER-layer entry; UICamera.OnUIReady passes it to Waiter.Init at
	/// startup.
	/// </summary>
	public static UIScreenDefinition LOADING = new UIScreenDefinition("LoadingScreen", "com.torrotor.project.asset.screen.Loading.LoadingScreen", "LoadingAsset", Layer.WAITER, "ui/loading.swf");	
	/// <summary>
	/// Shares the Loading package path with LOADING but sits on the VIEW layer.
	/// </summary>
	public static UIScreenDefinition PROGRESS_LOADING = new UIScreenDefinition("LoadingProgressScreen", "com.torrotor.project.asset.screen.Loading.LoadingProgressScreen", "LoadingView", Layer.VIEW, "");
	
	/// <summary>
	/// Uses "EmptyView" as both its Unity class name and its visual name.
	/// </summary>
	public static UIScreenDefinition EMPTY = new UIScreenDefinition("EmptyView", "com.torrotor.project.asset.screen.empty.MyView", "EmptyView", Layer.VIEW, "");

	/// <summary>
	/// Sent as the first argument of every BSFManager call here, and it is the only value
	/// CloseWaiter sends.
	/// </summary>
	public string className;	
	/// <summary>
	/// Class path on the movie side, sent as the second argument.
	/// </summary>
	public string packageName;	

	/// <summary>
	/// Visual name sent as the third argument.
	/// </summary>
	public string visualName;	
	/// <summary>
	/// Path of the .swf, sent fifth, after the layer name.
	/// </summary>
	public string swfUrl;	
	
	/// <summary>
	/// Sent as its member name; e.g. Layer.PROMPT is sent as "PROMPT".
	/// </summary>
	public Layer layer;
		
	/// <summary>
	/// Every static field passes all five arguments, so the defaults for layer and swf path go
	/// unused in these definitions.
	/// </summary>
	private UIScreenDefinition(string _unityClassName, string _flashPackageName, string _visualName, Layer _layer = Layer.VIEW, string _swfUrl = "")
	{
		className = _unityClassName;
		packageName = _flashPackageName;
		visualName = _visualName;
		layer = _layer;
		swfUrl = _swfUrl;
	}
	
	/// <summary>
	/// Shows this screen as a view by putting up to four optional arguments into
	/// BSFManager.ShowView's four fixed slots, with null in each unused slot; e.g. ShowView(a, b)
	/// sends a, b, null, null. Five or more arguments are logged as an error, nothing is shown, and
	/// null is returned. A single bare null argument makes parameters itself null, so reading
	/// Length throws.
	/// </summary>
	public BSFScreen ShowView(params object[] parameters)
	{
		// The count decides how many slots get real values, since BSFManager always takes exactly
		// four.
		switch(parameters.Length)
		{
		// No arguments: all four slots get null.
		case 0:
			return BSFManager.Instance.ShowView(this.className, this.packageName, this.visualName, this.layer.ToString(), this.swfUrl, null, null, null, null);
			
		case 1:
			return BSFManager.Instance.ShowView(this.className, this.packageName, this.visualName, this.layer.ToString(), this.swfUrl, parameters[0], null, null, null);
	
		case 2:
			return BSFManager.Instance.ShowView(this.className, this.packageName, this.visualName, this.layer.ToString(), this.swfUrl, parameters[0], parameters[1], null, null);
			
		case 3:
			return BSFManager.Instance.ShowView(this.className, this.packageName, this.visualName, this.layer.ToString(), this.swfUrl, parameters[0], parameters[1], parameters[2], null);

		case 4:
			return BSFManager.Instance.ShowView(this.className, this.packageName, this.visualName, this.layer.ToString(), this.swfUrl, parameters[0], parameters[1], parameters[2], parameters[3]);
			
		// Joining this with a string uses the default ToString, which gives the type name.
		default:			
			Debug.LogError("Unhandled number of parameters for " + this);
			break;
		}
		
		// Reached only from the default case, after the error is logged.
		return null;		
	}	
	
	/// <summary>
	/// Works the same way as ShowView but calls BSFManager.ShowPrompt. It still sends this
	/// definition's own layer, so calling it on a VIEW entry such as HOME passes "VIEW". More than
	/// four arguments are logged, and the method returns null.
	/// </summary>
	public BSFScreen ShowPrompt(params object[] parameters)
	{
		switch(parameters.Length)
		{
		case 0:
			return BSFManager.Instance.ShowPrompt(this.className, this.packageName, this.visualName, this.layer.ToString(), this.swfUrl, null, null, null, null);
			
		case 1:
			return BSFManager.Instance.ShowPrompt(this.className, this.packageName, this.visualName, this.layer.ToString(), this.swfUrl, parameters[0], null, null, null);
	
		case 2:
			return BSFManager.Instance.ShowPrompt(this.className, this.packageName, this.visualName, this.layer.ToString(), this.swfUrl, parameters[0], parameters[1], null, null);
			
		case 3:
			return BSFManager.Instance.ShowPrompt(this.className, this.packageName, this.visualName, this.layer.ToString(), this.swfUrl, parameters[0], parameters[1], parameters[2], null);

		case 4:
			return BSFManager.Instance.ShowPrompt(this.className, this.packageName, this.visualName, this.layer.ToString(), this.swfUrl, parameters[0], parameters[1], parameters[2], parameters[3]);
			
		// Five or more arguments: the error is logged and control falls to the return below.
		default:			
			Debug.LogError("Unhandled number of parameters for " + this);
			break;
		}
		
		// Reached only after the error log in the default case.
		return null;		
	}	

	/// <summary>
	/// Each slot i gets parameters[i] when there is one, else null, so ShowWaiter(x) sends x, null,
	/// null, null. Unlike ShowView and ShowPrompt, it drops any arguments past the fourth without
	/// logging and returns nothing.
	/// </summary>
	public void ShowWaiter(params object[] parameters)
	{
		BSFManager.Instance.ShowWaiter(this.className, this.packageName, this.visualName, this.layer.ToString(), this.swfUrl, parameters.Length > 0 ? parameters[0] : null, parameters.Length > 1 ? parameters[1] : null, parameters.Length > 2 ? parameters[2] : null, parameters.Length > 3 ? parameters[3] : null);
	}	

	/// <summary>
	/// Only className is sent, so the waiter is matched by that name alone.
	/// </summary>
	public void CloseWaiter()
	{
		BSFManager.Instance.CloseWaiter(this.className);
	}	

	/// <summary>
	/// Sends no data from this definition, so the choice of waiter to hide is left entirely to
	/// BSFManager.
	/// </summary>
	public void HideWaiter()
	{
		BSFManager.Instance.HideWaiter();
	}	
}
