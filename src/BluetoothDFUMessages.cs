/*
 * Turns the firmware server's JSON replies and the band's DFU characteristic reports into objects,
 * and builds and sends the DFU packets. Each JsonToResponse maps the JSON with LitJson. Instead of
 * throwing, it returns a default object when errorCode is non-zero or parsing fails.
 * BluetoothDFUOpCode splits a slash-separated report into device, service, characteristic and
 * packet, and hands the packet to BluetoothDFUOpCodePacket, which reads op, code and status
 * through BluetoothDFUData. BluetoothDFUWriteMethods pairs each request builder, which gives a
 * BluetoothDFUData identifier or a formatted number, with a Write method that sends it on the DFU
 * service.
 */
using UnityEngine;
using System;
using AlleTo.Utils;
using LitJson;
public class BluetoothCRCResponse {

	public string crc { get; set; }

	/// <summary>
	/// A parse failure does not throw. The returned object carries the error text and the raw JSON
	/// in crc, so crc is not always a checksum.
	/// </summary>
	public static BluetoothCRCResponse JsonToResponse(string json) {
		try {
			return JsonMapper.ToObject<BluetoothCRCResponse>(json);
		}
		catch (Exception e) {
			return new BluetoothCRCResponse() {
				crc = "Error occur while parsing: " + json + " --- " + e.Message
			};
		}
	}
}

public class BluetoothDataURLResponse {

	public int errorCode { get; set; }
	public string firmwareUrl { get; set; }

	public static BluetoothDataURLResponse JsonToResponse(string json) {
		try {
			BluetoothDataURLResponse firmwareResponse = JsonMapper.ToObject<BluetoothDataURLResponse>(json);
			// A non-zero errorCode gives an empty response whose firmwareUrl is null, while a
			// parse failure below gives an empty string, so both mean no URL.
			if (firmwareResponse.errorCode == 0) {
				return firmwareResponse;
			}
			else {
				return new BluetoothDataURLResponse();
			}
		}
		catch (Exception e) {
			Debug.LogError("Error occur while parsing: " + json + " --- " + e.Message);
			return new BluetoothDataURLResponse() {
				firmwareUrl = string.Empty
			};
		}
	}
}

public class BluetoothFirmwareResponse {

	public int errorCode { get; set; }
	public long yourVersion { get; set; }
	public long currentVersion { get; set; }
	public string crc16 { get; set; }
	public bool needUpdate { get; set; }

	public static BluetoothFirmwareResponse JsonToResponse(string json) {
		try {
			// The literal text "yourVersion":0 is replaced with 1000000000000 before mapping, so a
			// reported version of 0 maps to that number.
			if (json.Contains("\"yourVersion\":0")) {
				json = json.Replace("\"yourVersion\":0", "\"yourVersion\":1000000000000");
			}
			BluetoothFirmwareResponse firmwareResponse = JsonMapper.ToObject<BluetoothFirmwareResponse>(json);
			if (firmwareResponse.errorCode == 0) {
				return firmwareResponse;
			}
			else {
				return new BluetoothFirmwareResponse();
			}
		}
		catch (Exception e) {
			Debug.LogError("Error occur while parsing: " + json + " --- " + e.Message);
			// On a parse failure both versions are 0. needUpdate is recovered from the raw text
			// and is true only if that text holds "needUpdate":true exactly, with no spaces.
			return new BluetoothFirmwareResponse() {
				currentVersion = 0,
				yourVersion = 0,
				needUpdate = json.Contains("\"needUpdate\":true")
			};
		}
	}
}

public class BluetoothDFUOpCode {

	/// <summary>
	/// Each part is split from the same report on its own. A report with fewer than five fields
	/// leaves the missing parts empty, and the packet parser then gets an empty string.
	/// </summary>
	public BluetoothDFUOpCode(string response) {
		fullDeviceName = DeviceFullNameFromResponse(response);
		serviceUUID = ServiceUUIDFromResponse(response);
		characteristicUUID = CharacteristicUUIDFromResponse(response);
		packet = new BluetoothDFUOpCodePacket(PacketFromResponse(response));
	}

	public string fullDeviceName { get; set; }
	public string serviceUUID { get; set; }
	public string characteristicUUID { get; set; }
	public BluetoothDFUOpCodePacket packet { get; set; }

	public string characteristicDescription() {
		// Takes characters 4 to 7 of the UUID, e.g. "00001531" gives "1531". A UUID shorter than
		// eight characters throws ArgumentOutOfRangeException.
		string final = characteristicUUID.Substring(4, 4);
		if (characteristicUUID.Equals(BluetoothDFUData.kDFUWriteFirmwareCharacteristic)) {
			final += " (Write Firmware DFU))";
		}
		else if (characteristicUUID.Equals(BluetoothDFUData.kDFUReadWriteControlPointCharacteristic)) {
			final += " (Write Control DFU))";
		}
		else {
			final += " (Unknown)";
		}
		return final;
	}

//"fullDeviceName/01:23:45:67:89:AB/00001530/00001531/000DC0DE"
	public static string DeviceFullNameFromResponse(string characteristicResponse) {		
		string[] subUUIDs = characteristicResponse.Split('/');
		
		// The device name keeps fields 0 and 1 joined by their slash; with fewer than two fields
		// it is an empty string.
		if (subUUIDs.Length >= 2) {
			return subUUIDs[0] + "/" + subUUIDs[1];
		}
		return string.Empty;
	}
	public static string ServiceUUIDFromResponse(string characteristicResponse) {		
		string[] subUUIDs = characteristicResponse.Split('/');
		
		if (subUUIDs.Length >= 3) {
			return subUUIDs[2];
		}
		return string.Empty;
	}

	public static string CharacteristicUUIDFromResponse(string characteristicResponse) {				
		string[] subUUIDs = characteristicResponse.Split('/');
		
		if (subUUIDs.Length >= 4) {
			return subUUIDs[3];
		}
		return string.Empty;
	}

	public static string PacketFromResponse(string characteristicResponse) {				
		string[] subUUIDs = characteristicResponse.Split('/');
		
		string packet = string.Empty;
		if (subUUIDs.Length >= 5) {
			packet = subUUIDs[4];
		}
		return packet;
	}
}

public class BluetoothDFUOpCodePacket {

	public BluetoothDFUOpCodePacket(string packet) {
		op = BluetoothDFUData.DFUOpCodeFromPacket(packet);
		code = BluetoothDFUData.DFUCodeFromPacket(packet);
		status = BluetoothDFUData.DFUStatusFromPacket(packet);
	}

	public BluetoothDFUData.DFU_OP op { get; set; }
	public BluetoothDFUData.DFU_OP_CODE code { get; set; }
	public BluetoothDFUData.DFU_STATUS status { get; set; }

}


public class BluetoothDFUWriteMethods {

	//-----------------------------
	// DFU METHODS
	//-----------------------------
	public static void WriteDFUStartRequest(string deviceName) {
		// Control requests go to the read-write control point characteristic. Size, CRC and
		// firmware data further down go to the write-firmware characteristic, all on the DFU
		// service.
		BluetoothDFUManager.Instance.WriteCharacteristic(BluetoothDFUData.kDFUReadWriteControlPointCharacteristic, BluetoothDFUData.kDFUServiceUUID, deviceName, DFUStartRequest());
	}
	public static void WriteDFUInitRequest(string deviceName) {
		BluetoothDFUManager.Instance.WriteCharacteristic(BluetoothDFUData.kDFUReadWriteControlPointCharacteristic, BluetoothDFUData.kDFUServiceUUID, deviceName, DFUInitRequest());
	}
	public static void WriteDFUUploadRequest(string deviceName) {
		BluetoothDFUManager.Instance.WriteCharacteristic(BluetoothDFUData.kDFUReadWriteControlPointCharacteristic, BluetoothDFUData.kDFUServiceUUID, deviceName, DFUUploadRequest());
	}
	public static void WriteDFUValidateRequest(string deviceName) {
		BluetoothDFUManager.Instance.WriteCharacteristic(BluetoothDFUData.kDFUReadWriteControlPointCharacteristic, BluetoothDFUData.kDFUServiceUUID, deviceName, DFUValidateRequest());
	}
	public static void WriteDFUResetRequest(string deviceName) {
		BluetoothDFUManager.Instance.WriteCharacteristic(BluetoothDFUData.kDFUReadWriteControlPointCharacteristic, BluetoothDFUData.kDFUServiceUUID, deviceName, DFUResetRequest());
	}
	public static void WriteDFUSystemResetRequest(string deviceName) {
		BluetoothDFUManager.Instance.WriteCharacteristic(BluetoothDFUData.kDFUReadWriteControlPointCharacteristic, BluetoothDFUData.kDFUServiceUUID, deviceName, DFUSystemResetRequest());
	}
	public static void WriteDFUSubscribePaquetNotifRequest(string deviceName, ushort nbPackets) {
		BluetoothDFUManager.Instance.WriteCharacteristic(BluetoothDFUData.kDFUReadWriteControlPointCharacteristic, BluetoothDFUData.kDFUServiceUUID, deviceName, DFUSubscribePaquetNotifRequest(nbPackets));
	}
	public static void WriteDFUResponseRequest(string deviceName) {
		BluetoothDFUManager.Instance.WriteCharacteristic(BluetoothDFUData.kDFUReadWriteControlPointCharacteristic, BluetoothDFUData.kDFUServiceUUID, deviceName, DFUResponseRequest());
	}
	public static void WriteDFURcvNotifRequest(string deviceName) {
		BluetoothDFUManager.Instance.WriteCharacteristic(BluetoothDFUData.kDFUReadWriteControlPointCharacteristic, BluetoothDFUData.kDFUServiceUUID, deviceName, DFURcvNotifRequest());
	}
	public static void WriteDFUSize(string deviceName, uint size) {
		BluetoothDFUManager.Instance.WriteCharacteristic(BluetoothDFUData.kDFUWriteFirmwareCharacteristic, BluetoothDFUData.kDFUServiceUUID, deviceName, DFUSizeRequest(size));
	}
	public static void writeDFUCRC16(string deviceName, ushort crc) {
		BluetoothDFUManager.Instance.WriteCharacteristic(BluetoothDFUData.kDFUWriteFirmwareCharacteristic, BluetoothDFUData.kDFUServiceUUID, deviceName, DFUCRC16Request(crc));
	}
	/// <summary>
	/// Sends crc as given, unlike writeDFUCRC16, which formats a number through DFUCRC16Request.
	/// </summary>
	public static void WriteDFUCRC16(string deviceName, string crc) {
		BluetoothDFUManager.Instance.WriteCharacteristic(BluetoothDFUData.kDFUWriteFirmwareCharacteristic, BluetoothDFUData.kDFUServiceUUID, deviceName, crc);
	}
	public static void WriteDFUFirmwareData(string deviceName, string data) {
		// Firmware data goes through BluetoothClientManager rather than BluetoothDFUManager like
		// the other writes, and is sent as given.
		BluetoothClientManager.Instance.WriteCharacteristic(BluetoothDFUData.kDFUWriteFirmwareCharacteristic, BluetoothDFUData.kDFUServiceUUID, deviceName, data);
	}


	public static string DFUStartRequest() {
		return BluetoothDFUData.kPacketIdentifierDFUStart;
	}
	public static string DFUInitRequest() {
		return BluetoothDFUData.kPacketIdentifierDFUInit;
	}
	public static string DFUSizeRequest(uint size) {
		// The four bytes as hex in BitConverter order, low byte first on little-endian platforms:
		// a size of 74565 (0x12345) gives "45230100".
		return size.ToByteString();
	}
	public static string DFUCRC16Request(ushort crc) {
		// Lower-case hex with no padding or byte swap: 0x0A0B gives "a0b", unlike the upper-case,
		// byte-ordered ToByteString forms.
		return Convert.ToString(crc, 16);
	}
	public static string DFUUploadRequest() {
		return BluetoothDFUData.kPacketIdentifierDFUUpload;
	}
	public static string DFUValidateRequest() {
		return BluetoothDFUData.kPacketIdentifierDFUValidate;
	}
	public static string DFUResetRequest() {
		return BluetoothDFUData.kPacketIdentifierDFUReset;
	}
	public static string DFUSystemResetRequest() {
		return BluetoothDFUData.kPacketIdentifierDFUSystemReset;
	}
	public static string DFUSubscribePaquetNotifRequest(ushort nbPackets) {
		// The count follows the identifier as two bytes, low byte first: 10 packets give the
		// identifier plus "0A00".
		return BluetoothDFUData.kPacketIdentifierDFUSubscribe + nbPackets.ToByteString();
	}
	public static string DFUResponseRequest() {
		return BluetoothDFUData.kPacketIdentifierDFUResponse;
	}
	public static string DFURcvNotifRequest() {
		return BluetoothDFUData.kPacketIdentifierDFURcvNotif;
	}
}
