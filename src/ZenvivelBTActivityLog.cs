using UnityEngine;
using System.Security.Cryptography;
using AlleTo.Network.Hashing;
using AlleTo.Byte_Unified;
using AlleTo.Utils;

/// <summary>
/// Parses a ZenvivelbatteryOutdoorPacketHeader for the appropriate information needed to set the
/// log values in its inherited ActivityBatteryObject.
/// </summary>
public class ZenvivelBTActivityLog {
	
	// Sets the base timeStamp for all Activity information.
	public byte logEntryIndex { get; set; }
	public ushort activitylogEntryIndex0 { get; set; }
	public ushort activitylogEntryIndex1 { get; set; }
	public ushort activitylogEntryIndex2 { get; set; }
	public ushort activitylogEntryIndex3 { get; set; }
	public ushort activitylogEntryIndex4 { get; set; }
	public ushort activitylogEntryIndex5 { get; set; }
	
	// Initialization
	/// <summary>
	/// Parses the ZenvivelbatteryOutdoorPacketHeader.')
	/// </summary>
	public ZenvivelBTActivityLog( string packet) {
		//Set everything from the following NordicIndoorPacketHeader
		logEntryIndex = logEntryIndexFromPacket(packet);
		
		activitylogEntryIndex0 = activityLogEntryIndexFromPacket(0, packet);
		activitylogEntryIndex1 = activityLogEntryIndexFromPacket(1, packet);
		activitylogEntryIndex2 = activityLogEntryIndexFromPacket(2, packet);
		activitylogEntryIndex3 = activityLogEntryIndexFromPacket(3, packet);
		activitylogEntryIndex4 = activityLogEntryIndexFromPacket(4, packet);
		activitylogEntryIndex5 = activityLogEntryIndexFromPacket(5, packet);
	}
	public ZenvivelBTActivityLog( ZenvivelBTPacketHeader packet) {
		//Set everything from the following NordicIndoorPacketHeader
		
		logEntryIndex = logEntryIndexFromPacket(packet.rawData);
		
		activitylogEntryIndex0 = activityLogEntryIndexFromPacket(0, packet.rawData);
		activitylogEntryIndex1 = activityLogEntryIndexFromPacket(1, packet.rawData);
		activitylogEntryIndex2 = activityLogEntryIndexFromPacket(2, packet.rawData);
		activitylogEntryIndex3 = activityLogEntryIndexFromPacket(3, packet.rawData);
		activitylogEntryIndex4 = activityLogEntryIndexFromPacket(4, packet.rawData);
		activitylogEntryIndex5 = activityLogEntryIndexFromPacket(5, packet.rawData);
	}
	
	byte logEntryIndexFromPacket(string packet) {
		return (byte)ConversionUtils.FromByteString(packet.Substring(6, 2), ConversionUtils.ConversionType.UINT_8);
	}
	ushort activityLogEntryIndexFromPacket(int number, string packet) {
		return (ushort)ConversionUtils.FromByteString(packet.Substring(8 + (4 * number), 4),  ConversionUtils.ConversionType.UINT_16);
	}
}
