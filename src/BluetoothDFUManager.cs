/*
 * Drives a firmware update over Bluetooth, from checking the image to resetting the device
 * afterwards. PrepareFirmware checks the image against the CRC stored by SetFirmwareVersionAndCRC
 * and splits it into hex packets. Update then runs a state machine each frame: it sends one step's
 * commands and sets dfuWaiting until HandleDFUMessage gets the matching notification and clears
 * it. Data packets go out in batches of nbPacketBeforeAck, and each packet-received notification
 * opens the next batch. Progress, completion, error and console text reach the caller through the
 * registered delegates, and FirmwareUploadCompleted returns each step flag to its start value.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AlleTo.Utils;

[RequireComponent(typeof(BluetoothClientManager))]
public class BluetoothDFUManager : MonoBehaviour {

    private static BluetoothDFUManager instance;
	public static BluetoothDFUManager Instance {
		get {
			// Looks up the scene object on first access and caches it; stays null while none
			// exists, and the lookup is retried on the next access.
			if (instance == null) {
				instance = (BluetoothDFUManager)FindObjectOfType(typeof(BluetoothDFUManager));
			}
			return instance;
		}
	}

	protected BluetoothClientManager bluetoothManager;

	public delegate void AddToConsoleCallback(string pourcent, Color color);
	private AddToConsoleCallback addToConsoleCallback = null;

    public delegate void DFUProgressionUpdateCallback(float pourcent);
    private DFUProgressionUpdateCallback dfuProgressionUpdateCallback = null;
	public delegate void DFUDidCompletedCallback(string newVersion);
	private DFUDidCompletedCallback dfuDidCompletedCallback = null;
    public delegate void ErrorCallback();
    private ErrorCallback errorCallback = null;
	public delegate void OnDFUStartCallback();
	public delegate string WriteDataOnFirmwareCallback(string rawData);

    public string dfuName = "EnerFW";
    /// <summary>
    /// Firmware split into hex strings of bytesPerPacket bytes each, filled by PrepareFirmware and
    /// read by SendData in index order.
    /// </summary>
    private string[] downloadedFirmwareData;
    /// <summary>
    /// Byte count of the image before any writeDataCallback change, sent to the device by
    /// SendStartCommands.
    /// </summary>
    private uint downloadedFirmwareSize = 0;
    /// <summary>
    /// Expected CRC set by SetFirmwareVersionAndCRC and compared in PrepareFirmware, then replaced
    /// by the CRC of the transformed data when writeDataCallback is given; Update sends this value
    /// during initialization.
    /// </summary>
    private string downloadedCRC16;
	private DateTime downloadedFirmwareVersion;

	/// <summary>
	/// Batch number, starting at 1; SendData may send up to currentHexIndex * nbPacketBeforeAck
	/// packets in total before it waits for the next acknowledgement.
	/// </summary>
	private int currentHexIndex = 1;
	protected int maxHexIndex;
	protected int segmentNumber;
	/// <summary>
	/// Packets sent before the device acknowledges; PrepareFirmware replaces zero with the whole
	/// packet count.
	/// </summary>
	public int nbPacketBeforeAck = 100;
	// Packet count used in place of a zero nbPacketBeforeAck setting
	private int autoPacketBeforeAck = 0;
    public int bytesPerPacket = 20;
	/// <summary>
	/// Index of the next packet SendData writes, also used as the numerator of the progress
	/// percentage.
	/// </summary>
	protected int hexIndex = 0;
	protected bool dfuStarted = false;
	protected bool dfuInited = false;
	/// <summary>
	/// While true, Update does nothing; it is set when a step's commands go out and cleared by the
	/// Set... methods or ContinuToSendHex when the device answers.
	/// </summary>
	protected bool dfuWaiting = false;
	protected bool dfuUpdating = false;
    protected bool dfuUploadingDone = false;
	protected bool dfuValidated = false;
	protected bool dfuWaitingForSettings = false;
	/// <summary>
	/// Lets Update proceed while the client manager is in recover mode; PrepareFirmware sets it in
	/// that mode, or a caller can set it through SetReadyToRecover.
	/// </summary>
	protected bool readyToRecover = false;

	private string currentDFUDeviceUUID = string.Empty;
	public string CurrentDFUDeviceUUID {
		get { return currentDFUDeviceUUID; }
		set { currentDFUDeviceUUID = value; }
	}

	public bool DFUFirmwareInitStarted { get; set; }
	/// <summary>
	/// When false, SendData pauses before each packet instead of writing a whole batch in one
	/// frame.
	/// </summary>
	private bool hasWriteFlag = false;

	// Callbacks
	public void SetAddToConsoleCallback(AddToConsoleCallback callback) {
		this.addToConsoleCallback = callback;
	}

	// Callbacks
	public void SetDFUProgressionUpdateCallback(DFUProgressionUpdateCallback callback) {
		this.dfuProgressionUpdateCallback = callback;
    }
   
	// Callbacks
	public void SetDFUDidCompletedCallback(DFUDidCompletedCallback callback) {
		this.dfuDidCompletedCallback = callback;
	}

	//-----------------------------
	//   MAIN BEHAVIORS
	//-----------------------------

	void Awake() {
		// RequireComponent adds this component to the same object, so the lookup has something to
		// find.
		bluetoothManager = GetComponent<BluetoothClientManager>();
	}

    void Update() {
        // Steps run only in DFU mode and, in recover mode, only after readyToRecover is set. Each
        // branch picks the first step not yet finished, so one frame does at most one step.
        if (!dfuWaiting && bluetoothManager.DFUModeEnabled()) {
            if (!bluetoothManager.RecoverModeEnabled() || readyToRecover) {
                if (!dfuStarted) {
                    dfuWaiting = true;
                    // Sends the packet-notification request, the start request and the size; the
                    // START_DFU success notification then sets dfuStarted.
                    StartCoroutine(SendStartCommands());
                }
                else if (!dfuInited) {
                    BluetoothDFUWriteMethods.WriteDFUInitRequest(bluetoothManager.ConnectedDeviceName);

                    // Sends the CRC kept by PrepareFirmware, which is the transformed image's CRC
                    // when writeDataCallback was used.
                    string crcToSend = downloadedCRC16;
                    BluetoothDFUWriteMethods.WriteDFUCRC16(bluetoothManager.ConnectedDeviceName, crcToSend);
                    dfuWaiting = true;
                }
                else if (!dfuUpdating) {
                    // dfuWaiting is not set here, so the next frame goes straight into the data
                    // branch.
                    BluetoothDFUWriteMethods.WriteDFUUploadRequest(bluetoothManager.ConnectedDeviceName);
                    dfuUpdating = true;
                    AddTextToConsole("writing ::: 0.00%", Color.white);
                }
                else if (dfuUpdating && !dfuUploadingDone) {
                    // Each SendData run sends one batch and leaves dfuWaiting set. A PACKET_RCV
                    // message advances currentHexIndex and clears it, which starts the next batch,
                    // while RECEIVE_FIRMWARE_IMAGE success ends the upload.
                    dfuWaiting = true;
                    StartCoroutine(SendData(bluetoothManager.ConnectedDeviceName));
                }
                else if (!dfuValidated) {
                    BluetoothDFUWriteMethods.WriteDFUValidateRequest(bluetoothManager.ConnectedDeviceName);
                    dfuWaiting = true;
                }
                else if (dfuValidated) {
                    // Runs once the validate notification has arrived; the reset clears the flags,
                    // so the state machine stops.
                    ResetDeviceAfterUpdate();
                }

            }
        }
    }

	public void WriteCharacteristic(string characteristicUUID, string serviceUUID, string deviceName, string writeValue) {

		AddTextToConsole("-----------------------------", Color.white);
		// Logs the packet type from the first two characters of writeValue, so writeValue needs at
		// least two characters.
		AddTextToConsole("DFU Packet type: "+BluetoothDFUData.GetDFUCode(writeValue.Substring(0, 2)).ToString() , Color.white);
		AddTextToConsole("WRITING: "+(writeValue) , Color.white);
		AddTextToConsole("-----------------------------", Color.white);

		bluetoothManager.WriteCharacteristic(characteristicUUID, serviceUUID, deviceName, writeValue);
	}

	public void StartDFUScan() {
		AddTextToConsole("Scanning for DFU Device...", Color.green);
		bluetoothManager.StartBluetoothScan(new string[0]);
    }

	public void RegisterCharacteristicNotifications() {
		bluetoothManager.DiscoverCharacteristicDescriptor(BluetoothDFUData.kDFUReadWriteControlPointCharacteristic, BluetoothDFUData.kDFUServiceUUID, bluetoothManager.ConnectedDeviceName);
		bluetoothManager.RegisterCharacteristicNotification(BluetoothDFUData.kDFUReadWriteControlPointCharacteristic, BluetoothDFUData.kDFUServiceUUID, bluetoothManager.ConnectedDeviceName, true);
		// Recorded for SendData, which paces its writes when this characteristic lacks the write
		// flag.
		hasWriteFlag = bluetoothManager.CharacteristicHasWriteFlag(BluetoothDFUData.kDFUWriteFirmwareCharacteristic, BluetoothDFUData.kDFUServiceUUID, bluetoothManager.ConnectedDeviceName);
    }

	private void AddTextToConsole(string text, Color color) {
		if (addToConsoleCallback != null) {
            addToConsoleCallback((text), color);
		}
    }


    public void StopFirmwareUpdate() {
        // Does nothing unless the connected device name begins with dfuName.
        if (bluetoothManager.ConnectedDeviceName.StartsWith(dfuName)) {
            BluetoothDFUWriteMethods.WriteDFUSystemResetRequest(bluetoothManager.ConnectedDeviceName);
            FirmwareUploadCompleted();
        }
    }

    public void FirmwareUploadCompleted() {
        StopCoroutine("SendData");
        // Clearing every step flag makes a later DFU mode start again from the start commands.
        dfuStarted = false;
        dfuInited = false;
        dfuValidated = false;
        dfuUpdating = false;
        dfuUploadingDone = false;
        dfuWaiting = false;
        dfuWaitingForSettings = false;
        DFUFirmwareInitStarted = false;
        readyToRecover = false;
		bluetoothManager.RemoveDFUMode();
    }

    public void ResetDeviceAfterUpdate() {
        BluetoothDFUWriteMethods.WriteDFUResetRequest(bluetoothManager.ConnectedDeviceName);
        FirmwareUploadCompleted();
		// Clears the stored device name after the reset request is written and the flags are
		// reset.
		bluetoothManager.ConnectedDeviceName = string.Empty;
    }

    public void SetReadyToRecover(bool state) {
        this.readyToRecover = state;
    }

    public void ContinuToSendHex() {
        // Moves the batch limit on by nbPacketBeforeAck and lets Update start the next SendData
        // run. Example: with 100 per acknowledgement, going from 1 to 2 allows packets up to index
        // 199.
        currentHexIndex++;
        dfuWaiting = false;
    }

    public void SetDFUStarted() {
        dfuStarted = true;
        dfuWaiting = false;
    }
    public void SetDFUInitialized() {
        dfuInited = true;
        dfuWaiting = false;
    }
    public void SetDFUValidated() {
        dfuValidated = true;
        dfuWaiting = false;
    }
    public void SetDFUUploadingDone() {
        dfuUploadingDone = true;
        dfuWaiting = false;
    }

	public string GetDownloadedFirmwareVersion() {
		return downloadedFirmwareVersion.ToString();
	}

    public void HandleDFUMessage(string mes) {

        // The message is parsed into an op, a command code and a status; NOTIF answers a command,
        // and PACKET_RCV acknowledges a batch of data packets.
        BluetoothDFUOpCode opCode = new BluetoothDFUOpCode(mes);
        string text = string.Empty;
        Color color = Color.white;
        if (opCode.packet.op != BluetoothDFUData.DFU_OP.PACKET_RCV) {
            text = "-----------------------------\n";
        }

        if (opCode.packet.op == BluetoothDFUData.DFU_OP.NOTIF) {
            if (opCode.packet.status != BluetoothDFUData.DFU_STATUS.SUCCESS) {
                text += ("DFU ERROR from OP: " + opCode.packet.op.ToString() + " --- CODE: " + opCode.packet.code.ToString() + " --- with STATUS: " + opCode.packet.status.ToString());
                // Any status other than success sends a reset, clears all step flags and the
                // device name, then calls the error callback registered in PrepareFirmware.
                ResetDeviceAfterUpdate();
                color = Color.red;
                if (errorCallback != null) {
                    errorCallback();
                }
            }
            else {
                text += "DFU: " + opCode.packet.code.ToString() + " --- with STATUS: "+opCode.packet.status.ToString() + "";
                if (opCode.packet.code == BluetoothDFUData.DFU_OP_CODE.START_DFU) {
                    SetDFUStarted();
                }
                else if (opCode.packet.code == BluetoothDFUData.DFU_OP_CODE.INITIALIZE_DFU) {
                    SetDFUInitialized();
                }
                else if (opCode.packet.code == BluetoothDFUData.DFU_OP_CODE.VALIDATE_FIRMWARE_IMAGE) {
                    SetDFUValidated();
					text += "\nFIRMWARE WAS SUCCESSFULLY INSTALLED!";
					text += "\nVersion: " + downloadedFirmwareVersion;
                    text += "\nCRC16: " + downloadedCRC16;
                    color = Color.green;
					if (dfuDidCompletedCallback != null) {
						dfuDidCompletedCallback(downloadedFirmwareVersion.ToString());
					}
                }
                else if (opCode.packet.code == BluetoothDFUData.DFU_OP_CODE.RECEIVE_FIRMWARE_IMAGE) {
                    SetDFUUploadingDone();
                }
                else {
                    color = Color.yellow;
                    text += "\nNot Handling this case yet!";
                }
            }

        }
        else if (opCode.packet.op == BluetoothDFUData.DFU_OP.PACKET_RCV) {
			if (dfuProgressionUpdateCallback != null) {
				// Progress is packets sent over total packets; 100 of 400 gives 25.00 percent.
				dfuProgressionUpdateCallback((float)hexIndex / (float)maxHexIndex * 100f);
			}
			AddTextToConsole("writing ::: " + ((float)hexIndex / (float)maxHexIndex * 100f).ToString("0.00") + "%", Color.white);
            // PACKET_RCV gets no console separator and only advances to the next batch.
            ContinuToSendHex();
        }
        else {
			text += "OP: " + (int)opCode.packet.op + " :Not Handling this case!";
            color = Color.yellow;
            DFUFirmwareInitStarted = false;
        }
        
        if (opCode.packet.op != BluetoothDFUData.DFU_OP.PACKET_RCV) {
            text += "\n-----------------------------\n";
			AddTextToConsole(text, color);
        }
    }
    /// <summary>
    /// Must be called before PrepareFirmware, whose CRC check compares against the crc given here.
    /// </summary>
    public void SetFirmwareVersionAndCRC(DateTime version, string crc) {
        this.downloadedFirmwareVersion = version;
        this.downloadedCRC16 = crc;
    }

	public bool PrepareFirmware(
		byte[] bytes,
		WriteDataOnFirmwareCallback writeDataCallback = null,
		OnDFUStartCallback startCallback = null,
		ErrorCallback onErrorCallback = null
	) {
		// The image becomes a hex string of two characters per byte, so halving its length gives
		// the byte count.
		string downloadedText = bytes.ToByteString();
		this.downloadedFirmwareSize = (uint)downloadedText.Length / 2;
		// The packet count comes from the text before writeDataCallback runs and is reused to cut
		// the transformed text.
		maxHexIndex = GetMaxPartOfNBytes(downloadedText, bytesPerPacket);

		string downloadedCRC = GetCRC16(bytes).ToByteString();

        // Checking if CRC16 match !
        if (downloadedCRC != downloadedCRC16) {
            AddTextToConsole("-----------------------------", Color.red);
            AddTextToConsole("Try to redownload firmware image!", Color.red);
            AddTextToConsole("Current CRC16 = " + downloadedCRC, Color.red);
            AddTextToConsole("Expected CRC16 = " + downloadedCRC16, Color.red);
            AddTextToConsole("Firmware CRC16 does not match!!!", Color.red);
            AddTextToConsole("-----------------------------", Color.red);
            return false;
        }
        else {

            // if nbPacketBeforeAck is set to zero it means that we need to have all the packet to send at a time
			// Which means nbPacketBeforeAck must be equal to maxHexIndex ! (Max part of N bytes == Max Index)
			this.errorCallback = onErrorCallback;
            // autoPacketBeforeAck remembers a value chosen here, so it is recomputed for each new
            // image as long as nbPacketBeforeAck has not been changed. Example: a first image of
            // 300 packets sets both to 300; a later 250-packet image still matches 300, so both
            // become 250, while a manual value of 50 would be kept.
            if (nbPacketBeforeAck == 0 || (autoPacketBeforeAck > 0 && nbPacketBeforeAck == autoPacketBeforeAck)) {
                nbPacketBeforeAck = maxHexIndex;
                autoPacketBeforeAck = maxHexIndex;
            }

            // Restarts packet counting for the new image.
            this.hexIndex = 0;
            currentHexIndex = 1;           
			if (writeDataCallback != null) {
				// New downloadedText
				downloadedText = writeDataCallback(downloadedText);
				// The callback's text is converted back to bytes so that the CRC sent at
				// initialization covers the data actually written.
				this.downloadedCRC16 = GetCRC16((byte[])ConversionUtils.FromByteString(downloadedText, ConversionUtils.ConversionType.BYTES)).ToByteString();
			}

            this.downloadedFirmwareData = new string[maxHexIndex];

            for (int i = 0; i < maxHexIndex; i++) {
                this.downloadedFirmwareData[i] = GetNthDataPartsForByteLength(downloadedText, i, bytesPerPacket);
            }

			bluetoothManager.CanDoDFU = true;

            // In recover mode Update is released straight away; otherwise the device UUID is
            // recorded and the start callback runs.
            if (bluetoothManager.RecoverModeEnabled()) {
                readyToRecover = true;
            }
            else {
                this.currentDFUDeviceUUID = bluetoothManager.ConnectedDeviceNameUUID;
				if (startCallback != null) {
					startCallback();
				}
            }

            AddTextToConsole("-----------------------------", Color.green);
            AddTextToConsole("CRC16 = " + downloadedCRC16, Color.green);
            AddTextToConsole("Length = " + downloadedFirmwareSize + " bytes", Color.green);
            AddTextToConsole("Version = " + downloadedFirmwareVersion, Color.green);
            AddTextToConsole("Firmware Ready to install", Color.green);
            AddTextToConsole("-----------------------------", Color.green);

            return true;
		}
	}

    /// <summary>
    /// With batching on, asks for packet-received notifications every nbPacketBeforeAck packets and
    /// waits half a second before sending the start and size requests.
    /// </summary>
    IEnumerator SendStartCommands() {


        if (nbPacketBeforeAck > 0) {
            BluetoothDFUWriteMethods.WriteDFUSubscribePaquetNotifRequest(bluetoothManager.ConnectedDeviceName, (ushort)nbPacketBeforeAck);
            yield return new WaitForSeconds(0.5f);
        }

        BluetoothDFUWriteMethods.WriteDFUStartRequest(bluetoothManager.ConnectedDeviceName);
        BluetoothDFUWriteMethods.WriteDFUSize(bluetoothManager.ConnectedDeviceName, this.downloadedFirmwareSize);
    }

    protected IEnumerator SendData(string deviceName) {
        // Stops at the end of the current batch or of the image, whichever comes first. Example:
        // with 100 per batch and 250 packets, successive runs send 0–99, 100–199 and then 200–249.
        while (hexIndex < currentHexIndex* nbPacketBeforeAck && hexIndex < maxHexIndex) {
            // Leaving DFU mode ends the loop mid-batch, and hexIndex keeps its position.
            if (!bluetoothManager.DFUModeEnabled()) {
                break;
            }
            if (!hasWriteFlag) {
                // WaitForSeconds resumes no earlier than the next frame, so without the write flag
                // packets go out about one per frame.
                yield return new WaitForSeconds(0.0001f);
            }
            BluetoothDFUWriteMethods.WriteDFUFirmwareData(deviceName, downloadedFirmwareData[hexIndex]);
            hexIndex++;
        }
        yield return null;
    }

    /// <summary>
    /// Starts from 0xFFFF and folds in each byte with byte swaps, shifts and XORs; empty input
    /// returns 0xFFFF. Callers compare the result as the string that ToByteString produces.
    /// </summary>
    public ushort GetCRC16(byte[] data) {
        ushort crc = 0xFFFF;

        for (int i = 0; i < data.Length; i++) {
            crc = (ushort)(((byte)(crc >> 8)) | (crc << 8));
            crc ^= (ushort)(data[i]);
            crc ^= (ushort)(((byte)(crc & 0xff)) >> 4);
            crc ^= (ushort)((crc << 8) << 4);
            crc ^= (ushort)(((crc & 0xff) << 4) << 1);
        }
        return crc;
    }

    public static int GetMaxPartOfNBytes(string data, int partLength) {
        // Counts packets of partLength bytes in a hex string, rounding up. Example: 100 characters
        // (50 bytes) with 20-byte packets gives 2.5, so 3.
        return Mathf.CeilToInt(data.Length / ((float)partLength * 2f));
    }

    public static string GetNthDataPartsForByteLength(string data, int partIndex, int partLength) {
        // Returns empty when the start lies beyond the text, and the last part may be shorter.
        // Example: with 100 characters, index 2 and length 20, the part starts at 80; since 120
        // exceeds 100, it returns the last 20 characters.
        if (data.Length < partIndex * partLength * 2) {
            return string.Empty;
        }
        if (data.Length < (partIndex * partLength + partLength) * 2) {
            return data.Substring(partIndex * partLength * 2, data.Length - partIndex * partLength * 2);
        }
        return data.Substring(partIndex * partLength * 2, partLength * 2);
    }
}
