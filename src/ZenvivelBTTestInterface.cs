/*
 * Draws an immediate-mode GUI test panel for connecting to a Bluetooth device and sending it
 * commands. The screen is split into a left column of controls and a right column showing the
 * console log kept in consoleString. The left column has three states. With no device connected,
 * it shows manager start-up, scan buttons and the detected device list. With a device connected,
 * it shows command buttons. While one of the waiting flags is set, it shows a numeric prompt
 * instead: the typed text is validated whenever it changes, and "Use Value" parses it again and
 * passes it to the matching ZenvivelBTWriteMethods call. All GUI state lives in fields, because
 * OnGUI rebuilds the whole layout on every GUI event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AlleTo.Utils;

public class ZenvivelBTTestInterface : ZenvivelBTClientManager
{
	/// <summary>
	/// Each of the seven waiting flags selects one numeric prompt in OnGUI. The buttons that set
	/// them are drawn only while all seven are false, so at most one is true at a time.
	/// </summary>
	private bool waitingForCellSettings = false;
	
	private bool waitingForCellActivitySettings = false;
	
	private bool waitingForAccountSettings = false;
	
	private bool waitingForLogDrainSettings = false;
	
	private bool waitingForChallengeModeSettings = false;
	
	private bool waitingForActivityDelaySettings = false;
	
	private bool waitingForActivityThresholdSettings = false;
	
	//BTManager intern vars
	private Vector2 scrollPosition = Vector2.zero;
	
	private Vector2 buttonScrollPosition = Vector2.zero;
	
	/// <summary>
	/// Text of the prompt's text field. It is not cleared on submit or cancel, so the next prompt
	/// opens with the previous text.
	/// </summary>
	private string inputValue = string.Empty;
	
	/// <summary>
	/// Snapshot of inputValue taken just before the TextField call, so an edit can be detected by
	/// comparing the two.
	/// </summary>
	private string oldValue = string.Empty;

	/// <summary>
	/// Toggled by the "Others" button to show or hide the extra command buttons; it also tints that
	/// button green while on.
	/// </summary>
	private bool showGameDevelopementOptions = false;
	
	/// <summary>
	/// Color restored after any temporary tint, both on the styles and on GUI.color.
	/// </summary>
	private Color guiDefaultColor = Color.white;

	private GUIStyle textStyle;

	private GUIStyle buttonStyle;

	/// <summary>
	/// Result of the last validation of inputValue; "Use Value" is drawn only while this is true.
	/// It is recomputed only when the text changes, so a value that passed stays accepted until it
	/// is edited again.
	/// </summary>
	private bool canCompleteInput = false;

	/// <summary>
	/// Runs before any OnGUI call, so the flag is already set when the interface is first drawn.
	/// </summary>
	void Awake()
	{
		IS_TEST_APP = true;
	}

	//Interface basic - GUI
	void OnGUI()
	{
		// Every exception inside the layout is caught and only its message is logged, so one bad
		// frame does not stop later OnGUI calls.
		try
		{
			// Both styles are rebuilt on every OnGUI call at font size 30, so earlier tints from
			// SetStyleColor never carry over between calls.
			buttonStyle = new GUIStyle("Button");
			SetStyleColor(buttonStyle, guiDefaultColor);

			buttonStyle.fontSize = 30;

			textStyle = new GUIStyle("Label");
			SetStyleColor(textStyle, guiDefaultColor);

			textStyle.fontSize = 30;

			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			// The left column is half the screen wide and four fifths of its height. The buttons
			// inside it use Screen.width / 2 - 5 so they fit within the scroll view.
			buttonScrollPosition = GUILayout.BeginScrollView(buttonScrollPosition, GUILayout.Width(Screen.width / 2), GUILayout.Height(Screen.height - Screen.height / 5));

			// Prompt mode takes over the whole left column, hiding every connection and command
			// button until the value is used or cancelled.
			if(waitingForCellSettings || waitingForCellActivitySettings || waitingForAccountSettings || waitingForLogDrainSettings || waitingForChallengeModeSettings || waitingForActivityDelaySettings || waitingForActivityThresholdSettings)
			{
				// The if/else chains here and below test the flags in the same order, so the
				// label, the validation and the write call always refer to the same setting.
				if(waitingForCellSettings)
				{
					GUILayout.Label("CellSettings: value between 1 to 15", textStyle);
				}
				else
				if(waitingForCellActivitySettings)
				{
					GUILayout.Label("CellActivitySettings: value between 200 to 1 000 000", textStyle);
				}
				else
				if(waitingForAccountSettings)
				{
					GUILayout.Label("MasterAccountSettings: input value between 0 to " + uint.MaxValue, textStyle);
				}	
				else
				if(waitingForLogDrainSettings)
				{
					GUILayout.Label("PartialLogDrain: 0 -> eraseAll, value > band.value -> eraseAll", textStyle);
				}
				else
				if(waitingForChallengeModeSettings)
				{
					GUILayout.Label("ChallengeModeSettings: 0 -> None, 1 -> Solo, 2 -> Solo & Multi", textStyle);
				}
				else
				if(waitingForActivityDelaySettings)
				{
					GUILayout.Label("Activity Delay: seconds -> value between 1 to 255", textStyle);
				}
				else
				if(waitingForActivityThresholdSettings)
				{
					GUILayout.Label("Activity Threshold: value between 20 to 42", textStyle);
				}
					
				// Because OnGUI runs several times per frame, this comparison is true only in the
				// call where the user actually changed the text, not on every redraw.
				oldValue = inputValue;
				inputValue = GUILayout.TextField(inputValue, GUILayout.Height(100));

				// Validation first assumes the input is valid, and each branch clears
				// canCompleteInput on failure after logging a red message framed by separator
				// lines.
				if(inputValue != oldValue)
				{
					canCompleteInput = true;
					if(waitingForCellSettings)
					{
						try
						{
							// byte.Parse throws on text outside 0..255. For example, "16" parses
							// and fails the 1..15 range check, while "300" throws and logs "Input
							// must be a number!" instead.
							byte val = byte.Parse(inputValue);

							if(val < 1 || val > 15)
							{
								AddTextToConsole("-----------------------------", Color.red);
								AddTextToConsole("Input must be a number between 1 to 15!", Color.red);
								AddTextToConsole("-----------------------------", Color.red);		
								canCompleteInput = false;
							}
						}
						catch(Exception e)
						{
							e.ToString();
							AddTextToConsole("-----------------------------", Color.red);
							AddTextToConsole("Input must be a number!", Color.red);
							AddTextToConsole("-----------------------------", Color.red);		
							canCompleteInput = false;
						}
					}
					else
					if(waitingForCellActivitySettings)
					{
						try
						{
							// With uint, "150" parses but is below 200 and is rejected, while "-5"
							// throws and is reported as not a number.
							uint val = uint.Parse(inputValue);

							if(val < 200 || val > 1000000)
							{
								AddTextToConsole("-----------------------------", Color.red);
								AddTextToConsole("Input must be a number between 200 to 1 000 000!", Color.red);
								AddTextToConsole("-----------------------------", Color.red);		
								canCompleteInput = false;
							}
						}
						catch(Exception e)
						{
							e.ToString();
							AddTextToConsole("-----------------------------", Color.red);
							AddTextToConsole("Input must be a number!", Color.red);
							AddTextToConsole("-----------------------------", Color.red);		
							canCompleteInput = false;
						}
					}
					else
					if(waitingForAccountSettings)
					{
						try
						{
							// Only parseability is checked here, so any value from 0 to
							// uint.MaxValue is accepted.
							uint.Parse(inputValue);
						}
						catch(Exception e)
						{
							e.ToString();
							AddTextToConsole("-----------------------------", Color.red);
							AddTextToConsole("Input must be a number!", Color.red);
							AddTextToConsole("-----------------------------", Color.red);		
							canCompleteInput = false;
						}
					}
					else
					if(waitingForLogDrainSettings)
					{
						try
						{
							// As with the account value, any parseable uint passes. "4294967296"
							// overflows and logs the range message.
							uint.Parse(inputValue);
						}
						catch(Exception e)
						{
							e.ToString();
							AddTextToConsole("-----------------------------", Color.red);
							AddTextToConsole("Input value must be between 0 and 4294967295!", Color.red);
							AddTextToConsole("-----------------------------", Color.red);		
							canCompleteInput = false;
						}
					}
					else
					if(waitingForChallengeModeSettings)
					{
						try
						{
							// Accepts exactly 0, 1 or 2. "3" parses and is rejected by the check,
							// while "256" throws; both print the same message.
							byte val = byte.Parse(inputValue);

							if(val != 0 && val != 1 && val != 2)
							{
								AddTextToConsole("-----------------------------", Color.red);
								AddTextToConsole("Input must be 0, 1 or 2!", Color.red);
								AddTextToConsole("-----------------------------", Color.red);		
								canCompleteInput = false;
							}
						}
						catch(Exception e)
						{
							e.ToString();
							AddTextToConsole("-----------------------------", Color.red);
							AddTextToConsole("Input must be 0, 1 or 2!", Color.red);
							AddTextToConsole("-----------------------------", Color.red);		
							canCompleteInput = false;
						}
					}
					else
					if(waitingForActivityDelaySettings)
					{
						try
						{
							// Only the lower bound needs checking, because byte.Parse already
							// rejects anything above 255 by throwing.
							byte val = byte.Parse(inputValue);

							if(val < 1)
							{
								AddTextToConsole("-----------------------------", Color.red);
								AddTextToConsole("Input must be a number between 1 to 255!", Color.red);
								AddTextToConsole("-----------------------------", Color.red);		
								canCompleteInput = false;
							}
						}
						catch(Exception e)
						{
							e.ToString();
							AddTextToConsole("-----------------------------", Color.red);
							AddTextToConsole("Input must be a number between 1 to 255!", Color.red);
							AddTextToConsole("-----------------------------", Color.red);		
							canCompleteInput = false;
						}
					}
					else
					if(waitingForActivityThresholdSettings)
					{
						try
						{
							// "19" and "43" parse but are rejected by the range check, while "999"
							// throws; both paths print the same message.
							byte val = byte.Parse(inputValue);

							if(val < 20 || val > 42)
							{
								AddTextToConsole("-----------------------------", Color.red);
								AddTextToConsole("Input must be a number between 20 to 42!", Color.red);
								AddTextToConsole("-----------------------------", Color.red);		
								canCompleteInput = false;
							}
						}
						catch(Exception e)
						{
							e.ToString();
							AddTextToConsole("-----------------------------", Color.red);
							AddTextToConsole("Input must be a number between 20 to 42!", Color.red);
							AddTextToConsole("-----------------------------", Color.red);		
							canCompleteInput = false;
						}
					}
				}

				// This is checked on every call, not only after an edit, so blank or
				// whitespace-only text never shows "Use Value" even though a whitespace string
				// might have reached validation.
				if(inputValue.Trim() == string.Empty)
				{
					canCompleteInput = false;
				}

				// The value is parsed again here with the same type used in validation. This
				// cannot throw, because the button only appears after that parse succeeded and the
				// text is unchanged since.
				if(canCompleteInput)
				{
					if(GUILayout.Button("Use Value", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
					{
						// Resetting canCompleteInput and the active flag returns the column to the
						// normal view on the next GUI call.
						canCompleteInput = false;
						if(waitingForCellSettings)
						{
							ZenvivelBTWriteMethods.WriteCellsSettingsRequest(bluetoothManager.ConnectedDeviceName, byte.Parse(inputValue), WriteChunkID);
							waitingForCellSettings = false;
						}
						else
						if(waitingForCellActivitySettings)
						{
							ZenvivelBTWriteMethods.WriteCellsActivityRequest(bluetoothManager.ConnectedDeviceName, uint.Parse(inputValue), WriteChunkID);
							waitingForCellActivitySettings = false;
						}
						else
						if(waitingForAccountSettings)
						{
							ZenvivelBTWriteMethods.WriteSetMasterAccountRequest(bluetoothManager.ConnectedDeviceName, uint.Parse(inputValue), WriteChunkID);
							waitingForAccountSettings = false;
						}	
						else
						if(waitingForLogDrainSettings)
						{
							ZenvivelBTWriteMethods.WritePartialLogDrainRequest(bluetoothManager.ConnectedDeviceName, uint.Parse(inputValue), WriteChunkID);
							waitingForLogDrainSettings = false;
						}
						else
						if(waitingForChallengeModeSettings)
						{
							ZenvivelBTWriteMethods.WriteChallengeModeRequest(bluetoothManager.ConnectedDeviceName, byte.Parse(inputValue), WriteChunkID);
							waitingForChallengeModeSettings = false;
						}
						else
						if(waitingForActivityDelaySettings)
						{
							ZenvivelBTWriteMethods.WriteActivityDelayRequest(bluetoothManager.ConnectedDeviceName, byte.Parse(inputValue), WriteChunkID);
							waitingForActivityDelaySettings = false;
						}	
						else
						if(waitingForActivityThresholdSettings)
						{
							ZenvivelBTWriteMethods.WriteActivityThresholdRequest(bluetoothManager.ConnectedDeviceName, byte.Parse(inputValue), WriteChunkID);
							waitingForActivityThresholdSettings = false;
						}	
					}
				}

				// If the device disconnects, the short-circuit skips drawing Cancel and clears
				// every prompt flag, so a write is never offered without a connected device.
				if(bluetoothManager.ConnectedDeviceName == string.Empty || GUILayout.Button("Cancel", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
				{
					canCompleteInput = false;
					waitingForCellSettings = false;
					waitingForCellActivitySettings = false;
					waitingForAccountSettings = false;
					waitingForLogDrainSettings = false;
					waitingForChallengeModeSettings = false;
					waitingForActivityDelaySettings = false;
				   	waitingForActivityThresholdSettings = false;			
				}
			}				
			else
			{
				// Disconnected view: the button is drawn as "Connecting..." while the manager
				// starts, the scan controls appear once it has started, and "Start Manager"
				// appears before that. The detected-device list is shown in all three cases.
				if(bluetoothManager.ConnectedDeviceName == string.Empty)
				{
					if(bluetoothManager.IsStartingManager)
					{
						GUILayout.Button("Connecting...", buttonStyle);
					}
					else
					if(bluetoothManager.IsManagerStarted)
					{
						GUILayout.Label("Manager started", textStyle);

						if(bluetoothManager.IsScanning)
						{
							if(GUILayout.Button("Stop Scan", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
							{
								StopBluetoothScan();
							}
						}
						else
						{
                            if (GUILayout.Button("Start Scan NEW", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
                            {
                            	StartBluetoothScan(true);
                            }

                            GUILayout.Space(40);
                            if (GUILayout.Button("Start Scan OLD", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
                            {
                            	StartBluetoothScan(false);
                            }

                            GUILayout.Space(40);
                            if (GUILayout.Button("Start Scan Recovery", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
                            {
                            	// The recovery scan sets the device mode to RECOVER before
                            	// starting the DFU scan, so the mode is already in place when a
                            	// device is found.
                            	bluetoothManager.CurrentDeviceMode = BluetoothClientManager.DEVICE_MODE.RECOVER;
                            	bluetoothManager.StartDFUScan();
                            }
						}
					}
					else
					{
						if(GUILayout.Button("Start Manager", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
						{
							bluetoothManager.StartBluetoothManager(this);
						}
					}
					// Clicking any listed name calls ConnectToDevice with that exact string.
					GUILayout.Label("Detected devices :", textStyle);
					List<string> _devices = bluetoothManager.Devices;
					for(int i = 0; i < _devices.Count; i++)
					{
						if(GUILayout.Button(_devices[i], GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
						{
							ConnectToDevice(_devices[i]);
						}
					}
				}
				// Tested as a separate if rather than an else, so a connection made by the click
				// above is drawn in the same GUI pass.
				if(bluetoothManager.ConnectedDeviceName != string.Empty)
				{
					// GUI.color tints this one button green, and it is reset right after so that
					// later controls are not tinted. Clicking the device name disconnects.
					GUI.color = Color.green;
					if(GUILayout.Button(bluetoothManager.ConnectedDeviceName,  GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
					{
						DisconnectFromDevice();
					}
					GUI.color = guiDefaultColor;

					// A device in recover mode offers only "Recover", a device in DFU mode offers
					// no commands, and any other device gets the full command set below.
					if(bluetoothManager.RecoverModeEnabled())
					{
						GUILayout.Label("Functionalities :", textStyle);

						if(GUILayout.Button("Recover", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
						{
							// Firmware work only starts when DFU initialisation is not already
							// running; otherwise the user is asked to wait.
							if(!dfuManager.DFUFirmwareInitStarted)
							{
								CheckForRecoveryFirmware();
							}
							else
							{
								AddTextToConsole("-----------------------------", Color.white);
								AddTextToConsole("The Firmware is not ready, wait a few secs", Color.white);
								AddTextToConsole("-----------------------------", Color.white);
							}
						}
					}
					else
					if(!bluetoothManager.DFUModeEnabled())
					{
						GUILayout.Label("Functionalities :", textStyle);

						// Radio power and RSSI updates exclude each other: each toggle is hidden
						// while the other is on. The remaining commands are hidden while RSSI
						// updates run.
						if(!requestingRSSIUpdate)
						{
							if(GUILayout.Button(requestingRadioPower ? "Stop Radio Power" : "Radio Power", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
							{
								requestingRadioPower = !requestingRadioPower;
								ZenvivelBTWriteMethods.WriteRadioPowerRequest(bluetoothManager.ConnectedDeviceName, requestingRadioPower, WriteChunkID);
							}
						}

						// The RSSI toggle flips its flag after calling the manager, so the label
						// always names the action the next click will take.
						if(!requestingRadioPower)
						{
							if(GUILayout.Button(requestingRSSIUpdate ? "Disable Device RSSI" : "Enable Device RSSI", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
							{
								if(requestingRSSIUpdate)
								{
									bluetoothManager.DisableRSSIUpdate();
								}
								else
								{
									bluetoothManager.EnableRSSIUpdate(bluetoothManager.ConnectedDeviceName);

								}
								requestingRSSIUpdate = !requestingRSSIUpdate;
							}
						
							if(!requestingRSSIUpdate)
							{
								if(GUILayout.Button("Firmware Version", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
								{	
									// Version reading is a sequence of pending replies for block
									// A, block B and the CRC. A new request starts with block A
									// only when none of the three is pending.
									if(!waitingForBlockA && !waitingForBlockB && !waitingForCRC)
									{
										waitingForBlockA = true;
										ZenvivelBTWriteMethods.WriteBlockARequest(bluetoothManager.ConnectedDeviceName, WriteChunkID);
									}
									else
									{
										AddTextToConsole("-----------------------------", Color.white);
										AddTextToConsole("The CRC16 is not ready, wait a few secs", Color.white);
										AddTextToConsole("-----------------------------", Color.white);
									}
								}

								// Sets waitingForDeepSleep before sending the erase-activity
								// request, so the flag is already true when the device answers.
								if(GUILayout.Button("Set Deep Sleep", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
								{
									waitingForDeepSleep = true;
									ZenvivelBTWriteMethods.WriteEraseActivityRequest(bluetoothManager.ConnectedDeviceName, WriteChunkID);
								}

								if(GUILayout.Button("Hardware Test Mode", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
								{							
									ZenvivelBTWriteMethods.WriteHardwareTestRequest(bluetoothManager.ConnectedDeviceName, WriteChunkID);
								}

								if(GUILayout.Button("Radio DTM Mode", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
								{							
									ZenvivelBTWriteMethods.WriteRadioDTMModeRequest(bluetoothManager.ConnectedDeviceName, WriteChunkID);
								}

								if(GUILayout.Button("Erase Activity", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
								{
									ZenvivelBTWriteMethods.WriteEraseActivityRequest(bluetoothManager.ConnectedDeviceName, WriteChunkID);
								}	

								if(GUILayout.Button("Set Log Drain", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
								{
									waitingForLogDrainSettings = true;
								}			

								GUILayout.Space(30);
								// The style is tinted green only for the "Others" button and then
								// restored, because buttonStyle is shared by every button after
								// it.
								if(showGameDevelopementOptions){SetStyleColor(buttonStyle, Color.green);}
								if(GUILayout.Button("Others", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
								{
									showGameDevelopementOptions = !showGameDevelopementOptions;
								}
								SetStyleColor(buttonStyle, guiDefaultColor);

								if(showGameDevelopementOptions)
								{
									if(GUILayout.Button("Firmware Update", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
									{
										if(!dfuManager.DFUFirmwareInitStarted)
										{
											CheckIfUpdateIsNeeded();
										}
										else
										{
											AddTextToConsole("-----------------------------", Color.white);
											AddTextToConsole("The Firmware is not ready, wait a few secs", Color.white);
											AddTextToConsole("-----------------------------", Color.white);
										}
									}

									if(GUILayout.Button("Sync Complete", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
									{				
										ZenvivelBTWriteMethods.WriteSyncCompleteRequest(bluetoothManager.ConnectedDeviceName, WriteChunkID);
									}

									if(GUILayout.Button("DFU Mode", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
									{							
										ZenvivelBTWriteMethods.WriteDFUModeRequest(bluetoothManager.ConnectedDeviceName, WriteChunkID);
									}

									if(GUILayout.Button("Set Normal Sleep", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
									{
										ZenvivelBTWriteMethods.WriteDeepSleepRequest(bluetoothManager.ConnectedDeviceName, false, WriteChunkID);
									}	

									// The current requestMuteSound value is sent first and then
									// inverted, so the label shows what the next click will send.
									if(GUILayout.Button(requestMuteSound ? "Set Mute Sound" : "Set Enable Sound", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
									{										
										ZenvivelBTWriteMethods.WriteMuteSoundRequest(bluetoothManager.ConnectedDeviceName, requestMuteSound, WriteChunkID);
										requestMuteSound = !requestMuteSound;
									}	

									if(GUILayout.Button("Request Activity", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
									{
										ZenvivelBTWriteMethods.WriteReadActivityRequest(bluetoothManager.ConnectedDeviceName, WriteChunkID);												
									}

									if(GUILayout.Button("Global Settings", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
									{				
										ZenvivelBTWriteMethods.WriteBlockBRequest(bluetoothManager.ConnectedDeviceName, WriteChunkID);
									}

									if(GUILayout.Button("Set Activity Delay", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
									{
										waitingForActivityDelaySettings = true;
									}	

									if(GUILayout.Button("Set Activity Threshold", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
									{
										waitingForActivityThresholdSettings = true;
									}	

									if(GUILayout.Button("Set NB Enabled Cells", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
									{
										waitingForCellSettings = true;
									}	

									if(GUILayout.Button("SetActivityToFillCell", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
									{
										waitingForCellActivitySettings = true;
									}	

									if(GUILayout.Button("Set Master Account", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
									{	
										waitingForAccountSettings = true;
									}	

									if(GUILayout.Button("Set Challenge Mode", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
									{	
										waitingForChallengeModeSettings = true;
									}	

									if(GUILayout.Button("Request Game Info", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
									{
										ZenvivelBTWriteMethods.WriteGameRequest(bluetoothManager.ConnectedDeviceName, WriteChunkID);				
									}	

									if(GUILayout.Button("Write Game Info", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(70)))
									{
										// Sends the slot and game type currently chosen in the two
										// pickers below. The game ID and sub-game ID both come
										// from the same byte-string conversion to a 16-bit value.
										ZenvivelBTWriteMethods.WriteGameInfo(bluetoothManager.ConnectedDeviceName, slot, gameType, 
											(ushort)ConversionUtils.FromByteString("ffff", ConversionUtils.ConversionType.UINT_16),  /* GAMEID */
											(ushort)ConversionUtils.FromByteString("ffff", ConversionUtils.ConversionType.UINT_16),  /* SUBGAMEID */WriteChunkID);
									}	

									GUILayout.BeginHorizontal();
										GUILayout.BeginVertical();
											if(GUILayout.Button("Slots " + slot, GUILayout.Height(70)))
											{
												isSlotClicked = true;
											}

											// Each picker works like a drop-down: clicking its
											// header sets an "is clicked" flag, which lists the
											// options, and choosing one stores it and closes the
											// list.
											if(isSlotClicked)
											{
												for(int slotIndex = 0; slotIndex < slotList.Length; slotIndex++){
													if(GUILayout.Button(((int)slotList[slotIndex]).ToString(), GUILayout.Height(70)))
													{	
														slot = slotList[slotIndex];
														isSlotClicked = false;
													}
												}   
											}
										GUILayout.EndVertical();

										GUILayout.BeginVertical();
											if(GUILayout.Button("Type " + gameType.ToString(), GUILayout.Height(70)))
											{
												isGameTypeClicked = true;
											}

											// Same pattern as the slot picker, filling gameType
											// from gameTypeList.
											if(isGameTypeClicked){

												for(int gameTypeIndex = 0; gameTypeIndex < gameTypeList.Length; gameTypeIndex++){
													if(GUILayout.Button(gameTypeList[gameTypeIndex].ToString(), GUILayout.Height(70)))
													{	
														gameType = gameTypeList[gameTypeIndex];
														isGameTypeClicked = false;
													}
												}
											}
										GUILayout.EndVertical();
									GUILayout.EndHorizontal();	   
								}
							}
						}
					}
				}
				else
				{
					// On disconnect, RSSI updates are turned off and the flag is cleared, so the
					// toggle starts in its off state on the next connection.
					if(requestingRSSIUpdate)
					{
						requestingRSSIUpdate = false;
						bluetoothManager.DisableRSSIUpdate();
					}
				}
			}

			GUILayout.EndScrollView();
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
			// Right column with the same size as the left one; the two booleans force a horizontal
			// scrollbar and no forced vertical one.
			scrollPosition = GUILayout.BeginScrollView(scrollPosition, true, false, GUILayout.Width(Screen.width / 2), GUILayout.Height(Screen.height - Screen.height / 5));

			// Iterating from the last entry down to the first shows the newest console line at the
			// top. Each line is drawn in its own color, taken from the entry's Value.
			for(int i = consoleString.Count - 1; i >= 0; i--)
			{
				SetStyleColor(textStyle, consoleString[i].Value);
				GUILayout.Label(consoleString[i].Key, textStyle);
			}
			SetStyleColor(textStyle, guiDefaultColor);

			GUILayout.EndScrollView();

			// Clears the console list itself, not only the view, so earlier messages are gone for
			// good.
			if(GUILayout.Button("clear", buttonStyle, GUILayout.Width(Screen.width / 2 - 5), GUILayout.Height(50)))
			{	
				consoleString.Clear();		
			}
			GUILayout.EndVertical();

			GUILayout.EndHorizontal();
		}
		catch(Exception e)
		{
			// Only the exception message is logged, without its stack trace.
			Debug.LogError("CRASH: " + e.Message);
		}
	}

	/// <summary>
	/// Sets the text color on all eight style states so text keeps one color whether it is idle,
	/// hovered, pressed or focused, and whether it is on or off.
	/// </summary>
	private void SetStyleColor(GUIStyle style, Color color)
	{
		style.active.textColor = color;
		style.onActive.textColor = color;
		style.normal.textColor = color;
		style.onNormal.textColor = color;
		style.hover.textColor = color;
		style.onHover.textColor = color;
		style.focused.textColor = color;
		style.onFocused.textColor = color;
	}
}
