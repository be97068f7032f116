/*
 * Builds command packets as hex strings and sends them to the device through
 * ZenvivelBTClientManager.WriteCharacteristic, on the write characteristic of the main service.
 * Each Write method resolves both UUIDs through the manager's GetUUID and passes the string built
 * by its matching builder. Every builder starts with a two-character identifier from
 * ZenvivelBTData, followed by the chunk ID. The caller supplies the chunk ID for each write, so
 * sequencing stays with the caller. The builders are public and static, so packets can be formed
 * or inspected without being sent.
 */
using UnityEngine;
using System;
using AlleTo.Utils;

public class ZenvivelBTWriteMethods  : MonoBehaviour {

	/// <summary>
	/// Forwards to the manager, so the UUID form chosen there applies to every write in this class.
	/// </summary>
	private static string GetUUID(string baseUUID)
	{
		return ZenvivelBTClientManager.Instance.GetUUID(baseUUID);
	}
	
	/// <summary>
	/// Takes the chunk ID as text rather than as a byte, so it is echoed exactly as given, for
	/// example the chunkID string of a received ZenvivelBTPacketHeader.
	/// </summary>
	public static void WriteAckRequest(string deviceName, string chunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName, ackResponse(chunkID));
	}
	
	/// <summary>
	/// Works like the ACK write but uses the resend identifier, asking the device to send the given
	/// chunk again.
	/// </summary>
	public static void WriteResendRequest(string deviceName, string mResendChunkId)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName, resendDataRequest(mResendChunkId));
	}
	
	/// <summary>
	/// Requests the log file. HandleLogFromMessage then checks the replies chunk by chunk until
	/// NbExpectedLogFile chunks are stored.
	/// </summary>
	public static void WriteLogRequest(string deviceName, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName, logRequest(mWriteDataChunkID));
	}
	
	/// <summary>
	/// The argument order here matches the field order in the packet: chunk ID, slot, game type,
	/// length, then LED sequence.
	/// </summary>
	public static void WriteGameInfo(string deviceName, ZenvivelBTGameSlot.GameSlotLED slot, ZenvivelBTGameSlot.GameType gameType, ushort length, ushort ledSequence, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName, gameParamRequest(slot, gameType, length, ledSequence, mWriteDataChunkID));
	}
	
	
	public static void WriteGameRequest(string deviceName, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName, gameInfoRequest(mWriteDataChunkID));
	}
	
	public static void WriteEraseActivityRequest(string deviceName, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName, eraseActivityRequest(mWriteDataChunkID));
	}
	
	public static void WriteReadActivityRequest(string deviceName, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName, readActivityRequest(mWriteDataChunkID));
	}
	
	public static void WriteRadioPowerRequest(string deviceName, bool beginTransmission, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName,  radioPowerRequest(beginTransmission, mWriteDataChunkID));
	}

	/// <summary>
	/// Calls the manager's GetUUID directly, which gives the same UUIDs as the private helper.
	/// </summary>
	public static void WriteDFUModeRequest(string deviceName, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(ZenvivelBTClientManager.Instance.GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), ZenvivelBTClientManager.Instance.GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName, DFUModeRequest(mWriteDataChunkID));
	}
	
	public static void WriteHardwareTestRequest(string deviceName, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName,  hardwareTestRequest(mWriteDataChunkID));
	}
	
	public static void WriteRadioDTMModeRequest(string deviceName, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName,  RadioDTMModeRequest(mWriteDataChunkID));
	}
	
	public static void WriteDeepSleepRequest(string deviceName, bool value, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName,  deepSleepRequest(value, mWriteDataChunkID));
	}
	
	public static void WriteMuteSoundRequest(string deviceName, bool value, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName,  muteSoundRequest(value, mWriteDataChunkID));
	}
	
	public static void WriteChallengeModeRequest(string deviceName, byte challengeMode, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName,  challengeTypeRequest(challengeMode, mWriteDataChunkID));
	}
	
	public static void WriteCellsSettingsRequest(string deviceName, byte value, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName,  cellsSettingsRequest(value, mWriteDataChunkID));
	}
	
	public static void WriteCellsActivityRequest(string deviceName, uint value, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName,  cellsActivityRequest(value, mWriteDataChunkID));
	}
	
	public static void WriteSetMasterAccountRequest(string deviceName, uint profilValue, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName,  setMasterAccountRequest(profilValue, mWriteDataChunkID));
	}
	
	public static void WritePartialLogDrainRequest(string deviceName, uint value, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName,  partialLogDrainRequest(value, mWriteDataChunkID));
	}
	
	public static void WriteBlockARequest(string deviceName, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName,  blockARequest(mWriteDataChunkID));
	}
	
	public static void WriteBlockBRequest(string deviceName, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName,  blockBRequest(mWriteDataChunkID));
	}
	
	/// <summary>
	/// The builder takes the chunk ID first and the value second, the reverse of this method's
	/// parameter order, so swapped arguments would send the wrong bytes without any error.
	/// </summary>
	public static void WriteActivityDelayRequest(string deviceName, byte seconds, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName,  activityDelayRequest(mWriteDataChunkID,seconds));
	}
	
	/// <summary>
	/// Uses the same reversed argument order as the activity delay write.
	/// </summary>
	public static void WriteActivityThresholdRequest(string deviceName, byte threshold, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName,  activityThresholdRequest(mWriteDataChunkID,threshold));
	}
	
	public static void WriteSyncCompleteRequest(string deviceName, byte mWriteDataChunkID)
	{
		ZenvivelBTClientManager.Instance.WriteCharacteristic(GetUUID(ZenvivelBTData.kBluetoothWriteCharacteristic), GetUUID(ZenvivelBTData.kBluetoothServiceUUID), deviceName,  syncCompleteRequest(mWriteDataChunkID));
	}
	

	
	
	/// <summary>
	/// For example, ackResponse("07") gives "0307": the ACK identifier followed by the echoed chunk
	/// ID.
	/// </summary>
	public static string ackResponse(string chunkID)
	{
		return ZenvivelBTData.kPacketIdentifierAck + chunkID;
	}
	
	/// <summary>
	/// Resend uses identifier "04" plus the chunk ID text, so resendDataRequest("0A") gives "040A".
	/// </summary>
	public static string resendDataRequest(string readChunkID)
	{
		return ZenvivelBTData.kPacketIdentifierResend + readChunkID;
	}
	
	public static string gameParamRequest(ZenvivelBTGameSlot.GameSlotLED slot, ZenvivelBTGameSlot.GameType gameType, ushort length, ushort ledSequence, byte mWriteDataChunkID)
	{
		// After the chunk ID come the slot and the game type as single bytes, then the length and
		// the LED sequence as 16-bit values, each formatted by ConversionUtils.ToByteString.
		return ZenvivelBTData.kPacketIdentifierGameParams + ConversionUtils.ToByteString(mWriteDataChunkID) + ConversionUtils.ToByteString((byte)slot) + ConversionUtils.ToByteString((byte)gameType) + ConversionUtils.ToByteString(length) + ConversionUtils.ToByteString(ledSequence);
	}
	
	public static string gameInfoRequest(byte mWriteDataChunkID)
	{
		// Asks the device for its game slots, and HandleGameRequestFromMessage collects the
		// replies until five have arrived.
		return ZenvivelBTData.kPacketIdentifierGameInfoRequest + ConversionUtils.ToByteString(mWriteDataChunkID);
	}
	
	public static string logRequest(byte mWriteDataChunkID)
	{
		// Appends the current local time, computed by ConversionUtils.TimeStampFromDateTime
		// relative to the fixed base date in this line and cast to uint. The base date is treated
		// as UTC and converted to local time before the difference is taken.
		return ZenvivelBTData.kPacketIdentifierLogFile + ConversionUtils.ToByteString(mWriteDataChunkID) + ConversionUtils.ToByteString((uint)ConversionUtils.TimeStampFromDateTime(DateTime.Now, new DateTime(2000,1,1,0,0,0,0).ToLocalTime()));
	}
	
	public static string eraseActivityRequest(byte mWriteDataChunkID)
	{
		return  ZenvivelBTData.kPacketIdentifierEraseActivity + ConversionUtils.ToByteString(mWriteDataChunkID);
	}
	public static string readActivityRequest(byte mWriteDataChunkID)
	{
		// HandleActivityFromMessage matches the read activity replies and clears ExpectActivity
		// when one arrives.
		return ZenvivelBTData.kPacketIdentifierReadActivity + ConversionUtils.ToByteString(mWriteDataChunkID);
	}
	
	public static string radioPowerRequest(bool beginTransmission, byte mWriteDataChunkID)
	{
		// ConversionUtils.ToByteString formats the bool, giving the on/off payload.
		return ZenvivelBTData.kPacketIdentifierRadioPower + ConversionUtils.ToByteString(mWriteDataChunkID) + ConversionUtils.ToByteString(beginTransmission);
	}
	
	public static string DFUModeRequest(byte mWriteDataChunkID)
	{
		// The fixed payload text passes through the string overload of
		// ConversionUtils.ToByteString, and a literal "00" is appended. DFU, hardware test and
		// radio DTM are the only builders that append this trailing byte.
		return ZenvivelBTData.kPacketIdentifierDFUMode + ConversionUtils.ToByteString(mWriteDataChunkID) + ConversionUtils.ToByteString("AB341672") + "00";
	}

	public static string hardwareTestRequest(byte mWriteDataChunkID)
	{
		// Same layout as the DFU request, with its own fixed payload.
		return ZenvivelBTData.kPacketIdentifierHardwareTest + ConversionUtils.ToByteString(mWriteDataChunkID) + ConversionUtils.ToByteString("B78CAA01") + "00";
	}

	public static string RadioDTMModeRequest(byte mWriteDataChunkID)
	{
		// Same layout again, with the radio DTM payload.
		return ZenvivelBTData.kPacketIdentifierRadioDTMMode + ConversionUtils.ToByteString(mWriteDataChunkID) + ConversionUtils.ToByteString("CB2398F2") + "00";
	}
	public static string deepSleepRequest(bool value, byte mWriteDataChunkID)
	{
		// Deep sleep and mute sound share the radio power layout: identifier, chunk ID, then the
		// formatted bool.
		return ZenvivelBTData.kPacketIdentifierDeepSleep + ConversionUtils.ToByteString(mWriteDataChunkID) + ConversionUtils.ToByteString(value);
	}

	public static string muteSoundRequest(bool value, byte mWriteDataChunkID)
	{
		return ZenvivelBTData.kPacketIdentifierMuteSound + ConversionUtils.ToByteString(mWriteDataChunkID) + ConversionUtils.ToByteString(value);
	}

	public static string challengeTypeRequest(byte challengeModeToEnable, byte mWriteDataChunkID)
	{
		// The challenge mode goes after the chunk ID as a single byte.
		return ZenvivelBTData.kPacketIdentifierChallengeMode + ConversionUtils.ToByteString(mWriteDataChunkID) + ConversionUtils.ToByteString(challengeModeToEnable);
	}

	public static string cellsSettingsRequest(byte value, byte mWriteDataChunkID)
	{
		// The cells setting is formatted from a byte, unlike the cells activity value, which is a
		// uint.
		return ZenvivelBTData.kPacketIdentifierCells + ConversionUtils.ToByteString(mWriteDataChunkID) + ConversionUtils.ToByteString(value);
	}

	public static string cellsActivityRequest(uint value, byte mWriteDataChunkID)
	{
		// The uint overload of ConversionUtils.ToByteString formats the value, the same overload
		// logRequest uses for its timestamp.
		return ZenvivelBTData.kPacketIdentifierCellsActivity + ConversionUtils.ToByteString(mWriteDataChunkID) + ConversionUtils.ToByteString(value);
	}

	public static string setMasterAccountRequest(uint profilValue, byte mWriteDataChunkID)
	{
		// The account value is sent as a uint after the chunk ID.
		return ZenvivelBTData.kPacketIdentifierSetMasterAccount + ConversionUtils.ToByteString(mWriteDataChunkID) + ConversionUtils.ToByteString(profilValue);
	}

	public static string partialLogDrainRequest(uint value, byte mWriteDataChunkID)
	{
		// The partial log drain value is also sent as a uint.
		return ZenvivelBTData.kPacketIdentifierPartialLogDrain + ConversionUtils.ToByteString(mWriteDataChunkID) + ConversionUtils.ToByteString(value);
	}

	public static string blockARequest(byte mWriteDataChunkID)
	{
		// Block A and B requests carry no payload beyond the chunk ID, like the game info, erase
		// and read activity requests.
		return ZenvivelBTData.kPacketIdentifierBlockSettingsA + ConversionUtils.ToByteString(mWriteDataChunkID);
	}
	
	public static string blockBRequest(byte mWriteDataChunkID)
	{
		return ZenvivelBTData.kPacketIdentifierBlockSettingsB + ConversionUtils.ToByteString(mWriteDataChunkID);
	}
	
	public static string activityDelayRequest(byte mWriteDataChunkID, byte delay)
	{
		// The delay byte follows the chunk ID, so activityDelayRequest(3, 10) formats chunk 3 and
		// then 10.
		return ZenvivelBTData.kPacketIdentifierActivityDelay + ConversionUtils.ToByteString(mWriteDataChunkID) + ConversionUtils.ToByteString(delay);
	}
	
	public static string activityThresholdRequest(byte mWriteDataChunkID, byte threshold)
	{
		return ZenvivelBTData.kPacketIdentifierActivityThreshold + ConversionUtils.ToByteString(mWriteDataChunkID) + ConversionUtils.ToByteString(threshold);
	}
	
	public static string syncCompleteRequest(byte mWriteDataChunkID)
	{
		return ZenvivelBTData.kPacketIdenfitierSyncComplete + ConversionUtils.ToByteString(mWriteDataChunkID);
	}

}
