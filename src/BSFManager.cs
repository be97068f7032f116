/*
 * Connects C# game code to a Scaleform Flash movie that draws the UI. Create makes the single
 * instance. OnManagerReady stores the movie and sends it the screen size. ResolutionSet then loads
 * the fixed list of views through the camera and pushes localized texts to the movie.
 * ViewLoadedName reports load progress, and ViewsLoaded marks the end of loading. The Show methods
 * ask the movie for a view and build a matching C# BSFScreen by reflection, storing it in
 * screenDictionnary. OnFunctionReceive routes calls from Flash to methods on those stored screens,
 * and the Close methods take entries out and tell the movie to close them by instanceId.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class BSFManager : Scaleform.BaseMovie
{
	private static BSFManager instance;

	private bool loaded;

	private string currentView = string.Empty;

	/// <summary>
	/// Open screens, keyed by the class name given to the Show methods. The same string is resolved
	/// with Type.GetType to build the C# instance, and Flash callbacks find their screen through
	/// it.
	/// </summary>
	private Dictionary<string, BSFScreen> screenDictionnary = new Dictionary<string, BSFScreen>();

	private List<string> currentWaiters = new List<string>();

	/// <summary>
	/// Called with (views loaded so far, total) after each view loads, for example (3, 44) with the
	/// 44 screens listed in ResolutionSet.
	/// </summary>
	public static Action<int, int> OnLoadedVisual;

	public event StringEventHandler OnShowView;

	public event GenericEventHandler OnInitCompleted;

	/// <summary>
	/// Counts up only while OnLoadedVisual has a listener, so loads that happen with no listener
	/// are not counted.
	/// </summary>
	private int currentIndex;

	public static BSFManager Instance
	{
		get
		{
			return BSFManager.instance;
		}
	}

	public bool Loaded
	{
		get
		{
			return this.loaded;
		}
	}

	public string CurrentView
	{
		get
		{
			return this.currentView;
		}
	}

	public Action onHideWaiter;

	public Action onShowWaiter;

	/// <summary>
	/// Localization and the screen list can be ready in either order. SetLocalization returns early
	/// until screens is set, and ResolutionSet calls it itself if localization loaded first.
	/// </summary>
	private BSFManager(Scaleform.BaseCamera camera, Scaleform.SFMovieCreationParams cp) : base(camera, cp)
	{
		LocalizationManager.OnLocalizationLoaded += new GenericEventHandler(this.SetLocalization);
	}

	/// <summary>
	/// After the first call this returns the existing instance and ignores the new camera and
	/// parameters.
	/// </summary>
	public static BSFManager Create(Scaleform.BaseCamera camera, Scaleform.SFMovieCreationParams cp)
	{
		if (BSFManager.instance == null)
		{
			BSFManager.instance = new BSFManager(camera, cp);
		}
		return BSFManager.instance;
	}

	private UIScreenDefinition[] screens;

	/// <summary>
	/// Stores the movie that every later InvokeOneWay goes through, so this must run before the
	/// other movie calls. It sends the device pixel size followed by the UICamera Flash resolution.
	/// </summary>
	public void OnManagerReady(Scaleform.Value movie)
	{
		this.movie = movie;
		movie.InvokeOneWay("setResolution", new object[]
		{
			Screen.width,
			Screen.height,
			UICamera.flashResolution.x,
			UICamera.flashResolution.y
		});
	}

	public void ResolutionSet(Scaleform.Value movie)
	{
		// This array decides both which views are loaded and the total reported to OnLoadedVisual,
		// and it is the list SetLocalization walks.
		this.screens = new UIScreenDefinition[]
		{
			UIScreenDefinition.LOADING_INTRO,
			UIScreenDefinition.OPTIONS,
			UIScreenDefinition.PAUSE_MENU,
			UIScreenDefinition.GIFT_RECEIVED,
			UIScreenDefinition.CHARACTER_SELECTION,
			UIScreenDefinition.SCORE,
			UIScreenDefinition.HUD,
			UIScreenDefinition.SYNC,
			UIScreenDefinition.BLUETOOTH_SYNC,
			UIScreenDefinition.LOGO_TORROTOR,
			UIScreenDefinition.LOGO_RALRELIA,
			UIScreenDefinition.HOME,
			UIScreenDefinition.ME,
			UIScreenDefinition.EQUIP,
			UIScreenDefinition.STORE,
			UIScreenDefinition.LOADING,
			UIScreenDefinition.PROGRESS_LOADING,
			UIScreenDefinition.EMPTY,
			UIScreenDefinition.BAND_ERROR,
			UIScreenDefinition.BAND_SELECTED,
			UIScreenDefinition.BAND_SEARCH,
			UIScreenDefinition.BAND_RESULT_SMALL,
			UIScreenDefinition.BAND_RESULT_LARGE,
			UIScreenDefinition.INGAME_HUD,
			UIScreenDefinition.UNLOCK,
			UIScreenDefinition.DAILY_REWARDS,
			UIScreenDefinition.GESTURES,
			UIScreenDefinition.TUTORIAL_SCAN,
			UIScreenDefinition.PLAYER_LEVEL_UP,
			UIScreenDefinition.STATS,
			UIScreenDefinition.HOW_TO_PLAY,
			UIScreenDefinition.FEEDBACK,
			UIScreenDefinition.BAND_UPDATE,
			UIScreenDefinition.BUY_BATTERY,
			UIScreenDefinition.HUD_VORTEX,
			UIScreenDefinition.BAND_LEVELUP,
			UIScreenDefinition.NEW_ABILITY,
			UIScreenDefinition.ALREADY_SCANNED,
			UIScreenDefinition.QUIT_GAME,
			UIScreenDefinition.TUTORIAL,
			UIScreenDefinition.MESSAGE,
			UIScreenDefinition.EXTRA_INFO,
			UIScreenDefinition.PRIVACY,
			UIScreenDefinition.SHORT_PRIVACY
		};
		this.LoadViews(this.screens);
		if (LocalizationManager.Loaded)
		{
			this.SetLocalization();
		}
	}

	/// <summary>
	/// Matches against swfUrl, so the loading intro is shown as soon as its own file loads, without
	/// waiting for the remaining views.
	/// </summary>
	public void ViewLoadedName(string _name)
	{
		if (_name == UIScreenDefinition.LOADING_INTRO.swfUrl)
		{
			UIScreenDefinition.LOADING_INTRO.ShowView(new object[0]);
		}
		if (BSFManager.OnLoadedVisual != null)
		{
			this.currentIndex++;
			BSFManager.OnLoadedVisual(this.currentIndex, this.screens.Length);
		}
	}

	public void ViewsLoaded()
	{
		this.loaded = true;
		if (this.OnInitCompleted != null)
		{
			this.OnInitCompleted();
		}
	}

	/// <summary>
	/// For each screen it looks up the bundle "UI_" + className, for example "UI_X" for className
	/// "X", and skips screens without one. It sends the whole bundle to the movie first, then each
	/// text of it, converted to ActionScript objects.
	/// </summary>
	public void SetLocalization()
	{
		if (this.screens == null)
		{
			return;
		}
		for (int i = 0; i < this.screens.Length; i++)
		{
			UIScreenDefinition uIScreenDefinition = this.screens[i];
			string text = "UI_" + uIScreenDefinition.className;
			LocalizationBundle bundle = LocalizationManager.GetBundle(text);
			if (bundle != null)
			{
				FlashLocBundle o = new FlashLocBundle(text, bundle);
				Scaleform.Value value = Scaleform.Value.ConvertToASObject(o, BSFManager.Instance, "com.torrotor.localization.LocalizationBundle");
				this.movie.InvokeOneWay("setLocalizationBundle", new object[]
				{
					value
				});
				foreach (FlashLoc current in o.Bundle)
				{
					Scaleform.Value value2 = Scaleform.Value.ConvertToASObject(current, BSFManager.Instance, "com.torrotor.localization.LocalizationText");
					this.movie.InvokeOneWay("setLocalizationText", new object[]
					{
						value2
					});
				}
			}
		}
	}

	public void LoadViews(UIScreenDefinition[] definitions)
	{
		this.camera.LoadViews(definitions);
	}

	public void LoadView(UIScreenDefinition definition)
	{
		// The layer is sent as its ToString text.
		this.LoadView(definition.className, definition.packageName, definition.visualName, definition.layer.ToString(), definition.swfUrl);
	}

	public void LoadView(string nameClass, string namePackage, string nameVisual, string layer, string swfURL)
	{
		this.movie.InvokeOneWay("loadView", new object[]
		{
			nameClass,
			namePackage,
			nameVisual,
			layer,
			swfURL
		});
	}

	/// <summary>
	/// Shows a view that is neither the current view nor already open, creates its C# screen and
	/// makes it the current view. In every other case the movie is not asked again.
	/// </summary>
	public BSFScreen ShowView(string nameClass, string namePackage, string nameVisual, string layer, string swfUrl, object param1 = null, object param2 = null, object param3 = null, object param4 = null)
	{
		BSFScreen bSFScreen;
		if (this.currentView != nameClass && !this.screenDictionnary.ContainsKey(nameClass))
		{
			this.movie.InvokeOneWay("showView", new object[]
			{
				nameClass,
				namePackage,
				nameVisual,
				layer,
				swfUrl,
				param1,
				param2,
				param3,
				param4
			});
			// nameClass must resolve through Type.GetType to a type with a public parameterless
			// constructor. The as-cast yields null when that type does not derive from BSFScreen.
			bSFScreen = (Activator.CreateInstance(Type.GetType(nameClass)) as BSFScreen);
			this.screenDictionnary.Add(nameClass, bSFScreen);
			this.currentView = nameClass;
			if (this.OnShowView != null)
			{
				this.OnShowView(this, this.currentView);
			}
		}
		else
		{
			// A repeated request returns the stored instance, so callers get the same object each
			// time.
			UDebug.Log(nameClass + " is already shown");
			bSFScreen = this.screenDictionnary[nameClass];
		}
		return bSFScreen;
	}

	/// <summary>
	/// Closes open screens except those that the flags keep. exceptCurrent keeps the current view,
	/// prompts and waiters; exceptWaiter keeps waiters; excludee keeps one named key.
	/// </summary>
	public void CloseAllView(bool exceptCurrent = false, bool exceptWaiter = false, string excludee = "")
	{
		bool flag = true;
		while (flag)
		{
			flag = false;
			// A Dictionary cannot be changed while it is being enumerated. After each removal the
			// loop breaks and starts a new pass, and it ends on a pass that removes nothing.
			foreach (KeyValuePair<string, BSFScreen> current in this.screenDictionnary)
			{
				// Example: with exceptCurrent true and open screens {A (current), B, P (prompt)},
				// only B passes this test and is closed.
				if ((exceptCurrent && current.Key != this.currentView && !current.Value.isPrompt && !current.Value.isWaiter) || !exceptCurrent)
				{
					if (string.IsNullOrEmpty(excludee) || !(current.Key == excludee))
					{
						if (!exceptWaiter || !current.Value.isWaiter)
						{
							// The id is read before Close and Remove because the entry is gone
							// afterwards.
							int instanceId = this.screenDictionnary[current.Key].instanceId;
							this.screenDictionnary[current.Key].Close();
							this.screenDictionnary.Remove(current.Key);
							this.movie.InvokeOneWay("closeView", new object[]
							{
								instanceId
							});
							flag = true;
							break;
						}
					}
				}
			}
		}
		// Only a full close clears the current view name, so a later ShowView of that class is not
		// blocked.
		if (!exceptCurrent)
		{
			this.currentView = string.Empty;
		}
	}

	/// <summary>
	/// Uses the same restart-after-removal loop as CloseAllView, but selects only screens flagged
	/// as waiters.
	/// </summary>
	public void CloseAllWaiters()
	{
		bool flag = true;
		while (flag)
		{
			flag = false;
			foreach (KeyValuePair<string, BSFScreen> current in this.screenDictionnary)
			{
				if (current.Value.isWaiter)
				{
					int instanceId = this.screenDictionnary[current.Key].instanceId;
					this.screenDictionnary[current.Key].Close();
					this.screenDictionnary.Remove(current.Key);
					this.movie.InvokeOneWay("closeView", new object[]
					{
						instanceId
					});
					flag = true;
					break;
				}
			}
		}
		UDebug.Log("ALL Waiters Closed");
	}

	/// <summary>
	/// Unlike ShowView, this neither checks nor changes currentView. The isPrompt flag spares the
	/// prompt from CloseAllView(true) and stops its OnInit from closing other views.
	/// </summary>
	public BSFScreen ShowPrompt(string nameClass, string namePackage, string nameVisual, string layer, string swfUrl, object param1 = null, object param2 = null, object param3 = null, object param4 = null)
	{
		BSFScreen bSFScreen = null;
		if (!this.screenDictionnary.ContainsKey(nameClass))
		{
			UDebug.Log("Show Prompt: " + nameClass);
			this.movie.InvokeOneWay("showPrompt", new object[]
			{
				nameClass,
				namePackage,
				nameVisual,
				layer,
				swfUrl,
				param1,
				param2,
				param3,
				param4
			});
			bSFScreen = (Activator.CreateInstance(Type.GetType(nameClass)) as BSFScreen);
			bSFScreen.isPrompt = true;
			this.screenDictionnary.Add(nameClass, bSFScreen);
		}
		else
		{
			bSFScreen = this.screenDictionnary[nameClass];
		}
		return bSFScreen;
	}

	/// <summary>
	/// Removes the entry keyed by the prompt's full type name.
	/// </summary>
	public void ClosePrompt(BSFScreen prompt)
	{
		UDebug.Log("Close Prompt: " + prompt.GetType().Name);
		this.movie.InvokeOneWay("closePrompt", new object[]
		{
			prompt.instanceId
		});
		this.screenDictionnary.Remove(prompt.GetType().FullName);
	}

	/// <summary>
	/// Uses the movie's showPrompt entry point but flags the screen as a waiter. If the waiter is
	/// already open, it raises onShowWaiter instead.
	/// </summary>
	public void ShowWaiter(string nameClass, string namePackage, string nameVisual, string layer, string swfUrl, object param1 = null, object param2 = null, object param3 = null, object param4 = null)
	{
		if (!this.screenDictionnary.ContainsKey(nameClass))
		{
			UDebug.Log("SHOW WAITER");
			this.movie.InvokeOneWay("showPrompt", new object[]
			{
				nameClass,
				namePackage,
				nameVisual,
				layer,
				swfUrl,
				param1,
				param2,
				param3,
				param4
			});
			BSFScreen bSFScreen = Activator.CreateInstance(Type.GetType(nameClass)) as BSFScreen;
			bSFScreen.isWaiter = true;
			this.screenDictionnary.Add(nameClass, bSFScreen);
		}
		else if (this.onShowWaiter != null)
		{
			this.onShowWaiter();
		}
	}

	/// <summary>
	/// Closes the C# screen, drops it from both collections, then sends closeView with the id read
	/// beforehand.
	/// </summary>
	public void CloseWaiter(string nameClass)
	{
		if (this.screenDictionnary.ContainsKey(nameClass))
		{
			int instanceId = this.screenDictionnary[nameClass].instanceId;
			this.screenDictionnary[nameClass].Close();
			this.screenDictionnary.Remove(nameClass);
			this.currentWaiters.Remove(nameClass);
			this.movie.InvokeOneWay("closeView", new object[]
			{
				instanceId
			});
		}
		else
		{
			// If nothing matches, every open key is logged.
			foreach (KeyValuePair<string, BSFScreen> current in this.screenDictionnary)
			{
				UDebug.Log("NOT FOUND CHECK IN : " + current.Key);
			}
		}
	}

	/// <summary>
	/// Returns true only when the list and the open screens have the same count and every open key
	/// appears in the list. Example: list [A, B] with open {A, B} gives true, and [A, A] with open
	/// {A, B} gives false. Two empty collections give false.
	/// </summary>
	public bool PrimitiveViewChecker(List<string> screens)
	{
		bool result = false;
		if (screens.Count != this.screenDictionnary.Count)
		{
			return result;
		}
		foreach (KeyValuePair<string, BSFScreen> current in this.screenDictionnary)
		{
			result = false;
			foreach (string current2 in screens)
			{
				if (string.Equals(current2, current.Key))
				{
					result = true;
				}
			}
			if (!result)
			{
				return result;
			}
		}
		return result;
	}

	/// <summary>
	/// Only raises the callback and leaves the open screens unchanged.
	/// </summary>
	public void HideWaiter()
	{
		if (this.onHideWaiter != null)
		{
			this.onHideWaiter();
		}
	}

	public void LockUserInfo(bool _isLock)
	{
		this.movie.InvokeOneWay("lockUserInfo", new object[]
		{
			_isLock
		});
	}

	public void CloseUserInfo()
	{
		this.movie.InvokeOneWay("closeUserInfo", new object[0]);
	}

	public void ResizeUI()
	{
		this.movie.InvokeOneWay("resizeUI", new object[0]);
	}

	/// <summary>
	/// Calls a method on an open screen by name. If the view is not open it returns silently, and
	/// if no method has that name it logs an error.
	/// </summary>
	public void OnFunctionReceive(string viewName, string functionName)
	{
		if (!this.screenDictionnary.ContainsKey(viewName))
		{
			return;
		}
		Type type = this.screenDictionnary[viewName].GetType();
		if (type == null)
		{
			UDebug.LogError("Receive Method Call from Scaleform, failed to find type " + viewName);
			return;
		}
		// Looks the method up by name alone, so the number of arguments must match the overload
		// used.
		MethodInfo method = type.GetMethod(functionName);
		if (method == null)
		{
			UDebug.LogError(string.Concat(new string[]
			{
				"Receive Method Call from Scaleform, failed to find method ",
				functionName,
				" of type ",
				viewName
			}));
			return;
		}
		method.Invoke(this.screenDictionnary[viewName], null);
	}

	/// <summary>
	/// The remaining overloads repeat the same lookup and pass one to six arguments to the method,
	/// in order.
	/// </summary>
	public void OnFunctionReceive(string viewName, string functionName, object parameter1)
	{
		if (!this.screenDictionnary.ContainsKey(viewName))
		{
			return;
		}
		Type type = this.screenDictionnary[viewName].GetType();
		if (type == null)
		{
			UDebug.LogError("Receive Method Call from Scaleform, failed to find type " + viewName);
			return;
		}
		MethodInfo method = type.GetMethod(functionName);
		if (method == null)
		{
			UDebug.LogError(string.Concat(new string[]
			{
				"Receive Method Call from Scaleform, failed to find method ",
				functionName,
				" of type ",
				viewName
			}));
			return;
		}
		method.Invoke(this.screenDictionnary[viewName], new object[]
		{
			parameter1
		});
	}

	public void OnFunctionReceive(string viewName, string functionName, object parameter1, object parameter2)
	{
		if (!this.screenDictionnary.ContainsKey(viewName))
		{
			return;
		}
		Type type = this.screenDictionnary[viewName].GetType();
		if (type == null)
		{
			UDebug.LogError("Receive Method Call from Scaleform, failed to find type " + viewName);
			return;
		}
		MethodInfo method = type.GetMethod(functionName);
		if (method == null)
		{
			UDebug.LogError(string.Concat(new string[]
			{
				"Receive Method Call from Scaleform, failed to find method ",
				functionName,
				" of type ",
				viewName
			}));
			return;
		}
		method.Invoke(this.screenDictionnary[viewName], new object[]
		{
			parameter1,
			parameter2
		});
	}

	public void OnFunctionReceive(string viewName, string functionName, object parameter1, object parameter2, object parameter3)
	{
		if (!this.screenDictionnary.ContainsKey(viewName))
		{
			return;
		}
		Type type = this.screenDictionnary[viewName].GetType();
		if (type == null)
		{
			UDebug.LogError("Receive Method Call from Scaleform, failed to find type " + viewName);
			return;
		}
		MethodInfo method = type.GetMethod(functionName);
		if (method == null)
		{
			UDebug.LogError(string.Concat(new string[]
			{
				"Receive Method Call from Scaleform, failed to find method ",
				functionName,
				" of type ",
				viewName
			}));
			return;
		}
		method.Invoke(this.screenDictionnary[viewName], new object[]
		{
			parameter1,
			parameter2,
			parameter3
		});
	}

	public void OnFunctionReceive(string viewName, string functionName, object parameter1, object parameter2, object parameter3, object parameter4)
	{
		if (!this.screenDictionnary.ContainsKey(viewName))
		{
			return;
		}
		Type type = this.screenDictionnary[viewName].GetType();
		if (type == null)
		{
			UDebug.LogError("Receive Method Call from Scaleform, failed to find type " + viewName);
			return;
		}
		MethodInfo method = type.GetMethod(functionName);
		if (method == null)
		{
			UDebug.LogError(string.Concat(new string[]
			{
				"Receive Method Call from Scaleform, failed to find method ",
				functionName,
				" of type ",
				viewName
			}));
			return;
		}
		method.Invoke(this.screenDictionnary[viewName], new object[]
		{
			parameter1,
			parameter2,
			parameter3,
			parameter4
		});
	}

	public void OnFunctionReceive(string viewName, string functionName, object parameter1, object parameter2, object parameter3, object parameter4, object parameter5)
	{
		if (!this.screenDictionnary.ContainsKey(viewName))
		{
			return;
		}
		Type type = this.screenDictionnary[viewName].GetType();
		if (type == null)
		{
			UDebug.LogError("Receive Method Call from Scaleform, failed to find type " + viewName);
			return;
		}
		MethodInfo method = type.GetMethod(functionName);
		if (method == null)
		{
			UDebug.LogError(string.Concat(new string[]
			{
				"Receive Method Call from Scaleform, failed to find method ",
				functionName,
				" of type ",
				viewName
			}));
			return;
		}
		method.Invoke(this.screenDictionnary[viewName], new object[]
		{
			parameter1,
			parameter2,
			parameter3,
			parameter4,
			parameter5
		});
	}

	public void OnFunctionReceive(string viewName, string functionName, object parameter1, object parameter2, object parameter3, object parameter4, object parameter5, object parameter6)
	{
		if (!this.screenDictionnary.ContainsKey(viewName))
		{
			return;
		}
		Type type = this.screenDictionnary[viewName].GetType();
		if (type == null)
		{
			UDebug.LogError("Receive Method Call from Scaleform, failed to find type " + viewName);
			return;
		}
		MethodInfo method = type.GetMethod(functionName);
		if (method == null)
		{
			UDebug.LogError(string.Concat(new string[]
			{
				"Receive Method Call from Scaleform, failed to find method ",
				functionName,
				" of type ",
				viewName
			}));
			return;
		}
		method.Invoke(this.screenDictionnary[viewName], new object[]
		{
			parameter1,
			parameter2,
			parameter3,
			parameter4,
			parameter5,
			parameter6
		});
	}
}
