/*
 * Checks each incoming packet against what the shared ZenvivelBTClientManager instance currently
 * expects, and returns true when the caller should ask the device to resend. Each Handle method
 * reads and clears one Expect flag on the manager. For game slots and log files it also appends
 * the parsed packets to the manager's lists, so the flags and lists must be set up before packets
 * arrive. ACK packets pass every check without asking for a resend or clearing a flag.
 */
using AlleTo.Utils;

public class ZenvivelBTPacketHandlers
{
    #region Handle Activity Response
    public static bool HandleActivityFromMessage(ZenvivelBTMessage message)
    {
        bool shouldResend = false;

        // While activity is expected, a packet of any other type asks for a resend, and the
        // read-activity reply ends the wait.
        if (ZenvivelBTClientManager.Instance.ExpectActivity && !message.packet.isAck())
        {
            if (!message.packet.isReadActivity())
            {
                shouldResend = true;
            }
            else
            {
                ZenvivelBTClientManager.Instance.ExpectActivity = false;
            }
        }

        return shouldResend;
    }
    #endregion Handle Activity Response

    #region Handle Block Settings A Response
    public static bool HandleBlockSettingsAFromMessage(ZenvivelBTMessage message)
    {

        bool shouldResend = false;

        if (ZenvivelBTClientManager.Instance.ExpectBlockSettingsA && !message.packet.isAck())
        {
            if (!message.packet.isBlockSettingsA())
            {
                shouldResend = true;
            }
            else
            {

                ZenvivelBTClientManager.Instance.ExpectBlockSettingsA = false;
            }
        }

        return shouldResend;
    }
    #endregion Handle Block Settings A Response

    #region Handle Block Settings B Response
    public static bool HandleBlockSettingsBFromMessage(ZenvivelBTMessage message)
    {

        bool shouldResend = false;

        if (ZenvivelBTClientManager.Instance.ExpectBlockSettingsB && !message.packet.isAck())
        {
            if (!message.packet.isBlockSettingsB())
            {
                shouldResend = true;
            }
            else
            {

                ZenvivelBTClientManager.Instance.ExpectBlockSettingsB = false;
            }
        }

        return shouldResend;
    }
    #endregion Handle Block Settings B Response

    #region Handle Game Request Response
    public static bool HandleGameRequestFromMessage(ZenvivelBTMessage message)
    {

        bool shouldResend = false;

        if (ZenvivelBTClientManager.Instance.ExpectGameSlot && !message.packet.isAck()) 
        {
            if (!message.packet.isGameInfoRequest())
            { 
                shouldResend = true;
            }
            else
            { 
                // The chunk ID of the first slot is kept in ResendChunkID. The wait ends once five
                // slots are collected, and any later packets are ignored because ExpectGameSlot is
                // then false.
                if (ZenvivelBTClientManager.Instance.GameSlotList.Count == 0)
                {
                    ZenvivelBTClientManager.Instance.ResendChunkID = message.packet.chunkID;
                }
                ZenvivelBTClientManager.Instance.GameSlotList.Add(new ZenvivelBTGameSlot(message.packet));

                if (ZenvivelBTClientManager.Instance.GameSlotList.Count == 5)
                {
                    ZenvivelBTClientManager.Instance.ExpectGameSlot = false;
                }
            }
        }

        return shouldResend;
    }
    #endregion Handle Game Request Response
	#region Handle Log File Response
	public static bool HandleLogFromMessage(ZenvivelBTMessage message)
    {
			bool shouldResend = false;

			if (ZenvivelBTClientManager.Instance.ExpectLogFile && !message.packet.isAck())
			{
				if (!message.packet.isLog())
				{
					shouldResend = true;
				}
				else
				{
					ZenvivelBTLogFileHeader logFileHeader = new ZenvivelBTLogFileHeader(message.packet);

					logFileHeader.chunkID = (byte)ConversionUtils.FromByteString(message.packet.chunkID, ConversionUtils.ConversionType.UINT_8);
					// The first log chunk must be marked FIRST. Each later chunk must be one past
					// the last stored chunk, with byte wrap-around, so chunk 0 after chunk 255 is
					// accepted because (byte)(0 - 1) is 255.
					if (ZenvivelBTClientManager.Instance.LogFileList.Count == 0)
					{
						shouldResend = logFileHeader.logTypeIndicatior !=
						                          ZenvivelBTLogFileHeader.LogTypeIndicator.FIRST;
					}
					else
					{
						shouldResend = (byte)(logFileHeader.chunkID - 1) !=
						                          ZenvivelBTClientManager.Instance.LogFileList[
						                              ZenvivelBTClientManager.Instance.LogFileList.Count - 1].chunkID;
					}
					// Chunks that are out of order are not stored, so the list grows only in
					// sequence until it reaches NbExpectedLogFile.
					if (!shouldResend)
					{
						ZenvivelBTClientManager.Instance.LogFileList.Add(logFileHeader);

						if (ZenvivelBTClientManager.Instance.LogFileList.Count ==
						    ZenvivelBTClientManager.Instance.NbExpectedLogFile)
						{
							ZenvivelBTClientManager.Instance.ExpectLogFile = false;
						}
					}
				}
			}
		return shouldResend;
	}
	#endregion
	
    #region Handle Chunk ID
    public static bool HandlReadChunkIdForPacket(ZenvivelBTMessage message)
    {
		bool shouldResend = false;
		// ACK and error packets are not checked against the read sequence. Any other packet must
		// carry the manager's ReadChunkID, parsed as an 8-bit value. A match advances the counter,
		// and a mismatch asks for a resend and leaves the counter unchanged.
		if (!message.packet.isAck() && !message.packet.isError())
		{
	        if (ZenvivelBTClientManager.Instance.ReadChunkID == (byte)ConversionUtils.FromByteString(message.packet.chunkID, ConversionUtils.ConversionType.UINT_8))
	        {
	            ZenvivelBTClientManager.Instance.IncrementReadChunkId();
	        }
			else
			{
				shouldResend = true;
			}
		}
        return shouldResend;
    }
    #endregion Handle ChunkID
}
