using UnityEngine;
using System;
using AlleTo.Utils;

/// <summary>
/// Parses a ZenvivelbatteryOutdoorPacketHeader for the appropriate information needed to set the
/// log values in BatteryOutdoorSettingsA.
/// </summary>
public class ZenvivelBTBlockSettingsA {
	
	// Holds Converted Settings from packet
	public DateTime firmwareVersionDate { get; set; }
	public long firmwareVersion { get; set; }
	public string nordicSerialNumber { get; set; }
	
	// Initialization
	/// <summary>
	/// Parses the ZenvivelbatteryOutdoorPacketHeader.')
	/// </summary>
	public ZenvivelBTBlockSettingsA( string packet ) {
		//Set everything from the following NordicIndoorPacketHeader
		firmwareVersion = firmwareVersionFromPacket(packet);
		nordicSerialNumber = nordicSerialNumberFromPacket(packet);
	}
	public ZenvivelBTBlockSettingsA( ZenvivelBTPacketHeader packet ) {
		//Set everything from the following NordicIndoorPacketHeader
		firmwareVersion = firmwareVersionFromPacket(packet.rawData);
		nordicSerialNumber = nordicSerialNumberFromPacket(packet.rawData);
	}
	
	public long firmwareVersionFromPacket(string packet) {
		return (long)ConversionUtils.FromByteString(packet.Substring(4, 16), ConversionUtils.ConversionType.INT_64);
	}
	public string nordicSerialNumberFromPacket(string packet) {
		return packet.Substring(20, 16);
	}
}
