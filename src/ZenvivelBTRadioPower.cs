using UnityEngine;
using AlleTo.Utils;

/// <summary>
/// Parses a ZenvivelbatteryOutdoorPacketHeader for the appropriate information needed to set the
/// radio power for its inherited NordicInfoObject.
/// </summary>
public class ZenvivelBTRadioPower {
	
	// Radio power assumed to be in dB.
	public sbyte radioPowerValue { get; set; }
	
	// Initialization
	/// <summary>
	/// Parses the ZenvivelbatteryOutdoorPacketHeader.')
	/// </summary>
	public ZenvivelBTRadioPower( string packet ) {
		//Set everything from the following NordicIndoorPacketHeader
		radioPowerValue = radioPowerFromPacket(packet);
	}
	public ZenvivelBTRadioPower( ZenvivelBTPacketHeader packet ) {
		//Set everything from the following NordicIndoorPacketHeader
		radioPowerValue = radioPowerFromPacket(packet.rawData);
	}
	
	sbyte radioPowerFromPacket(string packet) {
		return (sbyte)ConversionUtils.FromByteString(packet, ConversionUtils.ConversionType.INT_8_MAGNITUDE);
	}
}
