using UnityEngine;
using System;
using System.Security.Cryptography;
using AlleTo.Network.Hashing;
using AlleTo.Byte_Unified;
using AlleTo.Utils;

/// <summary>
/// Parses a ZenvivelbatteryOutdoorPacketHeader for the appropriate information needed to set the
/// log values in its inherited ActivityBatteryObject.
/// </summary>
public class ZenvivelBTLogFileHeader {
	
	// Sets the base timeStamp for all Activity information.
	public byte chunkID { get; set; }
	public LogTypeIndicator logTypeIndicatior { get; set; }
	public bool isEndOfTransmission { get; set; }

	public enum LogTypeIndicator {
		FIRST = 0x00,
		ACTIVITY = 0x01,
		GAME_RECORD = 0x02,
	}
	
	// Initialization
	/// <summary>
	/// Parses the ZenvivelbatteryOutdoorPacketHeader.')
	/// </summary>
	public ZenvivelBTLogFileHeader( string packet) {
		//Set everything from the following NordicIndoorPacketHeader
		logTypeIndicatior = logTypeIndicatiorFromPacket(packet);
		isEndOfTransmission = isLastPacketFromPacket(packet);
	}
	public ZenvivelBTLogFileHeader( ZenvivelBTPacketHeader packet) {
		//Set everything from the following NordicIndoorPacketHeader
		logTypeIndicatior = logTypeIndicatiorFromPacket(packet.rawData);
		isEndOfTransmission = isLastPacketFromPacket(packet.rawData);
	}
	
	
	LogTypeIndicator logTypeIndicatiorFromPacket(string packet) {
		return (LogTypeIndicator)(int)System.Enum.ToObject(typeof(LogTypeIndicator), (byte)ConversionUtils.FromByteString(packet.Substring(4, 2), ConversionUtils.ConversionType.UINT_8));
	}
	bool isLastPacketFromPacket(string packet) {
		return (bool)ConversionUtils.FromByteString(packet.Substring(34, 2), ConversionUtils.ConversionType.BOOL);
	}
}
