using UnityEngine;

/// <summary>
/// Parses a ZenvivelbatteryOutdoorPacketHeader for the appropriate information needed to determine the cause or
/// the type of error that set off the header. 
/// </summary>
public class ZenvivelBTError {
	public bool isAckMissing { get; set; }
	public bool isBadAck { get; set; }
	public bool isBadChunk { get; set; }
	public bool isBadPacketID { get; set; }
	public bool isBadResendChunk { get; set; }
	public bool isUnexpectedTransmissionSwitch { get; set; }
	public bool isDoubleAck { get; set; }
	public bool isBadData { get; set; }
	public bool isBadCredential { get; set; }
	public bool isWrongPermission { get; set; }
	
	// Sets the appropriate bools corresponding to the given error.
	private void SetErrorTypeFromPacket(string packet) {
		switch(packet.Substring(2, 2)) {
			case kErrorNoAck: isAckMissing = true; break;
			case kErrorBadAckId: isBadAck = true; break;
			case kErrorBadChunkId: isBadChunk = true; break;
			case kErrorBadPacketId: isBadPacketID = true; break;
			case kErrorBadResendChunkId: isBadResendChunk = true; break;
			case kErrorUnexpectedTransimissionEnd: isUnexpectedTransmissionSwitch = true; break;
			case kErrorDoubleAckSent: isDoubleAck = true; break;
			case kErrorDataError: isBadData = true; break;
			case kErrorBadCredentials: isBadCredential = true; break;
			case kErrorNoPermission: isWrongPermission = true; break;
			default: break;
		}
	}
	
	// Error codes.  Consistent with Zenvivel Protocol v1.3.
	private const string kErrorNoAck = "00";				// Band didn't ack the end of transmisssion.
	private const string kErrorBadAckId = "01";				// Band didn't ack with the right packet id.
	private const string kErrorBadChunkId = "02";			// Bad chunk id number.
	private const string kErrorBadPacketId = "03";			// Bad packet id number.
	private const string kErrorBadResendChunkId = "04";		// Band did not ask for the resend of a chunk id given the packet id the phone expected.
	private const string kErrorUnexpectedTransimissionEnd = "05";	// The band ended the transmission while the phone was expecting more.
	private const string kErrorDoubleAckSent = "06";		// Band got two acks for the same packet id.
	private const string kErrorDataError = "07";			// Data was formatted incorrectly or did not meet protocol requirements.
	private const string kErrorBadCredentials = "08";		// Wrong credentials for trying to enter service mode.
	private const string kErrorNoPermission = "09";			// Wrong permissions.
	
	// Initialization
	/// <summary>
	/// Parses the ZenvivelbatteryOutdoorPacketHeader.')
	/// </summary>
	public ZenvivelBTError(string packet) {
		SetErrorTypeFromPacket(packet);
	}
	public ZenvivelBTError(ZenvivelBTPacketHeader packet) {
		SetErrorTypeFromPacket(packet.rawData);
	}
	
	/// <summary>
	/// Description of the error.
	/// </summary>
	public string ErrorDescription {
		get {
			string tempString = "Unknown";
			if (isAckMissing == true) {
				tempString = "00 - Device expected ack but didn't receive one";
			} else if (isBadAck == true) {
				tempString = "01- Bad Ack";
			} else if (isBadChunk == true) {
				tempString = "02 - Bad chunk ID";
			} else if (isBadPacketID == true) {
				tempString = "03 - Wrong packet identifier sent.";
			} else if (isBadResendChunk == true) {
				tempString = "04 - Device Expected a different chunk ID for resending data";
			} else if (isUnexpectedTransmissionSwitch == true) {
				tempString = "05 - Device switched to a different data packet id before sending all expected data";
			} else if (isDoubleAck == true) {
				tempString = "06 - Device saw two acknowledges for the same packet";
			} else if (isBadData == true) {
				tempString = "07 - Device found the data in a data packet did not meet protocol requirements";
			} else if (isBadCredential == true) {
				tempString = "08 - Device received a move mode command but code was wrong";
			} else if (isWrongPermission == true) {
				tempString = "09 - Band is not allowed to move to DFU or hw testing from testing mode";
			}
			return tempString;
		}
	}
	
}
