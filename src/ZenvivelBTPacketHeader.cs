/*
 * Parses the start of a hex packet string into a two-character type and a two-character chunk ID,
 * keeps the full string in rawData, and classifies the packet by comparing type with the
 * ZenvivelBTData identifiers. Each is* method compares without regard to case, so "e2" and "E2"
 * both count as radio power, and description maps the type to a readable label. The parameterless
 * constructor leaves type null, so type must be set before any is* method or description is
 * called.
 */
using System;

public class ZenvivelBTPacketHeader
{
    #region Constructor

    public ZenvivelBTPacketHeader(string packet)
    {
		// Packets shorter than three characters, including the empty packet text from a short
		// response, get the radio power type and chunk ID "-1" instead of being parsed.
		if (packet.Length < 3)
		{
			type = ZenvivelBTData.kPacketIdentifierRadioPower.ToString();
			chunkID = "-1";
		}
		else
		{
	        type = packetTypeFromPacket(packet);
	        chunkID = chunkIDFromPacket(packet);
		}
        // rawData keeps the whole packet text, including any payload after the four header
        // characters.
        rawData = packet;
    }

    public ZenvivelBTPacketHeader()
    {
    }

    #endregion

	#region Variable

    public String type { get; set; }
    public String chunkID { get; set; }
    public String rawData { get; set; }

	#endregion

    #region private string methodes

    /// <summary>
    /// Characters 0 and 1 hold the packet identifier, so "0301" gives "03".
    /// </summary>
    private string packetTypeFromPacket(string packet)
    {
        return packet.Substring(0,2);
    }

    /// <summary>
    /// Characters 2 and 3 hold the chunk ID, so "0301" gives "01".
    /// </summary>
    private string chunkIDFromPacket(string packet)
    {
        return packet.Substring(2,2);
    }
    #endregion

    /// <summary>
    /// Tests the identifiers one after another and returns the first matching label. Because all
    /// the identifiers differ, at most one test matches, and a type with no identifier, such as
    /// "08", stays "Unknown". A new packet type needs both an is* method and a branch here.
    /// </summary>
    public string description
    {
        get
        {
            string returnDescription = "Unknown";

            if (isGameParams())
            {
                returnDescription = "Game Parameters";
            }

            else if (isGameInfoRequest())
            {
                returnDescription = "Game Info Request";
            }

            else if (isLog())
            {
                returnDescription = "Log File";
            }

            else if (isAck()) 
            {
                returnDescription = "ACK";
            }

            else if (isResend())
            {
                returnDescription = "Resend";
            }

            else if (isError())
            {
                returnDescription = "Error";
            }

            else if (isEraseActivity())
            {
                returnDescription = "Erase Activity";
            }

            else if (isReadActivity())
            {
                returnDescription = "Read Activity";
            }

            else if (isRadioPower())
            {
                returnDescription = "RadioPower";
            }
            else if (isHardwareTestMode())
            {
				returnDescription = "Hardware Test";
            }
            else if (isDFUMode())
            {
                returnDescription = "DFU Mode";
            }
            else if (isDeepSleepMode())
            {
                returnDescription = "Deep Sleep Mode";
            }
            else if (isMuteSound())
            {
                returnDescription = "Mute Sound";
            }
            else if (isChallengeType())
            {
                returnDescription = "Challenge Type";
            }
            else if (isCellsSettings())
            {
                returnDescription = "Cells Setting";
            }
            else if (isCellsActivity())
            {
                returnDescription = "Cells Activity";
            }
            else if (isSetMasterAccount())
            {
                returnDescription = "Set Master Account";
            }
            else if (isPartialLogDrain())
            {
                returnDescription = "Partial Log Drain";
            }
            else if (isBlockSettingsA())
            {
                returnDescription = "Block Settings A";
            }
            else if (isBlockSettingsB())
            {
                returnDescription = "Block Settings B";
            }
            else if (isActivityDelay())
            {
                returnDescription = "Activity Delay";
            }
            else if (isActivityThreshold())
            {
                returnDescription = "Activity Threshold";
            }
            else if (isRadioDTMMode())
            {
                returnDescription = "Radio DTM Mode";
            } 
            else if (isModeError()) 
            {
                returnDescription = "Mode Reject Error";
            }
            else if (isSyncComplete())
            {
                returnDescription = "Sync Complete";
            }
            return returnDescription;
        }
    }
    #region Is Packet method
    /// <summary>
    /// These tests look only at type and never at the chunk ID or payload, so a packet is
    /// classified by its first two characters alone.
    /// </summary>
    public bool isGameParams()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierGameParams.ToLower());
    }

    /// <summary>
    /// Game info request packets carry the game slots that the handlers collect, up to five of
    /// them.
    /// </summary>
    public bool isGameInfoRequest()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierGameInfoRequest.ToLower());
    }

    /// <summary>
    /// Log packets go through the handlers' chunk-sequence check for log files.
    /// </summary>
    public bool isLog()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierLogFile.ToLower());
    }

    /// <summary>
    /// The packet handlers use isAck to let acknowledgements through without resend checks.
    /// </summary>
    public bool isAck()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierAck.ToLower());
    }

    public bool isResend()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierResend.ToLower());
    }

    /// <summary>
    /// isError lets error packets skip the read chunk sequence check in the packet handlers.
    /// </summary>
    public bool isError()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierError.ToLower());
    }

    public bool isEraseActivity()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierEraseActivity.ToLower());
    }
    
    /// <summary>
    /// A read-activity packet is the reply that ends the handlers' wait for activity data.
    /// </summary>
    public bool isReadActivity()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierReadActivity.ToLower());
    }
    /// <summary>
    /// isRadioPower also matches every packet shorter than three characters, because the
    /// constructor gives them the radio power type.
    /// </summary>
    public bool isRadioPower()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierRadioPower.ToLower());
    }

    public bool isHardwareTestMode()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierHardwareTest.ToLower());
    }

    public bool isDFUMode()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierDFUMode.ToLower());
    }

    public bool isDeepSleepMode()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierDeepSleep.ToLower());
    }

    public bool isMuteSound()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierMuteSound.ToLower());
    }

    public bool isChallengeType()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierChallengeMode.ToLower());
    }
    public bool isCellsSettings()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierCells.ToLower());
    }
    public bool isCellsActivity()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierCellsActivity.ToLower());
    }
    public bool isSetMasterAccount()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierSetMasterAccount.ToLower());
    }
    public bool isPartialLogDrain()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierPartialLogDrain.ToLower());
    }
    /// <summary>
    /// Block settings A and B are the types whose arrival clears the handlers' ExpectBlockSettingsA
    /// and ExpectBlockSettingsB flags.
    /// </summary>
    public bool isBlockSettingsA()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierBlockSettingsA.ToLower());
    }
    public bool isBlockSettingsB()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierBlockSettingsB.ToLower());
    }

    public bool isActivityDelay()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierActivityDelay.ToLower());
    }

    public bool isActivityThreshold()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierActivityThreshold.ToLower());
    }
    
    public bool isRadioDTMMode()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierRadioDTMMode.ToLower());
    }

    public bool isModeError()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdentifierModeError.ToLower());
    }
    
    /// <summary>
    /// The sync complete identifier is "EF", the last one in the E0 to EF command range.
    /// </summary>
    public bool isSyncComplete()
    {
        return type.ToLower().Equals(ZenvivelBTData.kPacketIdenfitierSyncComplete.ToLower());
    }
    #endregion
}
