using UnityEngine;
using AlleTo.Utils;

/// <summary>
/// Parses a ZenvivelbatteryOutdoorPacketHeader for the appropriate information needed to set the
/// log values in its inherited ActivityBatteryObject.
/// </summary>
public class ZenvivelBTActivity {
	
	// Sets the base timeStamp for all Activity information.
	public uint timeSinceLastSync { get; set; }
	public uint totalAccumulatedActivityRecorded { get; set; }
	public byte numberOfFullCells { get; set; }
	
	// Initialization
	/// <summary>
	/// Parses the ZenvivelbatteryOutdoorPacketHeader.')
	/// </summary>
	public ZenvivelBTActivity( string packet ) {
		//Set everything from the following BatteryIndoorPacketHeader
		this.timeSinceLastSync = timeSinceLastSyncFromPacket(packet);
		this.totalAccumulatedActivityRecorded = totalAccumulatedActivityRecordedFromPacket(packet);
		this.numberOfFullCells = numberOfFullCellsFromPacket(packet);
	}
	public ZenvivelBTActivity( ZenvivelBTPacketHeader packet) {
		//Set everything from the following BatteryIndoorPacketHeader
		this.timeSinceLastSync = timeSinceLastSyncFromPacket(packet.rawData);
		this.totalAccumulatedActivityRecorded = totalAccumulatedActivityRecordedFromPacket(packet.rawData);
		this.numberOfFullCells = numberOfFullCellsFromPacket(packet.rawData);
	}
	
	public uint timeSinceLastSyncFromPacket(string packet) {
		return (uint)ConversionUtils.FromByteString(packet.Substring(4, 8), ConversionUtils.ConversionType.UINT_32);
	}
	public uint totalAccumulatedActivityRecordedFromPacket(string packet) {
		return (uint)ConversionUtils.FromByteString(packet.Substring(12, 8), ConversionUtils.ConversionType.UINT_32);
	}
	public byte numberOfFullCellsFromPacket(string packet) {
		return (byte)ConversionUtils.FromByteString(packet.Substring(20, 2), ConversionUtils.ConversionType.UINT_8);
	}
}
