using UnityEngine;
using AlleTo.Utils;
using System;

/// <summary>
/// Parses a ZenvivelbatteryOutdoorPacketHeader for the appropriate information needed to set the
/// settings in the ZenvivelGameSlotSettings.
/// </summary>
public class ZenvivelBTGameSlot {

	//// Possible Game Slot Settings ///
	// Possible lengths
	public enum GameType {
		TIME_ATTACK	= 0x00,
		BERSERKER 	= 0x01,
	}
	
	// Possible position on crypt
	public enum GameSlotLED {
		LED_1 = 0x00,
		LED_2 = 0x01,
		LED_3 = 0x02,
		LED_4 = 0x03,
		LED_5 = 0x04,
	}
	
	// Possible Challenge Modes
	public enum ChallengeMode {
		NONE = 0x00,
		SOLO = 0x01,
		SOLO_AND_MULTI = 0x02,
	}
	
	// Command dependant settings
	public GameSlotLED slot { get; set; }
	public GameType gameType { get; set; }
	public ushort length { get; set; }
	public ushort ledSequence { get; set; }
	
	//Initialization
	/// <summary>
	/// Parses the ZenvivelbatteryOutdoorPacketHeader.')
	/// </summary>
	public ZenvivelBTGameSlot(string packet) {
		//Set everything from the following NordicIndoorPacketHeader
		slot = gameSlotFromPacket(packet);
		gameType = gameTypeFromPacket(packet);
		length = gameLenghtFromPacket(packet);
		ledSequence = gameLedSequenceFromPacket(packet);
	}
	public ZenvivelBTGameSlot(ZenvivelBTPacketHeader packet) {
		//Set everything from the following NordicIndoorPacketHeader
		slot = gameSlotFromPacket(packet.rawData);
		gameType = gameTypeFromPacket(packet.rawData);
		length = gameLenghtFromPacket(packet.rawData);
		ledSequence = gameLedSequenceFromPacket(packet.rawData);
	}
	
	GameSlotLED gameSlotFromPacket(string packet) {
		return (GameSlotLED)(int)System.Enum.ToObject(typeof(GameSlotLED), (byte)ConversionUtils.FromByteString(packet.Substring(4, 2), ConversionUtils.ConversionType.UINT_8));
	}
	GameType gameTypeFromPacket(string packet) {
		return (GameType)(int)System.Enum.ToObject(typeof(GameType), (byte)ConversionUtils.FromByteString(packet.Substring(6, 2), ConversionUtils.ConversionType.UINT_8));
	}
	ushort gameLenghtFromPacket(string packet) {
		return (ushort)ConversionUtils.FromByteString(packet.Substring(8, 4), ConversionUtils.ConversionType.UINT_16);
	}	
	ushort gameLedSequenceFromPacket(string packet) {
		return (ushort)ConversionUtils.FromByteString(packet.Substring(12, 4), ConversionUtils.ConversionType.UINT_16);
	}
}
