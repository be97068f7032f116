using UnityEngine;
using System;

public class ZenvivelBTData : MonoBehaviour {

	public static string OLD_UUID = "0000XXXX-0000-1000-8000-00805F9B34FB";
	public static string NEW_UUID = "DAB9XXXX-B5A1-E29C-B041-BCD562613BDD";

	//Bluetooth Services
	public static string kBluetoothServiceUUID { get { return "1434"; } }
	// Read Characteristics
	public static string kBluetoothReadCharacteristicRadioPower { get { return "0755"; } }
	public static string kBluetoothReadCharacteristic { get { return "0756"; } }
	// Write Characteristics
	public static string kBluetoothWriteCharacteristic { get { return "1382"; } }
	


    public enum ErrorType
    {
        DEVICE_WAS_DISCONNECTED,
        MANAGER_STOPPED,
        FAIL_TO_CONNECT,
        ERROR_FROM_BAND,
        BAD_MANAGER_STATE,
        SERVER_REQUEST_FAIL,
        BAD_CRC16,
        VALIDATE_FAIL,
		UNSUPPORTED,
		LOCATION_PERMISSION_DENIED
    };

    public delegate void CheckErrorMethod(ErrorType errorType);

	public static string GetUUID(string baseUUID, bool newUUID)
	{
		if (newUUID)
		{
			return NEW_UUID.Replace("XXXX", baseUUID);
		}
		return OLD_UUID.Replace("XXXX", baseUUID);
	}


	//Packet Identifier
	public static string kPacketIdentifierGameParams { get { return "00"; } }
	public static string kPacketIdentifierGameInfoRequest { get { return "01"; } }
	public static string kPacketIdentifierLogFile { get { return "02"; } }
	public static string kPacketIdentifierAck { get { return "03"; } }
	public static string kPacketIdentifierResend { get { return "04"; } }
	public static string kPacketIdentifierError { get { return "05"; } }
	public static string kPacketIdentifierEraseActivity { get { return "06"; } }
	public static string kPacketIdentifierReadActivity { get { return "07"; } }
	public static string kPacketIdentifierModeError { get { return "09"; } }

	// Command section
	/*-------------------------------------------------------------------------------------------*/
	/* For the following Command bytes, the input packet will always contains the Command bytes, */
	/* a 1 byte Chunk ID, and a 4 bytes payload. The payload content can change according to the */
	/* command.																					 */
	/*-------------------------------------------------------------------------------------------*/

	// Command Byte		|| Chunk ID	|| Payload
	// Secure DFU Mode	|| XX			|| AB 34 16 72
	public static string kPacketIdentifierDFUMode { get { return "E0"; } }

	//Hardware Test		|| XX			|| B7 8C AA 01
	public static string kPacketIdentifierHardwareTest { get { return "E1"; } }

	//Radio Power		|| XX			|| 01/00 (Power on/off)
	public static string kPacketIdentifierRadioPower { get { return "E2"; } }

	//Deep Sleep Mode	|| XX			|| 01/00 (On off)
	public static string kPacketIdentifierDeepSleep { get { return "E3"; } }

	//Mute Sound		|| XX			|| 01/00 (Mute or not)
	public static string kPacketIdentifierMuteSound { get { return "E4"; } }

	//Challenge Mode	|| XX			|| XX
	public static string kPacketIdentifierChallengeMode { get { return "E5"; } }

	// Cells Mode		|| XX 			|| XX XX XX XX - bitmask (8 to 10 Cells enabling instead of 0) 
	public static string kPacketIdentifierCells { get { return "E6"; } }

	// Number of Cells activity || XX	|| XX XX XX XX - 32 bits unsigned
	public static string kPacketIdentifierCellsActivity { get { return "E7"; } }

	// Set which master account on back end || XX || XX XX XX XX
	public static string kPacketIdentifierSetMasterAccount { get { return "E8"; } }

	//PartialLogDrain Settings			|| XX	|| XX XX XX XX
	public static string kPacketIdentifierPartialLogDrain { get { return "E9"; } }

	//Block Settings A					|| XX
	public static string kPacketIdentifierBlockSettingsA { get { return "EA"; } }

	//Block Settings B					|| XX
	public static string kPacketIdentifierBlockSettingsB { get { return "EB"; } }

	//Activity Delay					|| XX	|| XX
	public static string kPacketIdentifierActivityDelay { get { return "EC"; } }

	//Activity Threshold				|| XX	|| XX
	public static string kPacketIdentifierActivityThreshold { get { return "ED"; } }

	//Radio DTM Mode					|| XX	|| CB 23 98 F2
	public static string kPacketIdentifierRadioDTMMode { get { return "EE"; } }
	
	//SyncComplete					|| XX
	public static string kPacketIdenfitierSyncComplete { get { return "EF"; } }


}
