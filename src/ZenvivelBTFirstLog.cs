using UnityEngine;
using AlleTo.Utils;

/// <summary>
/// Parses a ZenvivelbatteryOutdoorPacketHeader for the appropriate information needed to set the
/// log values in its inherited FirstBatteryObject.
/// </summary>
public class ZenvivelBTFirstLog {

	// Sets the base timeStamp for all Activity information.
	public uint timeSinceLastSync { get; set; }
	public uint totalAccumulatedActivityRecorded { get; set; }
	public byte activityIntervalSelection { get; set; }
	public byte numberOfFullCells { get; set; }
	
	// Initialization
	/// <summary>
	/// Parses the ZenvivelbatteryOutdoorPacketHeader.')
	/// </summary>
	public ZenvivelBTFirstLog( string packet ) {
		//Set everything from the following NordicIndoorPacketHeader
		timeSinceLastSync = timeSinceLastSyncFromPacket(packet);
		totalAccumulatedActivityRecorded = totalAccumulatedActivityRecordedFromPacket(packet);
		activityIntervalSelection = activityIntervalSelectionFromPacket(packet);
		numberOfFullCells = numberOfFullCellsFromPacket(packet);
	}
	public ZenvivelBTFirstLog( ZenvivelBTPacketHeader packet ) {
		//Set everything from the following NordicIndoorPacketHeader
		timeSinceLastSync = timeSinceLastSyncFromPacket(packet.rawData);
		totalAccumulatedActivityRecorded = totalAccumulatedActivityRecordedFromPacket(packet.rawData);
		activityIntervalSelection = activityIntervalSelectionFromPacket(packet.rawData);
		numberOfFullCells = numberOfFullCellsFromPacket(packet.rawData);
	}
	
	uint timeSinceLastSyncFromPacket(string packet) {
		return (uint)ConversionUtils.FromByteString(packet.Substring(6, 8), ConversionUtils.ConversionType.UINT_32);
	}
	uint totalAccumulatedActivityRecordedFromPacket(string packet) {
		return (uint)ConversionUtils.FromByteString(packet.Substring(14, 8), ConversionUtils.ConversionType.UINT_32);
	}
	byte activityIntervalSelectionFromPacket(string packet) {
		return (byte)ConversionUtils.FromByteString(packet.Substring(22, 2), ConversionUtils.ConversionType.UINT_8);
	}	
	byte numberOfFullCellsFromPacket(string packet) {
		return (byte)ConversionUtils.FromByteString(packet.Substring(24, 2), ConversionUtils.ConversionType.UINT_8);
	}
}
