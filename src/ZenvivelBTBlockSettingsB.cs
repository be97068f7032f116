/*
 * Decodes a settings packet, given as a hex string, into a hardware version, two flags, a
 * challenge mode, a cell count and two 32-bit values. Both parsing constructors run the same field
 * parsers in the same order, on either a raw string or a header's rawData. Each parser cuts a
 * fixed slice, two characters per byte, and passes it to ConversionUtils.FromByteString. The
 * parameterless constructor leaves every field at its default.
 */
using UnityEngine;
using System;
using AlleTo.Utils;

/// <summary>
/// Parses a ZenvivelbatteryOutdoorPacketHeader for the appropriate information needed to set the
/// log values in BatteryOutdoorSettingsB.
/// </summary>
public class ZenvivelBTBlockSettingsB {
	
	// Holds converted settings from packet.
	public ushort hardwareVersion { get; set; }
	public bool muteSettingFlag { get; set; }
	public bool sleepSettingFlag { get; set; }
	public ZenvivelBTGameSlot.ChallengeMode challengeSetting { get; set; }
	public byte cellsUnlockedSettings { get; set; }
	public uint activityPerCellsSettings { get; set; }
	public uint masterAccountSettings { get; set; }
	
	//Initialization
	/// <summary>
	/// Parses the ZenvivelbatteryOutdoorPacketHeader.')
	/// </summary>
	public ZenvivelBTBlockSettingsB() {}
	/// <summary>
	/// The fields sit back to back from character 4 up to character 32, so a string shorter than 32
	/// characters makes Substring throw.
	/// </summary>
	public ZenvivelBTBlockSettingsB(string packet) {
		//Set everything from the following NordicIndoorPacketHeader
		hardwareVersion = hardwareVersionFromPacket(packet);
		muteSettingFlag = muteSettingFlagFromPacket(packet);
		sleepSettingFlag = sleepSettingFlagFromPacket(packet);
		challengeSetting = challengeSettingFromPacket(packet);
		cellsUnlockedSettings = cellsUnlockedSettingsFromPacket(packet);
		activityPerCellsSettings = activityPerCellsSettingsFromPacket(packet);
		masterAccountSettings = masterAccountSettingsFromPacket(packet);
	}
	
	public ZenvivelBTBlockSettingsB(ZenvivelBTPacketHeader packet) {
		//Set everything from the following NordicIndoorPacketHeader
		hardwareVersion = hardwareVersionFromPacket(packet.rawData);
		muteSettingFlag = muteSettingFlagFromPacket(packet.rawData);
		sleepSettingFlag = sleepSettingFlagFromPacket(packet.rawData);
		challengeSetting = challengeSettingFromPacket(packet.rawData);
		cellsUnlockedSettings = cellsUnlockedSettingsFromPacket(packet.rawData);
		activityPerCellsSettings = activityPerCellsSettingsFromPacket(packet.rawData);
		masterAccountSettings = masterAccountSettingsFromPacket(packet.rawData);
	}
	
	
	public ushort hardwareVersionFromPacket(string packet) {
		// Characters 0 to 3 are skipped by every parser here; the 16-bit version takes the four
		// hex characters at 4 to 7.
		return (ushort)ConversionUtils.FromByteString(packet.Substring(4, 4),  ConversionUtils.ConversionType.UINT_16);
	}
	public bool muteSettingFlagFromPacket(string packet) {
		return (bool)ConversionUtils.FromByteString(packet.Substring(8, 2), ConversionUtils.ConversionType.BOOL);
	}
	public bool sleepSettingFlagFromPacket(string packet) {
		return (bool)ConversionUtils.FromByteString(packet.Substring(10, 2), ConversionUtils.ConversionType.BOOL);
	}
	public ZenvivelBTGameSlot.ChallengeMode challengeSettingFromPacket(string packet) {
		// Enum.ToObject does not check the value, so a byte outside 0 to 2 still becomes a
		// ChallengeMode with no named member; for example "02" gives SOLO_AND_MULTI.
		return (ZenvivelBTGameSlot.ChallengeMode)(int)System.Enum.ToObject(typeof(ZenvivelBTGameSlot.ChallengeMode), (byte)ConversionUtils.FromByteString(packet.Substring(12, 2), ConversionUtils.ConversionType.UINT_8));
	}
	public byte cellsUnlockedSettingsFromPacket(string packet) {
		return (byte)ConversionUtils.FromByteString(packet.Substring(14, 2), ConversionUtils.ConversionType.UINT_8);
	}
	public uint activityPerCellsSettingsFromPacket(string packet) {
		return (uint)ConversionUtils.FromByteString(packet.Substring(16, 8), ConversionUtils.ConversionType.UINT_32);
	}
	public uint masterAccountSettingsFromPacket(string packet) {
		// This slice, characters 24 to 31, is the last field read and sets the 32-character
		// minimum length.
		return (uint)ConversionUtils.FromByteString(packet.Substring(24, 8), ConversionUtils.ConversionType.UINT_32);
	}
	
	
}
