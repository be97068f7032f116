using UnityEngine;
using AlleTo.Utils;

/// <summary>
/// Parses a ZenvivelbatteryOutdoorPacketHeader for the appropriate information needed to set the
/// log values in its inherited GameRecordingBatteryObject.
/// </summary>
public class ZenvivelBTGameRecordingLog {
	// Sets the base timeStamp for all Activity information.
	public ushort timeStamp { get; set; }
	public bool winFlag { get; set; }
	public ushort totalActivityRecorded { get; set; }
	public byte numberOfPlayersInGame { get; set; }
	
	// Initialization
	/// <summary>
	/// Parses the ZenvivelbatteryOutdoorPacketHeader.')
	/// </summary>
	public ZenvivelBTGameRecordingLog(string packet) {
		//Set everything from the following NordicIndoorPacketHeader
		timeStamp = timeStampFromPacket(packet);
		winFlag = winFlagFromPacket(packet);
		totalActivityRecorded = activityTotalFromPacket(packet);
		numberOfPlayersInGame = numberOfPlayerFromPacket(packet);
	}
	public ZenvivelBTGameRecordingLog(ZenvivelBTPacketHeader packet) {
		//Set everything from the following NordicIndoorPacketHeader
		timeStamp = timeStampFromPacket(packet.rawData);
		winFlag = winFlagFromPacket(packet.rawData);
		totalActivityRecorded = activityTotalFromPacket(packet.rawData);
		numberOfPlayersInGame = numberOfPlayerFromPacket(packet.rawData);
	}
	
	ushort timeStampFromPacket(string packet) {
		return (ushort)ConversionUtils.BitsToLong((ushort)ConversionUtils.FromByteString(packet.Substring(6, 4), ConversionUtils.ConversionType.UINT_16), 0, 15);
	}
	bool winFlagFromPacket(string packet) {
		return (ConversionUtils.BitsToLong((ushort)ConversionUtils.FromByteString(packet.Substring(6, 4), ConversionUtils.ConversionType.UINT_16), 15, 16) == 1);
	}
	ushort activityTotalFromPacket(string packet) {
		return (ushort)ConversionUtils.BitsToLong((ushort)ConversionUtils.FromByteString(packet.Substring(10, 4), ConversionUtils.ConversionType.UINT_16), 0, 13);
	}
	byte numberOfPlayerFromPacket(string packet) {
		return (byte)ConversionUtils.BitsToLong((ushort)ConversionUtils.FromByteString(packet.Substring(10, 4), ConversionUtils.ConversionType.UINT_16), 13, 16);
	}
}
