/*
 * Turns text-encoded DFU packets into enum values and provides the fixed identifiers used in the
 * DFU exchange. A packet is read as two-character fields: characters 0–1 give the operation, 2–3
 * the op code and 4–5 the status. For example, "100101" gives NOTIF, START_DFU and SUCCESS. Every
 * member is static, so the MonoBehaviour base adds nothing these methods use.
 */
using UnityEngine;
using P31RestKit;

public class BluetoothDFUData : MonoBehaviour {
    
    public enum DFU_OP
    {
        NONE = 0,
        NOTIF = 10,
        PACKET_RCV = 11
    }

    /// <summary>
    /// GetDFUCode compares against the text identifiers below and never parses hex, so these
    /// numeric values matter only as enum values.
    /// </summary>
    public enum DFU_OP_CODE
    {
      NONE = 0,
      START_DFU = 1, // 0x01
      INITIALIZE_DFU = 2, // 0x02
      RECEIVE_FIRMWARE_IMAGE = 3, // 0x03
      VALIDATE_FIRMWARE_IMAGE = 4, // 0x04
      ACTIVATE_FIRMWARE_AND_RESET = 5, // 0x05
      SYSTEM_RESET = 6, // 0x06
      REPORT_RCV_IMAGE_SIZE = 7, // 0x07
      PACKET_RECEPTION_NOTIF_REQUEST = 8, // 0x08
      RESPONSE = 16, // 0x10
      PACKET_RECEPTION_NOTIF = 17, // 0x11
      
    }


    public enum DFU_STATUS{
        NONE = 0,
        SUCCESS = 0x1,
        INVALID_STATE = 0x2,
        NOT_SUPPORTED = 0x3,
        DATA_SIZE_EXCEEDS_LIMIT = 0x4,
        CRC_ERROR = 0x5,
        OPERATION_FAILED = 0x6
    }
    
    /// <summary>
    /// Fixed identifiers for the DFU service and its two characteristics, kept as text because the
    /// Bluetooth wrapper takes UUIDs as strings.
    /// </summary>
    public const string kDFUWriteFirmwareCharacteristic = "00001532-1212-EFDE-1523-785FEABCD123";
    public const string kDFUReadWriteControlPointCharacteristic = "00001531-1212-EFDE-1523-785FEABCD123";
    
    public static string kDFUServiceUUID {
        get{return "00001530-1212-EFDE-1523-785FEABCD123";}
    }
    
    public static string kPacketIdentifierDFUOpNotif{
        get{return "10";}
    }

    public static string kPacketIdentifierDFUOpPacketRcv{
        get{return "11";}
    }

    /// <summary>
    /// Several identifiers share a value, such as "01" for both success and start; which one
    /// applies depends on the packet field that is compared.
    /// </summary>
    public static string kPacketIdentifierDFUStatSuccess{
        get{return "01";}
    }

    public static string kPacketIdentifierDFUStatInvalid{
        get{return "02";}
    }

    public static string kPacketIdentifierDFUStatNotSupported{
        get{return "03";}
    }

    public static string kPacketIdentifierDFUStatSizeExceed{
        get{return "04";}
    }

    public static string kPacketIdentifierDFUStatCRCError{
        get{return "05";}
    }

    public static string kPacketIdentifierDFUStatFailed{
        get{return "06";}
    }

    public static string kPacketIdentifierDFUStart{
        get{return "01";}
    }

    public static string kPacketIdentifierDFUInit{
        get{return "02";}
    }

    public static string kPacketIdentifierDFUUpload{
        get{return "03";}
    }

    public static string kPacketIdentifierDFUValidate{
        get{return "04";}
    }

    public static string kPacketIdentifierDFUReset{
        get{return "05";}
    }

    public static string kPacketIdentifierDFUSystemReset{
        get{return "06";}
    }

    public static string kPacketIdentifierDFURcvImageSize{
        get{return "07";}
    }

    public static string kPacketIdentifierDFUSubscribe{
        get{return "08";}
    }

    /// <summary>
    /// Compared as text, so a field reads as RESPONSE only when it is exactly "16".
    /// </summary>
    public static string kPacketIdentifierDFUResponse{
        get{return "16";}
    }

    public static string kPacketIdentifierDFURcvNotif{
        get{return "17";}
    }

    /// <summary>
    /// Needs at least two characters; a shorter packet makes Substring throw
    /// ArgumentOutOfRangeException. Any unlisted pair gives NONE.
    /// </summary>
    public static DFU_OP DFUOpCodeFromPacket(string packet){
        string opCode = packet.Substring(0, 2);

        if (opCode == kPacketIdentifierDFUOpNotif){
            return DFU_OP.NOTIF;
        } else if (opCode == kPacketIdentifierDFUOpPacketRcv){
            return DFU_OP.PACKET_RCV;
        } else{
            return DFU_OP.NONE;
        }
    }

    /// <summary>
    /// Reads characters 2–3, so the packet must be at least four characters long.
    /// </summary>
    public static DFU_OP_CODE DFUCodeFromPacket(string packet){
        string opCode = packet.Substring(2, 2);
        return GetDFUCode(opCode);
    }

    /// <summary>
    /// Reads characters 4–5, so the packet must be at least six characters long; for example,
    /// "1004" followed by "05" gives CRC_ERROR.
    /// </summary>
    public static DFU_STATUS DFUStatusFromPacket(string packet){
        string status = packet.Substring(4, 2);

        if (status == kPacketIdentifierDFUStatSuccess){
            return DFU_STATUS.SUCCESS;
        }

        if (status == kPacketIdentifierDFUStatInvalid){
            return DFU_STATUS.INVALID_STATE;
        }

        if (status == kPacketIdentifierDFUStatNotSupported){
            return DFU_STATUS.NOT_SUPPORTED;
        }

        if (status == kPacketIdentifierDFUStatSizeExceed){
            return DFU_STATUS.DATA_SIZE_EXCEEDS_LIMIT;
        }

        if (status == kPacketIdentifierDFUStatCRCError){
            return DFU_STATUS.CRC_ERROR;
        }

        if (status == kPacketIdentifierDFUStatFailed){
            return DFU_STATUS.OPERATION_FAILED;
        }

        return DFU_STATUS.NONE;
    }


    /// <summary>
    /// An exact, case-sensitive text match against the ten identifiers; anything else, including
    /// "1" or "010", returns NONE.
    /// </summary>
    public static DFU_OP_CODE GetDFUCode(string hex){
        if (hex == kPacketIdentifierDFUStart){
            return DFU_OP_CODE.START_DFU;
        }

        if (hex == kPacketIdentifierDFUInit){
            return DFU_OP_CODE.INITIALIZE_DFU;
        }

        if (hex == kPacketIdentifierDFUUpload){
            return DFU_OP_CODE.RECEIVE_FIRMWARE_IMAGE;
        }

        if (hex == kPacketIdentifierDFUValidate){
            return DFU_OP_CODE.VALIDATE_FIRMWARE_IMAGE;
        }

        if (hex == kPacketIdentifierDFUReset){
            return DFU_OP_CODE.ACTIVATE_FIRMWARE_AND_RESET;
        }

        if (hex == kPacketIdentifierDFUSystemReset){
            return DFU_OP_CODE.SYSTEM_RESET;
        }

        if (hex == kPacketIdentifierDFURcvImageSize){
            return DFU_OP_CODE.REPORT_RCV_IMAGE_SIZE;
        }

        if (hex == kPacketIdentifierDFUSubscribe){
            return DFU_OP_CODE.PACKET_RECEPTION_NOTIF_REQUEST;
        }

        if (hex == kPacketIdentifierDFUResponse){
            return DFU_OP_CODE.RESPONSE;
        }

        if (hex == kPacketIdentifierDFURcvNotif){
            return DFU_OP_CODE.PACKET_RECEPTION_NOTIF;
        }

        return DFU_OP_CODE.NONE;
    }
}
