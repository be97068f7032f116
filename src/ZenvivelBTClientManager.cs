/*
 * Connects the app to a wearable band over Bluetooth, exchanges chunk-numbered packets with it,
 * and checks a firmware server for updates. Commands go out through WriteCharacteristic, which
 * sets Expect flags and advances WriteChunkID. Replies come back through
 * didReceivedMessageCallback, which logs them, runs the packet handlers, then either asks the band
 * to resend or acknowledges the packet and fires the matching callback. The update path reads
 * settings block A, then block B, then queries the server. The server's answer can start a
 * download, and the downloaded image is handed to the DFU manager. All results also go to an
 * in-memory console list capped by AddTextToConsole.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using AlleTo.Utils;

/// <summary>
/// Sits on the same GameObject as the client and DFU managers, which Start fetches with
/// GetComponent; the RequireComponent attribute makes Unity add them if they are missing. It
/// receives the client manager's callbacks by implementing BluetoothClientCallbackInterface.
/// </summary>
[RequireComponent(typeof(BluetoothClientManager), typeof(BluetoothDFUManager))]
public class ZenvivelBTClientManager : MonoBehaviour, BluetoothClientCallbackInterface
{
	#region singleton
	private static ZenvivelBTClientManager instance;
	/// <summary>
	/// Looks up the scene lazily on first access and caches the result; if no instance exists in
	/// the scene, FindObjectOfType returns null, so callers get null until one is added.
	/// </summary>
	public static ZenvivelBTClientManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = (ZenvivelBTClientManager) FindObjectOfType(typeof(ZenvivelBTClientManager));
			}
			
			return instance;
		}
    }
    #endregion

    #region DidAcceptLocationPermissionCallback
    public delegate void DidAcceptLocationPermissionCallback(bool success);
	private DidAcceptLocationPermissionCallback didAcceptLocationPermission = null;
    #endregion

    #region DeviceListUpdatedCallback
    public delegate void DeviceListUpdatedCallback(string[] deviceList);
	private DeviceListUpdatedCallback deviceListUpdatedCallback = null;
    #endregion

    #region DidRetrieveInfoCallback
    public delegate void DidRetrieveInfoCallback(ZenvivelBTBlockSettingsB blockB);
	private DidRetrieveInfoCallback didRetrieveInfoCallback = null;
    #endregion

    #region DidRetrieveActivityCallback
    public delegate void DidRetrieveActivityCallback(int energy, int fullCellValue);
	private DidRetrieveActivityCallback didRetrieveActivityCallback = null;
    #endregion

    #region DidConnectToDeviceCallback
    public delegate void DidConnectToDeviceCallback(string deviceName);
    private DidConnectToDeviceCallback didConnectCallback = null;
    #endregion

    #region DidEraseActivityCallback
    public delegate void DidEraseActivityCallback();
    private DidEraseActivityCallback didEraseActivityCallback = null;
    #endregion

    #region DidIncreaseBatteryCallback
    public delegate void DidIncreaseBatteryCallback();
    private DidIncreaseBatteryCallback didIncreaseBatteryCallback = null;
    #endregion

    #region DidUpdateMuteCallback
    public delegate void DidUpdateMuteCallback(bool state);
    private DidUpdateMuteCallback didUpdateMuteCallback = null;
    #endregion

    #region ErrorCallback
	/// <summary>
	/// Shared with bluetoothManager by SetErrorCallback, so both report errors through the same
	/// delegate.
	/// </summary>
	private ZenvivelBTData.CheckErrorMethod errorCallback = null;
    #endregion

    #region firmware server
    /// <summary>
    /// Base paths for the firmware service; each request appends one of the service names below
    /// plus hardware and firmware version segments. The test server is chosen whenever IS_TEST_APP
    /// or USE_TEST_APP_BACKEND is true, which holds with the initialisers shown.
    /// </summary>
    public string FIRMWARE_SERVER = "http://firmware.example/rest/zenvivel/firmware/";
    public string FIRMWARE_SERVER_TEST_APP = "http://firmware-test.example/rest/zenvivel/firmware/";
    public string getFirmwareServiceName = "getLatestFirmware/";
    public string verifyFirmwareVersionServiceName = "verifyFirmware/";
    public string getCRC16ServiceName = "getFirmwareCrc/";
    #endregion

    #region state
    protected bool requestMuteSound = true;
	protected List<KeyValuePair<string, Color>> consoleString = new List<KeyValuePair<string, Color>>();
	protected BluetoothClientManager bluetoothManager = null;
	protected BluetoothDFUManager dfuManager = null;
	/// <summary>
	/// Becomes true once the deep-sleep request is written after an ack. The next ack then
	/// disconnects, and writing any other packet type clears it.
	/// </summary>
	protected bool deepSleepSent = false;
	protected bool increaseBatterySent = false;
	/// <summary>
	/// Set by SendMuteSetting and cleared by the next ack, which is when muteSettingsSent is
	/// applied to blockSettingsB and reported.
	/// </summary>
	protected bool waitingForMute = false;
	protected bool muteSettingsSent = false;
	protected bool waitingForBlockA = false;
	protected bool waitingForBlockB = false;
	protected bool waitingForDeepSleep = false;
    protected bool requestingRSSIUpdate = false;
    protected bool requestingRadioPower = false;
    protected bool lookingForUpdate = false;
    protected bool waitingForCRC = false;
	/// <summary>
	/// Last parsed settings blocks from the band; both start null, and the getters and status
	/// helpers below guard or dereference them accordingly.
	/// </summary>
	protected ZenvivelBTBlockSettingsA blockSettingsA = null;
	protected ZenvivelBTBlockSettingsB blockSettingsB = null;
    protected bool isSlotClicked = false;
    protected ZenvivelBTGameSlot.GameSlotLED slot;
	protected ZenvivelBTGameSlot.GameSlotLED[] slotList = {ZenvivelBTGameSlot.GameSlotLED.LED_1, ZenvivelBTGameSlot.GameSlotLED.LED_2, ZenvivelBTGameSlot.GameSlotLED.LED_3, ZenvivelBTGameSlot.GameSlotLED.LED_4, ZenvivelBTGameSlot.GameSlotLED.LED_5};
    protected bool isGameTypeClicked = false;
    protected ZenvivelBTGameSlot.GameType gameType;
    protected ZenvivelBTGameSlot.GameType[] gameTypeList = { ZenvivelBTGameSlot.GameType.TIME_ATTACK, ZenvivelBTGameSlot.GameType.BERSERKER };
    /// <summary>
    /// With USE_TEST_APP_BACKEND true, server lookups use the test server and
    /// DownloadFirmwareCallback treats the first download response as the firmware binary itself.
    /// </summary>
    protected bool IS_TEST_APP = false;
    public GUIText copyright;
    protected bool USE_TEST_APP_BACKEND = true;
	/// <summary>
	/// Chunk ID of the last acked packet; a resend request asks the band for this ID, and an empty
	/// value suppresses resend requests altogether.
	/// </summary>
	protected string resendChunkId = null;
	/// <summary>
	/// Counts consecutive resend requests and is reset to 0 when a non-ack packet is acknowledged
	/// normally or when the retry limit forces a disconnect.
	/// </summary>
	protected int resendCount = 0;
    protected List<ZenvivelBTLogFileHeader> logFileList = new List<ZenvivelBTLogFileHeader>();
	/// <summary>
	/// Recreated whenever a game-info request is written, so readers must expect null before the
	/// first such request.
	/// </summary>
	protected ArrayList gameSlotList = null;
	protected int nbExpectedLogFile = 0;
	/// <summary>
	/// Set when a sync-complete packet is written, so that the band's expected disconnect
	/// afterwards is not reported as an error; reset on each new connection.
	/// </summary>
	protected bool ignoreDisconnection = false;
    #endregion

    /// <summary>
    /// Selects which UUID set ZenvivelBTData.GetUUID returns; it is set per scan by
    /// StartBluetoothScan and used for every later characteristic lookup.
    /// </summary>
    private bool NEW_UUID = false;

    /// <summary>
    /// Passed to the client manager as the name filter before every scan.
    /// </summary>
    private string[] acceptedDeviceNames = new string[] {"Zenvivel", "NERF Energy Band", "NERFEnergyBand", "EnerFW"};


    #region expect
    /// <summary>
    /// Chunk counters for outgoing and incoming packets; they are bytes, so values stay within 0 to
    /// 255, and both are reset to 0 on connection.
    /// </summary>
    public byte WriteChunkID{ get; set; }
    public byte ReadChunkID{ get; set; }

    public string ResendChunkID {
		get {
			return resendChunkId;
		}
		set {
            resendChunkId = value;
        }
    }

    public int NbExpectedLogFile {
		get {
			return nbExpectedLogFile;
		}
    }

    public bool NeedsUpdate {
        get;
        set;
    }

    /// <summary>
    /// Flags telling the packet handlers which reply types are expected. ExpectGameSlot,
    /// ExpectLogFile and ExpectRadioPower also stop the message callback from auto-acking.
    /// </summary>
    public bool ExpectActivity{ get; set; }
    public bool ExpectEraseAck{ get; set; }
    public bool ExpectResend { get; set; }
    public bool ExpectLogFile { get; set; }
    public bool ExpectGameSlot { get; set; }
    public bool ExpectRadioPower { get; set; }
    public bool ExpectBlockSettingsA { get; set; }
    public bool ExpectBlockSettingsB { get; set; }
    #endregion

    public void SetDidIncreaseBatteryCallback(DidIncreaseBatteryCallback callback)
	{
		didIncreaseBatteryCallback = callback;
	}

	public void SetDidUpdateMuteCallback(DidUpdateMuteCallback callback)
	{
		didUpdateMuteCallback = callback;
	}

	public void SetDidEraseActivityCallback(DidEraseActivityCallback callback)
	{
		didEraseActivityCallback = callback;
	}

	public void SetDeviceListUpdatedCallback(DeviceListUpdatedCallback callback)
	{
		deviceListUpdatedCallback = callback;
	}

	public void SetDidRetrieveInfoCallback(DidRetrieveInfoCallback callback)
	{
		didRetrieveInfoCallback = callback;
	}

	public void SetDidRetrieveActivityCallback(DidRetrieveActivityCallback callback)
	{
		didRetrieveActivityCallback = callback;
	}

	public void SetDidConnectToDeviceCallback(DidConnectToDeviceCallback callback)
	{
		didConnectCallback = callback;
	}

	/// <summary>
	/// Uses bluetoothManager, which is only assigned in Start, so this must be called after Start
	/// has run or it throws.
	/// </summary>
	public void SetErrorCallback(ZenvivelBTData.CheckErrorMethod callback)
	{
		errorCallback = callback;
		bluetoothManager.SetCheckErrorMethod(callback);
	}

	//functions
	void Start()
	{
        // The components are looked up here rather than in field initialisers because GetComponent
        // needs the live GameObject.
        bluetoothManager = GetComponent<BluetoothClientManager>();
        dfuManager = GetComponent<BluetoothDFUManager>();
        // Routes the DFU manager's log lines into the same console list as this class.
        dfuManager.SetAddToConsoleCallback(AddTextToConsole);

        if (copyright)
        {
            copyright.text = "NERF ENERGY\nHARDWARE TEST APP\nv" + "2.0" + "\nCONFIDENTIAL\nFOR INTERNAL USE ONLY";
        }
        

        AddTextToConsole("Starting Manager...", Color.green);

		// Starts the client manager with this object as its callback target, so all didXxx methods
		// below are invoked from it.
		StartManager();
	}

	public void StartManager()
	{
		bluetoothManager.StartBluetoothManager(this);
	}

	public void AddTextToConsole(string text, Color color)
	{
		consoleString.Add(new KeyValuePair<string, Color>(text, color));
		if(consoleString.Count >= 100)
		{
			consoleString.RemoveRange(0, 50);
		}
	}

    /// <summary>
    /// Scanning while connected first drops the current connection, because the manager's
    /// ConnectedDeviceName is non-empty only while connected.
    /// </summary>
    public void StartBluetoothScan(bool newUUID)
    {
        AddTextToConsole("Scanning...", Color.green);
        NEW_UUID = newUUID;
		
		if(bluetoothManager.ConnectedDeviceName != string.Empty)
		{
			DisconnectFromDevice();
		}

		bluetoothManager.SetAcceptedDeviceNames(acceptedDeviceNames);
        // The scan filter uses the base service UUID, while the services registered for discovery
        // go through GetUUID, so they follow the NEW_UUID choice made here.
        bluetoothManager.StartBluetoothScan(new string[] { ZenvivelBTData.kBluetoothServiceUUID });
        bluetoothManager.SetServices(new string[] { ZenvivelBTData.GetUUID(ZenvivelBTData.kBluetoothServiceUUID, NEW_UUID) });
    }

	public void StopBluetoothScan()
	{
		bluetoothManager.StopBluetoothScan();
	}

	public void ConnectToDevice(string deviceName)
	{
		bluetoothManager.ConnectToDevice(deviceName);
	}

	public void DisconnectFromDevice()
	{
		bluetoothManager.DisconnectFromDevice(bluetoothManager.ConnectedDeviceName);
	}

	/// <summary>
	/// Every outgoing packet passes through here. The header is parsed first so the expectation
	/// flags match what the band will reply with before the bytes are actually written.
	/// </summary>
	public void WriteCharacteristic(string characteristicUUID, string serviceUUID, string deviceName, string writeValue)
	{
		ZenvivelBTPacketHeader packet = new ZenvivelBTPacketHeader(writeValue);

		AddTextToConsole("-----------------------------", Color.white);
		AddTextToConsole("Packet type: " + packet.type + " (" + packet.description + ")", Color.white);
		AddTextToConsole("WRITING: " + writeValue, Color.white);
		AddTextToConsole("-----------------------------", Color.white);

		// A game-info request starts a new list and waits for slot packets; these expectations
		// suppress auto-acks in didReceivedMessageCallback.
		if(packet.isGameInfoRequest())
		{
			gameSlotList = new ArrayList();
			ExpectGameSlot = true;
		}
		if(packet.isLog())
		{
			logFileList.Clear();
			ExpectLogFile = true;
		}
		// Toggles rather than sets, so two radio-power writes in a row leave the flag cleared.
		if(packet.isRadioPower())
		{
			ExpectRadioPower = !ExpectRadioPower;
		}
		if(packet.isBlockSettingsA())
		{
			ExpectBlockSettingsA = true;
		}
		if(packet.isBlockSettingsB())
		{
			ExpectBlockSettingsB = true;
		}
		if(packet.isSyncComplete())
		{
			ignoreDisconnection = true;
		}
		// Only data packets consume a chunk ID; acks and error packets keep the current
		// WriteChunkID.
		if(!packet.isAck() && !packet.isError())
		{
			IncrementWriteChunkId();
			Debug.Log("writing ack moremore");
		}
		// Any packet other than deep sleep cancels a pending deep-sleep disconnect.
		if(deepSleepSent && !packet.isDeepSleepMode())
		{
			deepSleepSent = false;
		}

		bluetoothManager.WriteCharacteristic(characteristicUUID, serviceUUID, deviceName, writeValue);
	}

	/// <summary>
	/// Coroutine that waits half a second and then asks for exactly one settings block. Block A
	/// wins when both flags are true, and nothing is sent when both are false.
	/// </summary>
	protected IEnumerator RequestSettings(bool blockARequest, bool blockBRequest)
	{
		yield return new WaitForSeconds(0.5f);
		if(blockARequest)
		{
			ZenvivelBTWriteMethods.WriteBlockARequest(bluetoothManager.ConnectedDeviceName, WriteChunkID);
		}
		else if(blockBRequest)
		{
			ZenvivelBTWriteMethods.WriteBlockBRequest(bluetoothManager.ConnectedDeviceName, WriteChunkID);
		}
	}

	public void SendSyncCompleted()
	{
		ZenvivelBTWriteMethods.WriteSyncCompleteRequest(bluetoothManager.ConnectedDeviceName, WriteChunkID);
	}

	/// <summary>
	/// ExpectActivity is set before writing so the activity handler accepts the reply; the energy
	/// total is reported later from the ack branch of didReceivedMessageCallback.
	/// </summary>
	public void SendReadActivity()
	{
		ExpectActivity = true;
		ZenvivelBTWriteMethods.WriteReadActivityRequest(bluetoothManager.ConnectedDeviceName, WriteChunkID);
	}

	public void SendEraseActivity()
	{
		// Stays true until an ack arrives, which then fires didEraseActivityCallback and clears
		// it.
		ExpectEraseAck = true;
		ZenvivelBTWriteMethods.WriteEraseActivityRequest(bluetoothManager.ConnectedDeviceName, WriteChunkID);
	}

	/// <summary>
	/// The level is cast to a byte, keeping only the low 8 bits, so 300 would be sent as 44. The
	/// battery callback fires on the next ack.
	/// </summary>
	public void SendLevelUpBand(int level)
	{
		increaseBatterySent = true;
		ZenvivelBTWriteMethods.WriteCellsSettingsRequest(bluetoothManager.ConnectedDeviceName, (byte)level, WriteChunkID);
	}

	/// <summary>
	/// Remembers the requested state so the ack handler can copy it into blockSettingsB and pass it
	/// to didUpdateMuteCallback.
	/// </summary>
	public void SendMuteSetting(bool state)
	{
		waitingForMute = true;
		muteSettingsSent = state;
		ZenvivelBTWriteMethods.WriteMuteSoundRequest(bluetoothManager.ConnectedDeviceName, muteSettingsSent, WriteChunkID);
	}

	/// <summary>
	/// Called from WriteCharacteristic for each data packet; WriteChunkID is a byte, so
	/// incrementing 255 yields 0 and the range stays 0 to 255.
	/// </summary>
	public void IncrementWriteChunkId()
	{
		WriteChunkID++;
		if(WriteChunkID > 255)
		{
			WriteChunkID = 0;
		}
	}

	public void IncrementReadChunkId()
	{
		ReadChunkID++;
		if(ReadChunkID > 255)
		{
			ReadChunkID = 0;
		}
	}

	/// <summary>
	/// Returns false until block B has been read.
	/// </summary>
	public bool IsConnectedBandMuted()
	{
		return blockSettingsB != null && blockSettingsB.muteSettingFlag;
	}

	/// <summary>
	/// Returns 0 until block B has been read, otherwise the number of unlocked cells the band
	/// reported.
	/// </summary>
	public int ConnectedBandLevel()
	{
		return blockSettingsB == null ? 0 : blockSettingsB.cellsUnlockedSettings;
	}

    /// <summary>
    /// Maps a base UUID through the NEW_UUID choice made at scan time.
    /// </summary>
    public string GetUUID(string baseUUID)
    {
        return ZenvivelBTData.GetUUID(baseUUID, NEW_UUID);
    }

    /// <summary>
    /// Relies on the manager using an empty name to mean no connection.
    /// </summary>
    public bool IsConnected()
    {
        return bluetoothManager.ConnectedDeviceName != string.Empty;
    }

    public string GetConnectedDeviceName()
    {
        return bluetoothManager.ConnectedDeviceName;
    }

	public List<string> GetDeviceList()
	{
		return bluetoothManager.Devices;
	}

	public ZenvivelBTBlockSettingsA GetBlockSettingsA()
	{
		return blockSettingsA;
	}

	public ZenvivelBTBlockSettingsB GetBlockSettingsB()
	{
		return blockSettingsB;
	}

	public ArrayList GameSlotList
	{
		get {
			return gameSlotList;
		}
	}

	public List<ZenvivelBTLogFileHeader> LogFileList
	{
		get {
			return logFileList;
		}
	}

	//callback
    public void didChangeManagerStateCallback(BluetoothClientManager.ManagerState state)
    {
        // Only the ON and RESETTING states log in a non-red colour; OFF, UNAUTHORIZED and unknown
        // states report BAD_MANAGER_STATE, and UNSUPPORTED reports its own error type.
        string log = string.Empty;
        Color textColor = Color.red;
        if (state == BluetoothClientManager.ManagerState.ON)
        {
            log = "Manager Started";
            textColor = Color.green;
        }
        else if (state == BluetoothClientManager.ManagerState.OFF)
        {
            log = "Manager Stopped";
            if (errorCallback != null)
			{
				errorCallback(ZenvivelBTData.ErrorType.BAD_MANAGER_STATE);
			}
        }
        else if (state == BluetoothClientManager.ManagerState.UNSUPPORTED)
        {
            log = "Bluetooth unsupported";
			if(errorCallback != null)
			{
				errorCallback(ZenvivelBTData.ErrorType.UNSUPPORTED);
			}
        }
        else if (state == BluetoothClientManager.ManagerState.UNAUTHORIZED)
        {
            log = "Bluetooth unautorized";
            if (errorCallback != null)
			{
				errorCallback(ZenvivelBTData.ErrorType.BAD_MANAGER_STATE);
			}
        }
        else if (state == BluetoothClientManager.ManagerState.RESETTING)
        {
            log = "Bluetooth resetting";
            textColor = Color.yellow;
        }
        else
        {
            log = "Bluetooth state unknown";
            if (errorCallback != null)
			{
				errorCallback(ZenvivelBTData.ErrorType.BAD_MANAGER_STATE);
			}
        }
        AddTextToConsole(log, textColor);
    }

	/// <summary>
	/// Handles every incoming packet in three stages: builds a log text by packet type, validates
	/// chunk order and runs the handlers, then either requests a resend or acknowledges. Settings
	/// and radio-power packets are logged without the usual separators, and block A and B replace
	/// their cached settings objects on every receipt.
	/// </summary>
	public void didReceivedMessageCallback(string mes)
	{
		string log = string.Empty;
		Color textColor = Color.white;

		ZenvivelBTActivity activity = null;
		ZenvivelBTMessage message = new ZenvivelBTMessage(mes);

		// Radio-power and settings packets are excluded here because the settings branches below
		// build their own full log text or stay silent during the update flow.
		if(!message.packet.isRadioPower() && !message.packet.isBlockSettingsA() && !message.packet.isBlockSettingsB())
		{
			log = "-----------------------------\n";
			log += "RECEIVED Packet type: " + message.packet.type + " (" + message.packet.description + ")";
		}

		// An error packet is logged and reported as ERROR_FROM_BAND, and is then checked again
		// below to decide whether a resend is worth asking for.
		if(message.packet.isError())
		{
			ZenvivelBTError error = new ZenvivelBTError(message.packet);

			log += "\n" + error.ErrorDescription;

			if(errorCallback != null)
			{
				errorCallback(ZenvivelBTData.ErrorType.ERROR_FROM_BAND);
			}
		}
		else
		{
			if(!(message.packet.isBlockSettingsA() || message.packet.isBlockSettingsB()))
			{
				log += "\nChunk ID: " + message.packet.chunkID + " ";
			}

			//parse message
			if(message.packet.isGameInfoRequest())
			{
				ZenvivelBTGameSlot gameSlot = new ZenvivelBTGameSlot(message.packet);

				log += "\nGame Slot: " + gameSlot.slot + " ";
				log += "\nGame Type: " + gameSlot.gameType.ToString();
				log += "\nGame length: " + gameSlot.length;
				log += "\nGame Led Sequence: " + gameSlot.ledSequence;
			}
			else if(message.packet.isReadActivity())
			{
				activity = new ZenvivelBTActivity(message.packet);
				
				log += "\nTime Since Last Sync: " + activity.timeSinceLastSync;
				log += "\nTotal Accumulated Activity Recorded: " + activity.totalAccumulatedActivityRecorded;
				log += "\nNumber of Full Cells: " + activity.numberOfFullCells;
            }
			else if(message.packet.isLog())
			{
				ZenvivelBTLogFileHeader logFileHeader = new ZenvivelBTLogFileHeader(message.packet);
				log += "\nLog Type : " + logFileHeader.logTypeIndicatior.ToString();

				if(logFileHeader.logTypeIndicatior == ZenvivelBTLogFileHeader.LogTypeIndicator.FIRST)
				{
					ZenvivelBTFirstLog firstLog = new ZenvivelBTFirstLog(message.packet);
					log += "\nTime Since Last Sync: " + firstLog.timeSinceLastSync;
					log += "\nTotal Accumulated Activity Recorded: " + firstLog.totalAccumulatedActivityRecorded;
					log += "\nActivity Interval Selection: " + firstLog.activityIntervalSelection;
					log += "\nNumber of Full Cells: " + firstLog.numberOfFullCells;
					// Expected number of log packets derived from the first log entry; for
					// timeSinceLastSync 10 this is ceil(11 / 6 + 1) = ceil(2.83) = 3, and for 0 it
					// is ceil(1.17) = 2.
					nbExpectedLogFile = Mathf.CeilToInt((firstLog.timeSinceLastSync+1.0f)/6f + 1f);
					Debug.Log("nbExpectedLogFile : " + nbExpectedLogFile);
				}
				else if(logFileHeader.logTypeIndicatior == ZenvivelBTLogFileHeader.LogTypeIndicator.ACTIVITY)
				{
					ZenvivelBTActivityLog activityLog = new ZenvivelBTActivityLog(message.packet);
					log += "\nlogEntryIndex: " + activityLog.logEntryIndex;
					log += "\nactivitylogEntryIndex0: " + activityLog.activitylogEntryIndex0;
					log += "\nactivitylogEntryIndex1: " + activityLog.activitylogEntryIndex1;
					log += "\nactivitylogEntryIndex2: " + activityLog.activitylogEntryIndex2;
					log += "\nactivitylogEntryIndex3: " + activityLog.activitylogEntryIndex3;
					log += "\nactivitylogEntryIndex4: " + activityLog.activitylogEntryIndex4;
					log += "\nactivitylogEntryIndex5: " + activityLog.activitylogEntryIndex5;

				}
				else if(logFileHeader.logTypeIndicatior == ZenvivelBTLogFileHeader.LogTypeIndicator.GAME_RECORD)
				{
					ZenvivelBTGameRecordingLog gameRecordingLog = new ZenvivelBTGameRecordingLog(message.packet);
					log += "\nTimestamp: " + gameRecordingLog.timeStamp;
					log += "\nWin Flag: " + gameRecordingLog.winFlag;
					log += "\nActivity Recorded: " + gameRecordingLog.totalActivityRecorded;
					log += "\nNumber of Players: " + gameRecordingLog.numberOfPlayersInGame;
				}

				log += "\nIs Last : " + logFileHeader.isEndOfTransmission;
			}
			else if(message.packet.isBlockSettingsA())
			{
				blockSettingsA = new ZenvivelBTBlockSettingsA(message.packet);

				// While the update flow waits for block A its details are not logged here;
				// CheckForCRCCallback prints them once the CRC lookup finishes.
				if(!waitingForBlockA)
				{
					log = "-----------------------------\n";
					log += "RECEIVED Packet type: " + message.packet.type + " (" + message.packet.description + ")";
					log += "\nChunk ID: " + message.packet.chunkID + " ";
					log += "\nFirmware Version: " + ConversionUtils.UnixTimeStampToDateTime(blockSettingsA.firmwareVersion * 1000L, true);
					log += "\nNordic SN: " + blockSettingsA.nordicSerialNumber.ToUpper();
					log += "\n-----------------------------\n";
				}
			}
			else if(message.packet.isBlockSettingsB())
			{
				blockSettingsB = new ZenvivelBTBlockSettingsB(message.packet);

				// Block B arriving while waitingForBlockB is set triggers the CRC lookup, which
				// needs both blocks cached, so block A must already have been read.
				if(waitingForBlockB)
				{
					waitingForBlockB = false;
					CheckForCRC();
				}
				else
				{
					log = "-----------------------------\n";
					log += "RECEIVED Packet type: " + message.packet.type + " (" + message.packet.description + ")";
					log += "\nChunk ID: " + message.packet.chunkID + " ";
					log += "\nHardware Version: " + blockSettingsB.hardwareVersion;
					log += "\nMute Setting: " + blockSettingsB.muteSettingFlag;
					log += "\nSleep Setting: " + blockSettingsB.sleepSettingFlag;
					log += "\nChallenge Mode: " + blockSettingsB.challengeSetting.ToString();
					log += "\nCell Unlocked Settings: " + blockSettingsB.cellsUnlockedSettings;
					log += "\nActivity Per Cells: " + blockSettingsB.activityPerCellsSettings;
					log += "\nMaster Account ID: " + blockSettingsB.masterAccountSettings;
					log += "\n-----------------------------\n";
				}
			}
			else if(message.packet.isRadioPower())
			{

				ZenvivelBTRadioPower radioPower = new ZenvivelBTRadioPower(message.packet);
				
				log += "\nRadioPower: " + radioPower.radioPowerValue + " dBm";
			}
			else if(message.packet.isModeError())
			{
				log += "\nCANNOT ENTER THAT MODE!";
			}
		}

		if(!message.packet.isRadioPower() && !message.packet.isBlockSettingsA() && !message.packet.isBlockSettingsB())
		{
			log += "\n-----------------------------\n";
		}

		AddTextToConsole(log, textColor);

		bool resend = false;
		//check if this is a resend
		if(ExpectResend)
		{
			if(message.packet.chunkID == resendChunkId)
			{
				ExpectResend = false;
			}
			else 
			{
				resend = true;
			}
		}

		//packet is valid, so we parse it
		if(!resend)
		{
			//fill the readChunkId from the received chunkId
			resend |= (message.packet.chunkID == "-1" ? false : ZenvivelBTPacketHandlers.HandlReadChunkIdForPacket(message));
			resend |= ZenvivelBTPacketHandlers.HandleActivityFromMessage(message);
			resend |= ZenvivelBTPacketHandlers.HandleGameRequestFromMessage(message);
			resend |= ZenvivelBTPacketHandlers.HandleLogFromMessage(message);
			resend |= ZenvivelBTPacketHandlers.HandleBlockSettingsAFromMessage(message);
			resend |= ZenvivelBTPacketHandlers.HandleBlockSettingsBFromMessage(message);
		}

		//resend if needed
		if(message.packet.isError() || resend)
		{
			// Only error kinds about acks, chunks, packet IDs, switching or bad data lead to a
			// resend request; other band errors just reset WriteChunkID.
			bool errorNeedResend = false;
			if(message.packet.isError())
			{
				ZenvivelBTError error = new ZenvivelBTError(message.packet);
				errorNeedResend = error.isAckMissing || error.isBadAck || error.isBadChunk || error.isBadPacketID || error.isBadResendChunk || error.isUnexpectedTransmissionSwitch || error.isBadData;
			}
			// Outgoing numbering restarts from 0 after any error or resend, before the retry
			// decision is made.
			WriteChunkID = 0;
			if(errorNeedResend || resend)
			{

				if (!string.IsNullOrEmpty(resendChunkId))
				{
					// Retries are allowed while resendCount is 0, 1, 2 or 3, giving four resend
					// requests. The fifth consecutive failure disconnects, resets the count and
					// reports ERROR_FROM_BAND.
					if (resendCount <= 3)
					{
						ExpectResend = true;
						ZenvivelBTWriteMethods.WriteResendRequest(bluetoothManager.ConnectedDeviceName, resendChunkId);
						resendCount = resendCount + 1;
					}
					else
					{
						ExpectResend = false;
						resendCount = 0;
						DisconnectFromDevice();

						if (errorCallback != null)
						{
                            errorCallback(ZenvivelBTData.ErrorType.ERROR_FROM_BAND);
                        }
                    }
                }
			}
		}
		else
		{
			// Acks complete whatever single request is pending; several of these checks can fire
			// on the same ack if more than one request was outstanding.
			if(message.packet.isAck())
			{
				// Two-step sleep: the first ack sends the deep-sleep request, and the ack after
				// that, with deepSleepSent true, disconnects.
				if(waitingForDeepSleep)
				{
					waitingForDeepSleep = false;
					deepSleepSent = true;
					ZenvivelBTWriteMethods.WriteDeepSleepRequest(bluetoothManager.ConnectedDeviceName, true, WriteChunkID);
				}
				else if(deepSleepSent)
				{
					DisconnectFromDevice();
				}

				if(waitingForMute)
				{
					waitingForMute = false;
					if(blockSettingsB != null)
						blockSettingsB.muteSettingFlag = muteSettingsSent;
					if(didUpdateMuteCallback != null)
					{
						didUpdateMuteCallback(muteSettingsSent);
					}
				}

				if(increaseBatterySent)
				{
					increaseBatterySent = false;
					if(didIncreaseBatteryCallback != null)
					{
						didIncreaseBatteryCallback();
					}
				}

				if(ExpectEraseAck)
				{
					if(didEraseActivityCallback != null)
					{
						didEraseActivityCallback();
					}
					ExpectEraseAck = false;
				}

				// Remembers the acked chunk so a later resend request can name it.
				resendChunkId = message.packet.chunkID;
			}
			else if(!ExpectGameSlot && !ExpectLogFile && !ExpectRadioPower)
            {
                // Non-ack packets are acknowledged at once unless a multi-packet transfer (game
                // slots, logs, radio power) is in progress. Acknowledging also resets the retry
                // counter.
                Debug.Log("sending ack...");
                ZenvivelBTWriteMethods.WriteAckRequest(bluetoothManager.ConnectedDeviceName, message.packet.chunkID);
				resendCount = 0;
				// During the update flow (DFU init started, no server lookup running) block A
				// leads to a block B request, and block B leads to the firmware check plus the
				// info callback.
				if(!lookingForUpdate && dfuManager.DFUFirmwareInitStarted)
				{
					if(message.packet.isBlockSettingsA())
					{
						StartCoroutine(RequestSettings(false, true));
					}
					else if(message.packet.isBlockSettingsB())
					{
						CheckForLastFirmware();
						if(didRetrieveInfoCallback != null)
						{
							didRetrieveInfoCallback(blockSettingsB);
						}
                    }
					else if(message.packet.isReadActivity())
					{
						if(didRetrieveActivityCallback != null)
						{
							// Once the band has filled every unlocked cell, the partial activity
							// is dropped. With 2 full cells, 100 per cell and 40 partial the
							// energy is 40 + 2 × 100 = 240; with 5 of 5 cells full it is 500.
							if( activity.numberOfFullCells >= blockSettingsB.cellsUnlockedSettings)
								activity.totalAccumulatedActivityRecorded = 0;
							didRetrieveActivityCallback((int)activity.totalAccumulatedActivityRecorded + activity.numberOfFullCells * (int)blockSettingsB.activityPerCellsSettings, (int)blockSettingsB.activityPerCellsSettings);
						}
					}
				}
				else if(waitingForBlockA && message.packet.isBlockSettingsA())
				{
					// The CRC path: after block A it requests block B with waitingForBlockB set,
					// so block B's arrival calls CheckForCRC instead of logging.
					waitingForBlockA = false;
					waitingForBlockB = true;
					StartCoroutine(RequestSettings(false, true));
				}
				else if(message.packet.isBlockSettingsB())
				{
					if(didRetrieveInfoCallback != null)
					{
						didRetrieveInfoCallback(blockSettingsB);
					}
				}
				else if(message.packet.isReadActivity())
				{
					if(didRetrieveActivityCallback != null)
					{
						if( activity.numberOfFullCells >= blockSettingsB.cellsUnlockedSettings)
							activity.totalAccumulatedActivityRecorded = 0;
						didRetrieveActivityCallback((int)activity.totalAccumulatedActivityRecorded + activity.numberOfFullCells * (int)blockSettingsB.activityPerCellsSettings, (int)blockSettingsB.activityPerCellsSettings);
					}
				}
			}
        }
	}

	/// <summary>
	/// Called by the client manager after a connection. It subscribes to the data and radio-power
	/// notifications, then clears every per-connection flag so state from an earlier session cannot
	/// leak into this one.
	/// </summary>
	public void didConnectToDeviceCallback(string deviceFullName)
	{
		AddTextToConsole("Connected to device: " + deviceFullName, Color.green);

        // In DFU mode the band exposes a different service, so the data characteristics are not
        // subscribed.
        if (!bluetoothManager.DFUModeEnabled())
        {
            bluetoothManager.DiscoverCharacteristicDescriptor(GetUUID(ZenvivelBTData.kBluetoothReadCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceFullName);
            bluetoothManager.RegisterCharacteristicNotification(GetUUID(ZenvivelBTData.kBluetoothReadCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceFullName, true);
            bluetoothManager.RegisterCharacteristicNotification(GetUUID(ZenvivelBTData.kBluetoothReadCharacteristicRadioPower), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceFullName, true);
        }
        
		// Chunk counters restart at 0 for each connection, matching a band that also starts
		// numbering afresh.
		WriteChunkID = 0;
		ReadChunkID = 0;
		ExpectActivity = false;
		ExpectEraseAck = false;
		ExpectResend = false;
		ExpectRadioPower = false;
		ExpectGameSlot = false;
		ExpectLogFile = false;
		ExpectBlockSettingsA = false;
		ExpectBlockSettingsB = false;
		waitingForBlockA = false;
		waitingForBlockB = false;
		deepSleepSent = false;
		waitingForDeepSleep = false;
		increaseBatterySent = false;
		ignoreDisconnection = false;
        requestingRadioPower = false;
        requestingRSSIUpdate = false;

		// In recovery mode the app-level connect callback is suppressed.
		if(didConnectCallback != null && !bluetoothManager.RecoverModeEnabled())
		{
			didConnectCallback(deviceFullName);
		}
	}

	/// <summary>
	/// Recovery skips the settings reads and goes straight to the server check, which then sends
	/// "0" versions because block settings are unavailable.
	/// </summary>
	public void CheckForRecoveryFirmware()
	{
		dfuManager.DFUFirmwareInitStarted = true;
		CheckForLastFirmware();
    }

    /// <summary>
    /// Starts the update flow: marks DFU init as started and asks for block A, whose ack then
    /// chains block B and the server check in didReceivedMessageCallback.
    /// </summary>
    public void CheckIfUpdateIsNeeded()
	{
        dfuManager.DFUFirmwareInitStarted = true;
        StartCoroutine(RequestSettings(true, false));
    }

    public void didFailToConnectCallback(string message)
    {
		AddTextToConsole("Fail to connect to device: " + message, Color.red);
		if(errorCallback != null)
		{
			errorCallback(ZenvivelBTData.ErrorType.FAIL_TO_CONNECT);
		}
	}

	/// <summary>
	/// Both discovery callbacks pass the manager's full current device list rather than only the
	/// newly found name.
	/// </summary>
	public void didStopDiscoveringCallback(string message)
	{
		AddTextToConsole("Scanning has stopped", Color.green);
		if(deviceListUpdatedCallback != null)
		{
			deviceListUpdatedCallback(bluetoothManager.Devices.ToArray());
		}
	}

	public void didDetectDeviceCallback(string deviceFullName)
	{
		AddTextToConsole("Detected device :" + deviceFullName, Color.green);
		if(deviceListUpdatedCallback != null)
		{
			deviceListUpdatedCallback(bluetoothManager.Devices.ToArray());
		}
	}

	public void didWriteCharacteristicCallback(string success)
	{
		AddTextToConsole("Did Write characteristic: " + success, Color.white);
	}

	public void didRegisterForNotificationCallback(string success)
	{
		AddTextToConsole("Did Register for notification on characteristic: " + success, Color.white);
	}

	/// <summary>
	/// Expects a message shaped as success and value separated by '/'; a message without a '/'
	/// makes cut[1] throw.
	/// </summary>
	public void didReadRSSIValueCallback(string message)
    {
        var cut = message.Split('/');
        var success = cut[0];
        var rssi = cut[1];
        AddTextToConsole("Did Read RSSI for device:\n{success= " + success + " }\n{value= " + rssi + " dBm }", Color.white);
    }

	public void didWriteCharacteristicDescriptorCallback(string success)
	{
		AddTextToConsole("Did Write descriptor: " + success, Color.white);
	}

	public void didDisconnectDeviceCallback(string deviceName)
	{
    }

	public void didStopManagerCallback(string message)
	{
		AddTextToConsole("Did Stop Manager: " + message, Color.red);
		if(errorCallback != null)
		{
			errorCallback(ZenvivelBTData.ErrorType.MANAGER_STOPPED);
		}
	}

	public void deviceWasDisconnectedCallback(string deviceName)
	{
		AddTextToConsole("ERROR: the device was disconnected: " + deviceName, Color.red);

		// Disconnections after a sync-complete write are logged but not reported.
		if(errorCallback != null && !ignoreDisconnection)
		{
			errorCallback(ZenvivelBTData.ErrorType.DEVICE_WAS_DISCONNECTED);
		}
	}

	//Download from server and update
	private IEnumerator LookupServer(string link, bool isVersionCheck = false, bool isCRCCheck = false, bool isGameDataURL = false)
	{
		// Fetches a URL and sends the response to exactly one handler. The version-check flag wins
		// over the CRC flag, and a plain download treats the body as firmware only when a test
		// flag is set; the follow-up fetch of a data URL always does.
		WWW www = new WWW(link);
		yield return www;

		if(isVersionCheck)
		{
			CheckForLastFirmwareCallback(www);
		}
		else if(isCRCCheck)
		{
			CheckForCRCCallback(www);
		}
		else if(!isGameDataURL)
		{
			DownloadFirmwareCallback(www, IS_TEST_APP || USE_TEST_APP_BACKEND);
		}
		else
		{
			DownloadFirmwareCallback(www, true);
		}
	}

	/// <summary>
	/// Needs both settings blocks cached; the path is hardware version, then firmware version
	/// scaled by 1000 as a long.
	/// </summary>
	public void CheckForCRC()
	{
		waitingForCRC = true;
		StartCoroutine(LookupServer((IS_TEST_APP || USE_TEST_APP_BACKEND ? FIRMWARE_SERVER_TEST_APP : FIRMWARE_SERVER) + getCRC16ServiceName + blockSettingsB.hardwareVersion + "/" + blockSettingsA.firmwareVersion * 1000L, false, true, false));
		AddTextToConsole("-----------------------------", Color.white);
		AddTextToConsole("Looking for Firmware CRC16...", Color.white);
		AddTextToConsole("-----------------------------", Color.white);
	}

	/// <summary>
	/// An empty crc in the reply is replaced with a message text before being upper-cased, so
	/// ToUpper never runs on null here.
	/// </summary>
	void CheckForCRCCallback(WWW www)
	{
		AddTextToConsole("-----------------------------", Color.green);
		waitingForCRC = false;
		if(string.IsNullOrEmpty(www.error))
		{
			var response = BluetoothCRCResponse.JsonToResponse(www.text);

			if(string.IsNullOrEmpty(response.crc))
			{
				response.crc = "Firmware doesn't exist!";
			}

			AddTextToConsole("CRC16: " + response.crc.ToUpper(), Color.green);
		}
		else
		{
			Debug.LogError(www.error);
			AddTextToConsole("CRC16: CANNOT CONNECT TO FIRMWARE SERVER - " + www.error, Color.red);
		}
		AddTextToConsole("Nordic SN: " + blockSettingsA.nordicSerialNumber, Color.green);
		AddTextToConsole("Firmware Version: " + ConversionUtils.UnixTimeStampToDateTime(blockSettingsA.firmwareVersion * 1000L, true), Color.green);
		AddTextToConsole("-----------------------------", Color.green);
		waitingForCRC = false;
	}

	public void CheckForLastFirmware()
	{
		var hardwareVersion = "0";
		var firmwareVersion = "0";
		// Outside recovery mode both settings blocks must already be cached, because their
		// versions form the query path.
		if(!bluetoothManager.RecoverModeEnabled())
		{
			hardwareVersion = blockSettingsB.hardwareVersion.ToString();
			firmwareVersion = (blockSettingsA.firmwareVersion * 1000L).ToString();
        }
        // Blocks the update-flow branch in didReceivedMessageCallback until the server reply is
        // handled.
        lookingForUpdate = true;
		StartCoroutine(LookupServer((IS_TEST_APP || USE_TEST_APP_BACKEND ? FIRMWARE_SERVER_TEST_APP : FIRMWARE_SERVER) + verifyFirmwareVersionServiceName + hardwareVersion + "/" + firmwareVersion, true, false, false));
		AddTextToConsole("-----------------------------", Color.white);
		AddTextToConsole("Looking for lastest Firmware version...", Color.white);
		AddTextToConsole("-----------------------------", Color.white);
	}

	void CheckForLastFirmwareCallback(WWW www)
	{
        bool cancelDFU = true;
		if(string.IsNullOrEmpty(www.error))
		{
			var response = BluetoothFirmwareResponse.JsonToResponse(www.text);
            
            // Only a reply that reports an update keeps DFU init active; every other outcome,
            // including a server error, clears it at the end.
            if (response.needUpdate)
			{
                System.DateTime date = ConversionUtils.UnixTimeStampToDateTime(response.currentVersion, true);
				string crc16 = response.crc16.ToUpper();
				dfuManager.SetFirmwareVersionAndCRC(date, crc16);

				AddTextToConsole("-----------------------------", Color.green);
				AddTextToConsole("Latest Version CRC16: " + crc16, Color.green);
				AddTextToConsole("Latest Version: " + ConversionUtils.UnixTimeStampToDateTime(response.currentVersion, true), Color.green);
				// A yourVersion of 0 from the server falls back to the band's own firmware version
				// scaled by 1000.
				AddTextToConsole("Current Version: " + ConversionUtils.UnixTimeStampToDateTime(response.yourVersion == 0 ? blockSettingsA.firmwareVersion * 1000L : response.yourVersion, true), Color.green);
				AddTextToConsole("New firmware available!", Color.green);
				AddTextToConsole("-----------------------------", Color.green);

                // Only the test app downloads automatically; otherwise a caller has to invoke
                // DownloadLatestFirmware.
                if (IS_TEST_APP)
                {
                    DownloadLatestFirmware();
                }

                cancelDFU = false;
			}
			else
			{
				AddTextToConsole("-----------------------------", Color.yellow);
				AddTextToConsole("Latest firmware already installed!", Color.yellow);
				AddTextToConsole("-----------------------------", Color.yellow);
			}
			NeedsUpdate = response.needUpdate;
		}
		else
		{
			if(errorCallback != null)
			{
				errorCallback(ZenvivelBTData.ErrorType.SERVER_REQUEST_FAIL);
			}
			Debug.LogError(www.error);
			AddTextToConsole("-----------------------------", Color.red);
			AddTextToConsole(www.error, Color.red);
			AddTextToConsole("CANNOT CONNECT TO FIRMWARE SERVER", Color.red);
			AddTextToConsole("-----------------------------", Color.red);
		}

		dfuManager.DFUFirmwareInitStarted = !cancelDFU;
		lookingForUpdate = false;
	}

	/// <summary>
	/// In recovery mode the hardware version is sent as "0"; the response is handled by
	/// DownloadFirmwareCallback through LookupServer's default flags.
	/// </summary>
	public void DownloadLatestFirmware()
	{
		var hardwareVersion = "0";
        if (!bluetoothManager.RecoverModeEnabled())
		{
			hardwareVersion = blockSettingsB.hardwareVersion.ToString();
		}
		lookingForUpdate = true;
		StartCoroutine(LookupServer((IS_TEST_APP || USE_TEST_APP_BACKEND ? FIRMWARE_SERVER_TEST_APP : FIRMWARE_SERVER) + getFirmwareServiceName + hardwareVersion));
		AddTextToConsole("-----------------------------", Color.white);
		AddTextToConsole("Downloading lastest Firmware version...", Color.white);
		AddTextToConsole("-----------------------------", Color.white);
	}

	/// <summary>
	/// Handles both stages of a download. Without hasFirmware the body is JSON holding a data URL,
	/// which is fetched again with hasFirmware forced true; with it the body is the image passed to
	/// the DFU manager.
	/// </summary>
	void DownloadFirmwareCallback(WWW www, bool hasFirmware)
	{
		bool cancelDFU = true;
		if(string.IsNullOrEmpty(www.error))
		{
			//if data url is received
			if(!hasFirmware)
            {
				var response = BluetoothDataURLResponse.JsonToResponse(www.text);

				if(!string.IsNullOrEmpty(response.firmwareUrl))
				{
					// The DFU flag stays set while the second fetch runs; that fetch's own
					// callback sets it again from its result.
					cancelDFU = false;
					StartCoroutine(LookupServer(response.firmwareUrl, false, false, true));
				}
				else
				{
					if(errorCallback != null)
					{
						errorCallback(ZenvivelBTData.ErrorType.SERVER_REQUEST_FAIL);
					}
					AddTextToConsole("-----------------------------", Color.red);
					AddTextToConsole("Try to redownload firmware image!", Color.red);
					AddTextToConsole("Firmware image is empty/null!", Color.red);
					AddTextToConsole("-----------------------------", Color.red);
				}
			}
			//else if actual firmware binary is revceived
			else
            {
				if(www.bytes != null && www.bytes.Length > 0)
				{
					// PrepareFirmware returning false is reported as BAD_CRC16; the patcher and
					// the start and error callbacks are passed along for the DFU manager to call
					// later.
					if(!dfuManager.PrepareFirmware(www.bytes, WriteDataOnFirmware, OnDFUStart, OnDFUError))
					{
						if(errorCallback != null)
						{
							errorCallback(ZenvivelBTData.ErrorType.BAD_CRC16);
						}
					}
				}
				else
				{
					if(errorCallback != null)
					{
						errorCallback(ZenvivelBTData.ErrorType.SERVER_REQUEST_FAIL);
					}
					AddTextToConsole("-----------------------------", Color.red);
					AddTextToConsole("Try to redownload firmware image!", Color.red);
					AddTextToConsole("Firmware image is empty/null!", Color.red);
					AddTextToConsole("-----------------------------", Color.red);
				}
			}
		}
		else
		{
			if(errorCallback != null)
			{
				errorCallback(ZenvivelBTData.ErrorType.SERVER_REQUEST_FAIL);
			}
			Debug.LogError(www.error);
			AddTextToConsole("-----------------------------", Color.red);
			AddTextToConsole(www.error, Color.red);
			AddTextToConsole("CANNOT CONNECT TO FIRMWARE SERVER", Color.red);
			AddTextToConsole("-----------------------------", Color.red);
		}
		// A binary download leaves cancelDFU true, so DFU init is cleared here even when
		// PrepareFirmware accepted the image.
		dfuManager.DFUFirmwareInitStarted = !cancelDFU;
		lookingForUpdate = false;
	}


	/// <summary>
	/// Rewrites the settings section of the firmware string so the band keeps its settings after
	/// the update. The image is split at footerStart and the settings string replaces the same
	/// number of characters. When the condition is false the data is returned unchanged.
	/// </summary>
	private string WriteDataOnFirmware(string rawData)
	{
		//if not app version
		if(!IS_TEST_APP || USE_TEST_APP_BACKEND)
        {
			//Convert games and activity dataSets into byte array
            System.Collections.BitArray baGameSettings = new System.Collections.BitArray(32);
            // The unsigned 16-bit cell count fills bits 0 to 15, but bits 4 to 31 are overwritten
            // below, so only its low 4 bits survive.
            System.Collections.BitArray cellUnlockedSettings = new System.Collections.BitArray(System.BitConverter.GetBytes((ushort)blockSettingsB.cellsUnlockedSettings));
            for (int i = 0; i < cellUnlockedSettings.Length; i++)
            {
                baGameSettings[i] = cellUnlockedSettings[i];
            }
            // Bit 4 is mute, bit 5 solo only and bit 6 solo plus multiplayer. With 3 cells, mute
            // on and solo mode, byte 0 becomes 1 + 2 + 16 + 32 + 128 = 179, and bytes 1 to 3 are
            // 255 because bits 7 to 31 are set.
            baGameSettings[4] = blockSettingsB.muteSettingFlag;
            baGameSettings[5] = (blockSettingsB.challengeSetting == ZenvivelBTGameSlot.ChallengeMode.SOLO); //soloOnly
            baGameSettings[6] = (blockSettingsB.challengeSetting == ZenvivelBTGameSlot.ChallengeMode.SOLO_AND_MULTI); //multiPlayerActivated;
			for (int i = 7; i < baGameSettings.Length; i++)
            {
                baGameSettings[i] = true;
            }
            byte[] bGameSettings = new byte[4];
            baGameSettings.CopyTo(bGameSettings, 0);

            // 286720 / 2 gives a character offset of 143360 into rawData.
            int footerStart = 286720 / 2; //based on header file. This is the beginning of the footer
			//Avoids changing game settings
            string gameSettingsData = ConversionUtils.ToByteString(System.BitConverter.ToInt32(bGameSettings, 0)) + rawData.Substring(footerStart + 8, 8) + ConversionUtils.ToByteString(blockSettingsB.masterAccountSettings);
            // The settings string is the packed settings value, then 8 characters kept from
            // rawData at footerStart + 8, then the master account. Firmware is everything before
            // footerStart, and the tail resumes right after the replaced section.
            string firmware = rawData.Substring(0, footerStart);
            string recoveryMode = rawData.Substring(footerStart + gameSettingsData.Length, rawData.Length - (footerStart + gameSettingsData.Length));
            return firmware + gameSettingsData + recoveryMode;
        }
        else
        {
            return rawData;
        }
	}

	/// <summary>
	/// Every DFU failure is reported to the app as ERROR_FROM_BAND.
	/// </summary>
	private void OnDFUError()
	{
		if(errorCallback != null)
        {
            errorCallback(ZenvivelBTData.ErrorType.ERROR_FROM_BAND);
        }
	}

	/// <summary>
	/// Tells a normally connected band to switch into DFU mode; in recovery mode the band is
	/// assumed to be there already, so nothing is sent.
	/// </summary>
	private void OnDFUStart()
    {
		if(!bluetoothManager.RecoverModeEnabled())
		{
			ZenvivelBTWriteMethods.WriteDFUModeRequest(bluetoothManager.ConnectedDeviceName, WriteChunkID);
        }
	}
}
