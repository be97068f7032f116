/*
 * Splits a slash-delimited characteristic response into a device name, a service UUID, a
 * characteristic UUID and packet text, and wraps the packet text in a ZenvivelBTPacketHeader. Each
 * static parser splits the whole string again and returns an empty string when there are too few
 * segments. For "A/B/S/C/0301" the constructor yields device "A/B", service "S", characteristic
 * "C" and a header of type "03" with chunk "01".
 */
using UnityEngine;

public class ZenvivelBTMessage  {
	
	public ZenvivelBTMessage(string response)
	{
		fullDeviceName = deviceFullNameFromResponse(response);
		serviceUUID = serviceUUIDFromResponse(response);
		characteristicUUID = characteristicUUIDFromResponse(response);
		packet = new ZenvivelBTPacketHeader(packetFromResponse(response));
	}
	
	public string fullDeviceName { get; set; }
	
	public string serviceUUID { get; set; }
	
	public string characteristicUUID { get; set; }
	
	public ZenvivelBTPacketHeader packet { get; set; }
	
	
	/// <summary>
	/// The device name spans the first two segments, so a name is returned only when at least two
	/// segments exist.
	/// </summary>
	public static string deviceFullNameFromResponse(string characteristicResponse)
	{
		string[] delimiters = new string[] {"/"};
		string[] response = characteristicResponse.Split(delimiters, System.StringSplitOptions.None);

		if (response.Length >= 2)
		{
			return response[0]+"/"+response[1];
		}

		return string.Empty;
	}
	

	public static string serviceUUIDFromResponse(string characteristicResponse)
	{
		string[] delimiters = new string[] {"/"};
		string[] response = characteristicResponse.Split(delimiters, System.StringSplitOptions.None);
		
		if (response.Length >= 3)
		{
			return response[2];
		}
		
		return string.Empty;
	}
	
	
	public static string characteristicUUIDFromResponse(string characteristicResponse)
	{
		string[] delimiters = new string[] {"/"};
		string[] response = characteristicResponse.Split(delimiters, System.StringSplitOptions.None);
		
		if (response.Length >= 4)
		{
			return response[3];
		}
		
		return string.Empty;
	}
	
	
	public static string packetFromResponse(string characteristicResponse)
	{
		string[] delimiters = new string[] {"/"};
		string[] response = characteristicResponse.Split(delimiters, System.StringSplitOptions.None);
		
		string returnValue = string.Empty;
		// With fewer than five segments the header receives an empty string, which its constructor
		// handles as a short packet.
		if (response.Length >= 5)
		{
			returnValue = response[4];
		}
	
		return returnValue;
	}
	
	
	public string characteristicDescription()
	{
		// Characters 4 to 7 hold the four-character base id that ZenvivelBTData.GetUUID puts in
		// place of XXXX, so GetUUID("1382", false) gives "1382 (Write)". characteristicUUID must
		// hold at least eight characters.
		string returnDescription = characteristicUUID.Substring(4,4);
		if (returnDescription.Equals(ZenvivelBTData.kBluetoothWriteCharacteristic))
		{
			returnDescription += " (Write)";
		}
		else if (returnDescription.Equals(ZenvivelBTData.kBluetoothReadCharacteristic))
		{
			returnDescription += " (Read)";
		}
		else if (returnDescription.Equals(ZenvivelBTData.kBluetoothReadCharacteristicRadioPower))
		{
			returnDescription += " (Read Radio Power)";
		}
		
		return returnDescription;
	}
}
