/*
 * Declares managed entry points into the native CM100.dll through platform invoke, so a caller can
 * find boards, open them, set up CAN ports, send and receive messages, run cyclic transmit
 * messages, and read or write the dual-port memory. The class holds no state of its own: every
 * call passes the board number and usually the port number again, and any handle returned by one
 * call must be kept by the caller and passed to later calls. Apart from the version query, every
 * import returns an Int16 status. The runtime resolves each import the first time it is called.
 */
using System;
using System.Runtime.InteropServices;  // used to import DLL
using System.Security.Permissions;

namespace PISOCM100_Net
{
    /// <summary>
    /// Every method is static extern with the default DllImport settings, so the Winapi calling
    /// convention applies.
    /// </summary>
    public class CM100
    {
        // the error list
        private const short CM100_NoError = 0;
        /// <summary>
        /// Declared as short so they compare with the Int16 results of the imports without a cast.
        /// The values fall in groups: 0 to 4 and 7, 21 to 27, 30 to 35, then 36.
        /// </summary>
        private const short CM100_DriverError = 1;
        private const short CM100_ActiveBoardError = 2;
        private const short CM100_BoardNumberError = 3;
        private const short CM100_PortNumberError = 4;
        private const short CM100_InitError = 7;

        private const short CM100_SoftBufferIsEmpty = 21;
        private const short CM100_SoftBufferIsFull = 22;
        private const short CM100_TimeOut = 23;
        private const short CM100_SetCyclicMsgFailure = 24;
        private const short CM100_DpramOverRange = 25;
        private const short CM100_NoDpramCmd = 26;
        private const short CM100_ModeError = 27;

        private const short CM100_NoFileInside = 30;
        private const short CM100_DownloadFailure = 31;
        private const short CM100_EEPROMDamage = 32;
        private const short CM100_NotEnoughSpace = 33;
        private const short CM100_StillDownloading = 34;
        private const short CM100_BoardModeError = 35;

        private const short CM100_CardTypeError = 36;

        // CM100 Command List
        private const short CAN_COMM_CMD_FROM_CM100 = 0x00D1;  // 209

        /// <summary>
        ///  user interrupt service routine callback
        /// </summary>
        public delegate void UserISR();

        /// <summary>
        /// The only import here that returns an unsigned value rather than an Int16 status.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern UInt16 CM100_GetDllVersion();

        /// <summary>
        /// The six UInt32 results come back through out parameters, which the marshaler passes as
        /// pointers, so the caller need not set them before the call.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_GetBoardInf(Byte BoardNo, out UInt32 dwVID, out UInt32 dwDID, out UInt32 dwSVID, out UInt32 dwSDID, out UInt32 dwSAuxID, out UInt32 dwIrqNo);

        /// <summary>
        /// Returns the count as an Int16, which is the same type the other imports use for status
        /// results.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_TotalBoard();

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_TotalCM100Board();

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_TotalDNM100Board();

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_TotalCPM100Board();

        /// <summary>
        /// Takes BoardCntNo and writes BoardSwitchNo through a pointer; the DNM100 and CPM100
        /// versions below use the same signature.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_GetCM100BoardSwitchNo(Byte BoardCntNo, out Byte BoardSwitchNo);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_GetDNM100BoardSwitchNo(Byte BoardCntNo, out Byte BoardSwitchNo);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_GetCPM100BoardSwitchNo(Byte BoardCntNo, out Byte BoardSwitchNo);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_GetCardPortNum(Byte BoardNo, out Byte bGetPortNum);

        /// <summary>
        /// Paired with CM100_CloseBoard below; both take only a Byte board number, so board numbers
        /// range from 0 to 255.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_ActiveBoard(Byte BoardNo);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_CloseBoard(Byte BoardNo);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_BoardIsActive(Byte BoardNo);


        [DllImport("CM100.dll")]
        public static extern Int16 CM100_AdjustDateTime(Byte BoardNo);

        /// <summary>
        /// CM100_Reset, CM100_Init and CM100_HardwareReset share the same board and port signature
        /// and differ only in the native function they enter.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_Reset(Byte BoardNo, Byte Port);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_Init(Byte BoardNo, Byte Port);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_HardwareReset(Byte BoardNo, Byte Port);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_Check186Mode(Byte BoardNo, out Byte Mode);

        /// <summary>
        /// The status byte comes back through an out pointer, and the Int16 result is kept apart
        /// from it.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_Status(Byte BoardNo, Byte Port, out Byte bStatus);


        /// <summary>
        /// The out Handle is a single byte, so it ranges from 0 to 255. Delete, Enable, Disable and
        /// CheckCyclicTxRestMsg below take this handle to name the message.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_AddCyclicTxMsg(
            Byte BoardNo,
            Byte Port,
            Byte Mode,
            UInt32 MsgID,
            Byte RTR,
            Byte DataLen,
            [In, Out]byte[] Data,
            UInt32 TimePeriod,
            UInt32 TransmitTimes,
            out Byte Handle);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_DeleteCyclicTxMsg(Byte BoardNo, Byte Port, Byte Handle);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_EnableCyclicTxMsg(Byte BoardNo, Byte Port, Byte Handle);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_DisableCyclicTxMsg(Byte BoardNo, Byte Port, Byte Handle);

        /// <summary>
        /// RestCount is written through an out UInt32 pointer.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_CheckCyclicTxRestMsg(Byte BoardNo, Byte Port, Byte Handle, out UInt32 RestCount);

        /// <summary>
        /// wOffset is a UInt16, which limits the offset to 0 through 65535.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_OutputByte(Byte BoardNo, Byte Port, UInt16 wOffset, Byte bValue);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_InputByte(Byte BoardNo, Byte Port, UInt16 wOffset, out Byte bValue);

        // Check the SJA1000 Transmit Fail
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_IsTxTimeout(Byte BoardNo, Byte Port, out Byte Status);

        // Mode :
        // bit0 : deadband Disable or Enable
        // bit1 : TimeStamp Disable or Enable
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_SetSystemMsg(Byte BoardNo, Byte Port, Byte Mode);

        /// <summary>
        /// These clear calls take only board and port; each one names a different part of the
        /// buffer state.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_ClearSoftBuffer(Byte BoardNo, Byte Port);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_ClearBufferStatus(Byte BoardNo, Byte Port);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_ClearTxSoftBuffer(Byte BoardNo, Byte Port);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_ClearRxSoftBuffer(Byte BoardNo, Byte Port);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_ClearDataOverrun(Byte BoardNo, Byte Port);

        /// <summary>
        /// Has the same parameter list as CM100_SJA1000Config further down, so the AccCode, AccMask
        /// and BaudRate notes there apply to the same values.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_ConfigWithoutStruct(Byte BoardNo, Byte Port, UInt32 AccCode, UInt32 AccMask, Byte BaudRate, Byte BT0, Byte BT1);

        // first : read the RX message count
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_RxMsgCount(Byte BoardNo, Byte Port);

        // second : read the RX message
        // Mode   : 0x00  from softbuffer
        //          0x01  from dpram
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_ReceiveWithoutStruct(Byte BoardNo,
                                                    Byte Port,
                                                    out Byte Mode,
                                                    out UInt32 MsgID,
                                                    out Byte RTR,
                                                    out Byte DataLen,
                                                    [In, Out]byte[] Data,
                                                    out UInt32 UpperTime,
                                                    out UInt32 LowerTime);

        /// <summary>
        /// Cnt is a UInt32, while Timeout is a UInt16 with a maximum of 65535. Each out value is a
        /// single scalar, so only the Data array can hold more than one message's payload.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_ReceiveMultiMsgWithoutStruct(
            Byte BoardNo,
            Byte Port,
            UInt32 Cnt,
            UInt16 Timeout,
            out Byte Mode,
            out UInt32 MsgID,
            out Byte RTR,
            out Byte DataLen,
            [In, Out]byte[] Data,
            out UInt32 UpperTime,
            out UInt32 LowerTime);

        /// <summary>
        /// Only a pointer to the first element of Data crosses the boundary, and the array length
        /// is not passed. DataLen is the only size the native side sees, so the array must be at
        /// least DataLen bytes long.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_SendWithoutStruct(
            Byte BoardNo,
            Byte Port,
            Byte Mode,
            UInt32 MsgID,
            Byte RTR,
            Byte DataLen,
            [In, Out]byte[] Data);

        // AccMask bit23~bit31  is use for Rx 11 bits
        // AccMask bit3~bit31  is use for Rx 29 bits
        // AccMask bit0~bit2   use for RTR(bit0) and Data_Byte(bit 1~2)

        // AccCode bit21~bit31  is use for Rx 11 bits
        // AccCode bit1~bit31   is use for Rx 29 bits
        // AccCode bit0         use for RTR

        // Baudrate
        // CAN_BaudKB1000        0x00
        // CAN_BaudKB800         0x01
        // CAN_BaudKB500         0x02
        // CAN_BaudKB250	        0x03
        // CAN_BaudKB125         0x04
        // CAN_BaudKB100         0x05
        // CAN_BaudKB50          0x06
        // CAN_BaudKB20          0x07
        // CAN_BaudKB10          0x08
        // CAN_BaudUserDefine    0x09
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_SJA1000Config(Byte BoardNo, Byte Port, UInt32 AccCode, UInt32 AccMask, Byte BaudRate, Byte BT0, Byte BT1);

        /// <summary>
        /// CM100_EnableSJA1000 and CM100_DisableSJA1000 take the same board and port pair as the
        /// configuration call above them.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_EnableSJA1000(Byte BoardNo, Byte Port);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_DisableSJA1000(Byte BoardNo, Byte Port);

        /// <summary>
        /// The single Data byte is passed by value and nothing is returned except the status.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_DPRAMInttToCM100(Byte BoardNo, Byte Port, Byte Data);

        /// <summary>
        /// The Byte, Word and Dword writers differ only in the width of Data: 1, 2 and 4 bytes.
        /// Address is a UInt16, so it runs from 0 to 65535 for every width.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_DPRAMWriteByte(Byte BoardNo, Byte Port, UInt16 Address, Byte Data);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_DPRAMWriteWord(Byte BoardNo, Byte Port, UInt16 Address, UInt16 Data);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_DPRAMWriteDword(Byte BoardNo, Byte Port, UInt16 Address, UInt32 Data);

        /// <summary>
        /// A byte array is blittable, so the marshaler pins it and passes its address. The native
        /// side sees only that pointer and DataNum, so DataArray must hold at least DataNum bytes.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_DPRAMWriteMultiByte(Byte BoardNo, Byte Port, UInt16 Address, [In, Out]byte[] DataArray, UInt16 DataNum);

        /// <summary>
        /// The readers mirror the writers: the value comes back through an out pointer, and its
        /// width follows the type of Data.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_DPRAMReadByte(Byte BoardNo, Byte Port, UInt16 Address, out Byte Data);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_DPRAMReadWord(Byte BoardNo, Byte Port, UInt16 Address, out UInt16 Data);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_DPRAMReadDword(Byte BoardNo, Byte Port, UInt16 Address, out UInt32 Data);

        /// <summary>
        /// The native code writes straight into the pinned DataArray, so it needs at least DataNum
        /// elements. For example, a 16-byte array with DataNum set to 16 fits exactly, but DataNum
        /// set to 20 does not.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_DPRAMReadMultiByte(Byte BoardNo, Byte Port, UInt16 Address, [In, Out]byte[] DataArray, UInt16 DataNum);

        /// <summary>
        /// Takes a single Data byte and a UInt16 count in place of an array, so no managed buffer
        /// has to be allocated.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_DPRAMMemset(Byte BoardNo, Byte Port, UInt16 Address, Byte Data, UInt16 DataNum);

        // read the exceed DPRam command
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_ReceiveCmd(Byte BoardNo, Byte Port, [In, Out]byte[] DataArray, out UInt16 DataNum);

        // clear the exceed DPRam command
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_ClearReceiveCmd(Byte BoardNo, Byte Port);

        // Send the exceed DPRam command
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_SendCmd(Byte BoardNo, Byte Port, [In, Out]byte[] DataArray, UInt16 DataNum);

        /// <summary>
        /// The marshaler turns the delegate into a native function pointer but does not keep the
        /// delegate alive. The caller must keep a reference to it until CM100_RemoveUserISR is
        /// called, or the garbage collector may reclaim it while the native side still holds the
        /// pointer.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_InstallUserISR(Byte BoardNo, UserISR callback);

        /// <summary>
        /// Takes only the board number, which matches CM100_InstallUserISR, so callbacks are
        /// tracked per board and not per port.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_RemoveUserISR(Byte BoardNo);

        /// <summary>
        /// InttType comes back through an out Byte pointer.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_ReadUserInttType(Byte BoardNo, out Byte InttType);


        /// <summary>
        /// Paired with CM100_EndUserProgram below; both take the same board and port pair.
        /// </summary>
        [DllImport("CM100.dll")]
        public static extern Int16 CM100_RunUserProgram(Byte BoardNo, Byte Port);

        [DllImport("CM100.dll")]
        public static extern Int16 CM100_EndUserProgram(Byte BoardNo, Byte Port);

    } /* end of CM100 */
}
