using System;
using System.Runtime.InteropServices;

namespace PISOCM100_x64
{	
	/// <summary>
	/// Every import in this class returns a short error code from the native library. Zero means
	/// success. The named codes below are private, so callers must compare against the raw numbers.
	/// The library file CM100x64.dll is only looked up on the first call, so a missing file shows
	/// up as a DllNotFoundException at that call and not when the class is first touched. When a
	/// UserISR delegate is passed to CM100_InstallUserISR, the marshaller hands native code a
	/// function pointer, and the garbage collector does not know native code still holds it. The
	/// caller must therefore keep its own reference to the delegate until CM100_RemoveUserISR has
	/// returned. The out parameters of every call hold defined values only when the call returns
	/// zero.
	/// </summary>
	public class CM100 
	{
		// Error Codes
		private const short CM100_NoError = 0;
		/// <summary>
		/// Returned when the native driver itself cannot be reached or used. Any other call that
		/// follows will not reach the card either.
		/// </summary>
		private const short CM100_DriverError = 1;
		/// <summary>
		/// Returned when a board is used before CM100_ActiveBoard has succeeded for it, or after
		/// CM100_CloseBoard. Activate first, then configure, then exchange data.
		/// </summary>
		private const short CM100_ActiveBoardError = 2;
		/// <summary>
		/// Returned for a BoardNo that does not match a board found by the driver. Board numbers
		/// begin with zero.
		/// </summary>
		private const short CM100_BoardNumberError = 3;
		/// <summary>
		/// Returned for any port other than 0. The documented functions in this class accept only
		/// port 0, whatever CM100_GetCardPortNum reports.
		/// </summary>
		private const short CM100_PortNumberError = 4;
		/// <summary>
		/// Returned when CM100_Init cannot set up the CAN module on the card. Treat the board as
		/// unusable until it is reset and initialised again.
		/// </summary>
		private const short CM100_InitError = 7;
		/// <summary>
		/// Returned by the receive calls when no message is waiting in the software buffer. This is
		/// a normal result when polling, and the out values are then not meaningful.
		/// CM100_RxMsgCount can be checked first to avoid it.
		/// </summary>
		private const short CM100_SoftBufferIsEmpty = 21;
		/// <summary>
		/// Returned when the software buffer has no room left. Clearing the buffer with
		/// CM100_ClearSoftBuffer, CM100_ClearTxSoftBuffer or CM100_ClearRxSoftBuffer discards the
		/// messages still waiting in it.
		/// </summary>
		private const short CM100_SoftBufferIsFull = 22;
		/// <summary>
		/// Returned by CM100_IsTxTimeout, and by calls that wait on the card, when the wait runs
		/// out. The outgoing frame may still be pending on the bus.
		/// </summary>
		private const short CM100_TimeOut = 23;
		/// <summary>
		/// Returned by CM100_AddCyclicTxMsg when the cyclic message cannot be set up. In that case
		/// the Handle out value must not be used with the enable, disable, delete or check calls.
		/// </summary>
		private const short CM100_SetCyclicMsgFailure = 24;
		/// <summary>
		/// Returned when a DPRAM address or length falls outside the dual-port memory. For example,
		/// a multi-byte write starting near the end of the range overruns it even if the start
		/// address is valid. Dword addresses must also be multiples of four.
		/// </summary>
		private const short CM100_DpramOverRange = 25;
		/// <summary>
		/// Returned when no command is waiting from the card's firmware. This is a normal result
		/// when polling CM100_ReceiveCmd.
		/// </summary>
		private const short CM100_NoDpramCmd = 26;
		/// <summary>
		/// Returned when a call needs a mode the card is not in. Only the calls listed at
		/// CM100_Check186Mode are allowed in 186 mode, and CM100_Check186Mode reports which mode is
		/// running. CM100_DPRAMInttToCM100 is documented to return 20 in 186 mode, and that value
		/// has no named constant in this class.
		/// </summary>
		private const short CM100_ModeError = 27;
		/// <summary>
		/// Returned when there is no file on the card to act on. The value 30 starts a separate
		/// group of codes for firmware and program storage.
		/// </summary>
		private const short CM100_NoFileInside = 30;
		/// <summary>
		/// Returned when a download to the card does not complete. The card's program memory should
		/// then be treated as not holding the intended content.
		/// </summary>
		private const short CM100_DownloadFailure = 31;
		/// <summary>
		/// Returned when the card's EEPROM content cannot be used.
		/// </summary>
		private const short CM100_EEPROMDamage = 32;
		/// <summary>
		/// Returned when the card has no room left for the data being stored.
		/// </summary>
		private const short CM100_NotEnoughSpace = 33;
		/// <summary>
		/// Returned while a previous download is still in progress. Calls that depend on the
		/// downloaded program must wait until this code is no longer returned.
		/// </summary>
		private const short CM100_StillDownloading = 34;
		/// <summary>
		/// Returned when the board's mode does not allow the request. This is separate from code 27
		/// above, which concerns 186 mode versus user mode.
		/// </summary>
		private const short CM100_BoardModeError = 35;
		/// <summary>
		/// Returned when a call meant for one card type is made on another. The driver counts
		/// CM100, DNM100 and CPM100 boards separately, as the functions below show.
		/// </summary>
		private const short CM100_CardTypeError = 36;

		// User INTT callback fn define
		public delegate void UserISR();

		// DPRAM Command definition
		private const short CAN_COMM_CMD_FROM_CM100 = 0xD1; //209

		//
		//	CM100.DLL FUNCTION
		//

		[DllImport("CM100x64.dll", EntryPoint="CM100_GetDllVersion")]
		public static extern ushort CM100_GetDllVersion();
		
		/// <summary>
		/// Reads the PCI identity values and the interrupt number of a board. The six out
		/// parameters are marshalled as pointers to 32-bit values and hold defined data only on a
		/// zero return. BoardNo is zero-based, like every other BoardNo in this class.
		/// </summary>
		[DllImport("CM100x64.dll", EntryPoint="CM100_GetBoardInf")]
		public static extern short CM100_GetBoardInf(byte BoardNo, out uint dwVID, out uint dwDID, out uint dwSVID, out uint dwSDID, out uint dwSAuxID, out uint dwIrqNo);	
		
		/// <summary>
		/// Unlike most functions in this class, this returns a count and not an error code. It
		/// covers every board the driver sees, of any card type. So it can be larger than the CM100
		/// count alone, for example 3 when two CM100 boards and one DNM100 board are fitted.
		/// </summary>
		[DllImport("CM100x64.dll", EntryPoint="CM100_TotalBoard")]
		public static extern short CM100_TotalBoard();
		/// <summary>
		/// Counts only CM100 boards. BoardCntNo values passed to CM100_GetCM100BoardSwitchNo are
		/// expected to be below this count.
		/// </summary>
		[DllImport("CM100x64.dll", EntryPoint="CM100_TotalCM100Board")]
		public static extern short CM100_TotalCM100Board();
		/// <summary>
		/// Counts only DNM100 boards. BoardCntNo values passed to CM100_GetDNM100BoardSwitchNo are
		/// expected to be below this count.
		/// </summary>
		[DllImport("CM100x64.dll", EntryPoint="CM100_TotalDNM100Board")]
		public static extern short CM100_TotalDNM100Board();
		/// <summary>
		/// Counts only CPM100 boards. BoardCntNo values passed to CM100_GetCPM100BoardSwitchNo are
		/// expected to be below this count.
		/// </summary>
		[DllImport("CM100x64.dll", EntryPoint="CM100_TotalCPM100Board")]
		public static extern short CM100_TotalCPM100Board();

		/// <summary>
		/// Maps a zero-based position among the CM100 boards to the switch number set on that
		/// board. The switch number is an out value and is defined only on a zero return. A
		/// position at or above the count from CM100_TotalCM100Board is expected to fail.
		/// </summary>
		[DllImport("CM100x64.dll", EntryPoint="CM100_GetCM100BoardSwitchNo")]
		public static extern short CM100_GetCM100BoardSwitchNo(byte BoardCntNo, out byte BoardSwitchNo);
		/// <summary>
		/// Same mapping as for CM100 boards, but the position counts only DNM100 boards. The same
		/// position number can therefore name a different physical board here than in the CM100 and
		/// CPM100 variants.
		/// </summary>
		[DllImport("CM100x64.dll", EntryPoint="CM100_GetDNM100BoardSwitchNo")]
		public static extern short CM100_GetDNM100BoardSwitchNo(byte BoardCntNo, out byte BoardSwitchNo);
		/// <summary>
		/// Same mapping again, counting only CPM100 boards. Positions at or above the count from
		/// CM100_TotalCPM100Board are expected to fail.
		/// </summary>
		[DllImport("CM100x64.dll", EntryPoint="CM100_GetCPM100BoardSwitchNo")]
		public static extern short CM100_GetCPM100BoardSwitchNo(byte BoardCntNo, out byte BoardSwitchNo);


		/// <summary>
		/// Reports how many ports the board has. The port-taking calls documented in this class
		/// still accept only port 0 and return code 4 for any other port.
		/// </summary>
		[DllImport("CM100x64.dll", EntryPoint="CM100_GetCardPortNum")]
		public static extern short CM100_GetCardPortNum(byte BoardNo, out byte bGetPortNum);

		/// <summary>
		/// Opens a board for use. It must succeed before the board is reset, initialised,
		/// configured or used for data; otherwise those calls return code 2. Each successful
		/// activation is paired with CM100_CloseBoard.
		/// </summary>
		[DllImport("CM100x64.dll", EntryPoint="CM100_ActiveBoard")]
		public static extern short CM100_ActiveBoard(byte BoardNo);

		/// <summary>
		/// Releases a board opened by CM100_ActiveBoard. Any installed user ISR should be removed
		/// with CM100_RemoveUserISR first, so native code does not keep calling back into a
		/// delegate the caller may then drop. Later calls on this board return code 2 until it is
		/// activated again.
		/// </summary>
		[DllImport("CM100x64.dll", EntryPoint="CM100_CloseBoard")]
		public static extern short CM100_CloseBoard(byte BoardNo);

		/// <summary>
		/// Reports through its return value whether CM100_ActiveBoard is currently in effect for
		/// the board. It does not report the CAN status; CM100_Status does that.
		/// </summary>
		[DllImport("CM100x64.dll", EntryPoint="CM100_BoardIsActive")]
		public static extern short CM100_BoardIsActive(byte BoardNo);

		/// <summary>
		/// Passes the PC's date and time to the board for the given BoardNo. It needs an active
		/// board like the other per-board calls.
		/// </summary>
		[DllImport("CM100x64.dll", EntryPoint="CM100_AdjustDateTime")]
		public static extern short CM100_AdjustDateTime(byte BoardNo);

		//--------------------
		// Initial CAN module and setup parameters on the CM100 card that you plugged in.
		//--------------------
		//	BOOL WINAPI CM100_Init(BYTE BoardNo,BYTE Port);
		//--------------------
		// Parameter				Description
		//  BoardNo        			- (I)	Assigned by the program,
		//                               		begins with zero
		//  Port           			- (I)	This API function allow only port#0
		//                               		Other port# will return error code
		//  Return			   	- (O)	Error code
		//--------------------
		
		[DllImport("CM100x64.dll", EntryPoint="CM100_Reset")]
		public static extern short CM100_Reset(byte BoardNo,byte Port);

        /// <summary>
        /// Sets up the CAN module for the given port and accepts only port 0.
        /// </summary>
        [DllImport("CM100x64.dll", EntryPoint="CM100_Init")]
		public static extern short CM100_Init(byte BoardNo,byte Port);

		/// <summary>
		/// Takes the same BoardNo and Port pair as CM100_Reset and CM100_Init, and accepts only
		/// port 0. After it returns, the CAN set-up done earlier should not be assumed to still be
		/// in effect. Running CM100_Init and the baud rate and filter configuration again restores
		/// a known state.
		/// </summary>
		[DllImport("CM100x64.dll", EntryPoint="CM100_HardwareReset")]
		public static extern short CM100_HardwareReset(byte BoardNo,byte Port);

		//--------------------
		// Check CM100 is in 186 or user mode
		//--------------------
		//	BOOL WINAPI CM100_Check186Mode(BYTE BoardNo,BYTE *Mode);
		//--------------------
		// Parameter			Description
		//  BoardNo        		- (I)	Assigned by the program, begins with zero
		//  Mode           		- (O)	Mode = 1, User Mode is running
		//                                     	= 0, 186 Mode is runnung.
		//                                     	In 186 mode, you can do the following function(s).
		//					 1. CM100_DlMiiFirmware
		//                                       2. CM100MiiActiveBaudRate
		//                                       3. CM100MiiReadBaudRate
		//	                                 4. CM100_DlUserProgram
		//                                       5. DLPIechoDlUserProgram
		//                                       6. CM100_RunUserProgram
		//                                       7. CM100_DPRAMInttToCM100
		//                                       8. CM100_Reset
		//  Return			- (O)	Error code, Returns 0 if run without error
		//--------------------		
		[DllImport("CM100x64.dll", EntryPoint="CM100_Check186Mode")]
		public static extern short CM100_Check186Mode(byte BoardNo, out byte Mode);

		//--------------------
		// 	Get CAN status
		//--------------------
		//	BOOL WINAPI CM100_Status(BYTE BoardNo,BYTE Port,BYTE *bStatus);
		//--------------------
		// Parameter			Description
		//  BoardNo        		- (I)	Assigned by the program,begins with zero
		//  Port           		- (I)	This API function allow only port#0
		//		                        Other port# will return error code
		//  bStatus        		- (O)	Status code returned
		//		bit5 (0x20)	- overrun (Cleared by CM100_ClearDataOverrun)
		//  Return			- (O)	Error code, 0 : No error
		//--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_Status")]
		public static extern short CM100_Status(byte BoardNo, byte Port, out byte bStatus);
		
		//--------------------
		// 	Add Cyclic Tx Msg to Auto Define Queue
		//--------------------
		//	BOOL WINAPI CM100_AddCyclicTxMsg(BYTE BoardNo, BYTE Port, BYTE Mode, 
		//					DWORD MsgID, BYTE RTR, BYTE DataLen, BYTE Data[],
		//					DWORD TimePeriod,DWORD TransmitTimes, BYTE *Handle);
		//--------------------
		// Parameter			Description
		//  BoardNo        		- (I)	Assigned by the program,begins with zero
		//  Port           		- (I)	This API function allow only port#0
		//		                        Other port# will return error code
		//  Mode           		- (I)	The value is 0x00 (11-bit standard format)
		//                                       	0x01 (29-bit extended mode)
		//  MsgID          		- (I)	Cyclic message To be transmitted
		//  RTR            		- (I)	The value is 0x00 (Data Frame)
		//                                       	0x01 (Remote Frame without data bytes)
		//  DataLen        		- (I)	The valid range is from 0 to 8
		//  Data           		- (I)	Size must larger or equal to 8.
		//  TimePeriod          - (I)	Time period between each transmit.
		//								1 ... 65535 ms.
		//  TransmitTimes       - (I)	0     : always transmit until disable this cyclic function
		//        		                n   : after n times tranmsmit, this cyclic function will be disable after n times transmit
		//  Handle         		- (O)	Handle of this cyclic message
		//  Return			   	- (O)	Error code, 0 : No error, 24 = set cycle message failure
		//--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_AddCyclicTxMsg")]
		public static extern short CM100_AddCyclicTxMsg(byte BoardNo, byte Port, byte Mode, 
			uint MsgID, byte RTR, byte DataLen,
			[In, Out] byte[]Data,
			uint TimePeriod, uint TransmitTimes, out byte Handle);

		//--------------------
		// Delete Cyclic Tx Msg From Auto Define Queue
		//--------------------
		//	BOOL WINAPI CM100_DeleteCyclicTxMsg(BYTE BoardNo, BYTE Port, BYTE Handle);
		//--------------------
		// Parameter		Description
		//  BoardNo        		- (I)	Assigned by the program,begins with zero
		//  Port           		- (I)	This API function allow only port#0
		//                               	Other port# will return error code
		//  Handle         		- (I)	Handle of this cyclic message
		//  Return			   	- (O)	Error code, 0 : No error 
		//--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_DeleteCyclicTxMsg")]		
		public static extern short CM100_DeleteCyclicTxMsg(byte BoardNo, byte Port, byte Handle);

		//--------------------
		// 	Enable Cyclic Tx Msg From Auto Define Queue
		//--------------------
		//	BOOL WINAPI CM100_EnableCyclicTxMsg(BYTE BoardNo, BYTE Port, BYTE Handle);
		//--------------------
		// Parameter		Description
		//  BoardNo        		- (I)	Assigned by the program,begins with zero
		//  Port           		- (I)	This API function allow only port#0
		//		                        Other port# will return error code
		//  Handle         		- (I)	Handle of this cyclic message
		//  Return			   	- (O)	Error code, 0 : No error
		//--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_EnableCyclicTxMsg")]
		public static extern short CM100_EnableCyclicTxMsg(byte BoardNo, byte Port, byte Handle);

		//--------------------
		// 	Disable Cyclic Tx Msg From Auto Define Queue
		//--------------------
		//	BOOL WINAPI CM100_DisableCyclicTxMsg(BYTE BoardNo, BYTE Port, BYTE Handle);
		//--------------------
		// Parameter		Description
		//  BoardNo        		- (I)	Assigned by the program,begins with zero
		//  Port           		- (I)	This API function allow only port#0
		//                               	Other port# will return error code
		//  Handle         		- (I)	Handle of this cyclic message
		//  Return			   	- (O)	Error code, 0 : No error
		// ------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_DisableCyclicTxMsg")]
		public static extern short CM100_DisableCyclicTxMsg(byte BoardNo, byte Port, byte Handle);

		//--------------------
		// 	Check Cyclic Tx Msg Rest Msg
		//--------------------
		//	BOOL WINAPI CM100_CheckCyclicTxRestMsg(BYTE BoardNo, BYTE Port, BYTE Handle, DWORD *RestCount);
		//--------------------
		// Parameter		Description
		//  BoardNo        		- (I)	Assigned by the program,begins with zero
		//  Port           		- (I)	This API function allow only port#0
		//                               	Other port# will return error code
		//  Handle         		- (I)	Handle of this cyclic message
		//  RestCount        - (O)	Rest msg number
		//                                       	0   : Still sending
		//                                       	n   : Rest transmit count
		//  Return			   	- (O)	Error code, 0 : No error
		// ------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_CheckCyclicTxRestMsg")]
		public static extern short CM100_CheckCyclicTxRestMsg(byte BoardNo, byte Port, byte Handle, out uint RestCount);

		//--------------------
		// 	Output One Byte Value  by Offset
		//--------------------
		// 	BOOL WINAPI CM100_OutputByte(BYTE BoardNo, BYTE Port, WORD wOffset, BYTE bValue)
		//--------------------
		// Parameter		Description
		//  BoardNo        		- (I)	Assigned by the program,begins with zero
		//  Port           		- (I)	Specify the PCI to CAN interface
		//		                        This API function allows only port#0
		//                               	Other port# will return error code
		//  wOffset        		- (I)	DPRAM byte offset
		//  bValue         		- (I)	Byte value you want to write
		//  Return			   	- (O)	Error code, 0 : No error
		// ------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_OutputByte")]
		public static extern short CM100_OutputByte(byte BoardNo, byte Port, ushort wOffset, byte bValue);

		//--------------------
		// 	Input One Byte Value by Specify Offset
		//--------------------
		//	BOOL WINAPI CM100_InputByte(BYTE BoardNo, BYTE Port, WORD wOffset, BYTE *bValue)
		//--------------------
		// Parameter		Description
		//  BoardNo        		- (I)	Assigned by the program,begins with zero
		//  Port           		- (I)	This API function allow only port#0
		//                               	Other port# will return error code
		//  wOffset        		- (I)	DPRAM byte offset
		//  bValue		        - (O)	Byte value you got
		//  Return			   	- (O)	Error code, 0 : No error
		//--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_InputByte")]
		public static extern short CM100_InputByte(byte BoardNo, byte Port, ushort wOffset, out byte bValue);

		//--------------------
		// 	Check Tx is timeout
		//--------------------
		//	BOOL WINAPI CM100_IsTxTimeout(BYTE BoardNo, BYTE Port, BYTE *bStatus)
		//--------------------
		// Parameter			Description
		//  BoardNo        		- (I)	Assigned by the program,begins with zero
		//  Port           		- (I)	This API function allow only port#0
		//		                        Other port# will return error code
		//  bStatus          		- (O)	0 : No error
		//                                   	1 : Error
		//  Return			   - (O)	Error code, 0 : No error, 23 : Time out
		//--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_IsTxTimeout")]
		public static extern short CM100_IsTxTimeout(byte BoardNo, byte Port, out byte Status);

		//--------------------
		// 	SetSystemMsg
		//--------------------
		//	BOOL WINAPI CM100_SetSystemMsg(BYTE BoardNo, BYTE Port, BYTE Mode)
		//--------------------
		// Parameter			Description
		//  BoardNo        - (I)	Assigned by the program,begins with zero
		//  Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
		//  Mode			       - (I)	0 : CM100_TX_ANY_MSG_RX_NOT_MATCH_INT_INSIDE_DLL_ENABLE
		//                                       	1 : CM100_TX_ANY_MSG_RX_NOT_MATCH_INT_INSIDE_DLL_DISABLE
		//  Return			   - (O)	Error code, 0 : No error
		//--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_SetSystemMsg")]
		public static extern short CM100_SetSystemMsg(byte BoardNo, byte Port, byte Mode);

		//--------------------
		//	Clear Soft buffer
		//--------------------
		//	BOOL WINAPI CM100_ClearSoftBuffer(BYTE BoardNo, BYTE Port);
		//--------------------
		// Parameter			Description
		//  BoardNo        - (I)	Assigned by the program,begins with zero
		//  Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
		//  Return			   - (O)	Error code, 0 : No error
		//--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_ClearSoftBuffer")]
		public static extern short CM100_ClearSoftBuffer(byte BoardNo,byte Port);

		//--------------------
		//	Clear buffer status
		//--------------------
		//	BOOL WINAPI CM100_ClearBufferStatus(BYTE BoardNo, BYTE Port);
		//--------------------
		// Parameter			Description
		//  BoardNo        - (I)	Assigned by the program,begins with zero
		//  Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
		//  Return			   - (O)	Error code, 0 : No error
		//--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_ClearBufferStatus")]
		public static extern short CM100_ClearBufferStatus(byte BoardNo, byte Port);

		//--------------------
		//	Clear Soft transmit buffer
		//--------------------
		//	BOOL WINAPI CM100_ClearTxSoftBuffer(BYTE BoardNo, BYTE Port);
		//--------------------
		// Parameter			Description
		//  BoardNo        - (I)	Assigned by the program,begins with zero
		//  Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
		//  Return			   - (O)	Error code, 0 : No error
		//-------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_ClearTxSoftBuffer")]
		public static extern short CM100_ClearTxSoftBuffer(byte BoardNo, byte Port);

		//--------------------
		// Clear soft receive buffer
		//--------------------
		//	BOOL WINAPI CM100_ClearRxSoftBuffer(BYTE BoardNo, BYTE Port);
		//--------------------
		// Parameter			Description
		//  BoardNo        - (I)	Assigned by the program,begins with zero
		//  Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
		//  Return			   - (O)	Error code, 0 : No error
		//--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_ClearRxSoftBuffer")]
		public static extern short CM100_ClearRxSoftBuffer(byte BoardNo, byte Port);

		//--------------------
		// Clear data over run flag
		//--------------------
		//	BOOL WINAPI CM100_ClearDataOverrun(BYTE BoardNo, BYTE Port);
		//--------------------
		// Parameter			Description
		//  BoardNo        - (I)	Assigned by the program,begins with zero
		//  Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
		//  Return			   - (O)	Error code, 0 : No error
		//--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_ClearDataOverrun")]
		public static extern short CM100_ClearDataOverrun(byte BoardNo, byte Port);

		//--------------------
		// 	config baud rate, bt0, bt1, warning, this API will reset CM100,
		//  this API function will not check if you setup the same value with previous
		//  setup value, it will still download parameter and reset CM100
		//--------------------
		//	BOOL WINAPI CM100_ConfigWithoutStruct(BYTE BoardNo,BYTE Port,DWORD AccCode,DWORD AccMask,
		//	                                      BYTE BaudRate, BYTE BT0, BYTE BT1);
		//--------------------
        // Parameter        Description
        //  BoardNo        - (I)	Assigned by the program,begins with zero
		//  Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
		//  AccCode        - (I)   Acceptance Code
		//  AccMask        - (I)   Acceptance Mask
		//  BaudRate       - (I)   Baud rate:
        //                   		0  = 1Mbps
	    //                   		2  = 800Kbps
        //                          4  = 500Kbps
        //                          6  = 250Kbps
	    //                          9  = 125Kbps
        //                          13 = 50Kbps
        //  BT0            - (I)	Bus Timing Register 0
        //  BT1            - (I)	Bus Timing Register 1
        //  Return		   - (O)	Error code, 0 : No error, return CM100_NoError
		//-------------------

		[DllImport("CM100x64.dll", EntryPoint="CM100_ConfigWithoutStruct")]
		public static extern short CM100_ConfigWithoutStruct(byte BoardNo, byte Port, uint AccCode, uint AccMask, byte BaudRate, byte BT0, byte BT1);

		//--------------------
		//	Check receive buffer rx msg count
		//--------------------
		//	BOOL WINAPI CM100_RxMsgCount(BYTE BoardNo, BYTE Port);
		//--------------------
		// Parameter			Description
		//  BoardNo        - (I)	Assigned by the program,begins with zero
		//  Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
		//  Return			   - (O)	Error code, Buffer message counts
		//--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_RxMsgCount")]
		public static extern short CM100_RxMsgCount(byte BoardNo, byte Port);

		//--------------------
		//	Receive an interpreted CM100 message using structure
		//--------------------
		//	BOOL WINAPI CM100_ReceiveWithoutStruct(BYTE BoardNo,BYTE Port,DWORD *MsgID, BYTE *Mode,
		//	                                       BYTE *RTR, BYTE *DataLen,BYTE *Data,
		//	                                       DWORD *TimeStampUpper, DWORD *TimeStampLower)
		//--------------------
        // Parameter      Description
        //  BoardNo        - (I)	Assigned by the program,begins with zero
		//  Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        //  Mode			- (O)   Mode 
		//                             		   00h = Standard format message(11-bit)
		//                             		   01H = Extended format message(29-bit)
        //  MsgID           - (O)   Message ID
        //  RTR             - (O)   RTR flag: 0 = Date frame.
		//                          		  1 = Remote frame
        //  DataLen         - (O)   Data Length
        //  Data            - (O)   Frame data (array)
        //  TimeStampUpper  - (O)   Receiver time stamp (the upper 32 bits is record time stamp. (Unit : ms)) 
        //  TimeStampLower  - (O)   Receiver time stamp (the lowwer 32 bits is record time stamp, no used in CM100. （Unit : us）)
        //  Return		   - (O)	Error code, 0 : No error
		//-------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_ReceiveWithoutStruct")]
		public static extern short CM100_ReceiveWithoutStruct(byte BoardNo, byte Port, out byte Mode,out uint MsgID, out byte RTR, out byte DataLen, [In, Out]byte[]Data, out uint UpperTime, out uint LowerTime);

		//--------------------
		//	 Receive an interpreted CM100 message using structure
		//--------------------
		//	BOOL WINAPI CM100_ReceiveMultiMsgWithoutStruct(BYTE BoardNo, BYTE Port, DWORD *Count,WORD *Timeout,BYTE *Mode,
		//	                                               DWORD *MsgID,BYTE *RTR, BYTE *DataLen,BYTE *Data,
		//	                                               DWORD *UpperTime,DWORD *LowerTime
		//--------------------
		// Parameter      Description
		//  BoardNo        - (I)	Assigned by the program,begins with zero
		//  Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
		// Count           - (I)   Read Count
		// Timeout         - (O)   Timeout for read receive buffer
		// Mode			    - (O)   Mode 
		//                             		   00h = Standard format message(11-bit)
		//                             		   01H = Extended format message(29-bit)
		// MsgID          - (O)   Message ID
		// RTR            - (O)   RTR flag: 0 = Date frame.
		//                          	 1 = Remote frame
		// DataLen        - (O)   Data Length
		// Data           - (O)   Frame data (array)
		// UpperTime      - (O)   Receive time stamp
		// LowerTime      - (O)   Receive time stamp
		[DllImport("CM100x64.dll", EntryPoint="CM100_ReceiveMultiMsgWithoutStruct")]
		public static extern short CM100_ReceiveMultiMsgWithoutStruct(byte BoardNo, byte Port, uint Cnt,  ushort Timeout, out byte Mode, out uint MsgID, out byte RTR, out byte DataLen, [In, Out] byte[]Data, out uint UpperTime, out uint LowerTime);

		//--------------------
		//	Send an interpreted CM100 message using structure
		//--------------------
		//	short CAN100_SendWithoutStruct(int BoardNo,int Port,DWORD MsgID, BYTE Mode,
		//	                               BYTE RTR, BYTE DataLen,BYTE *Data)
		//--------------------
        // Parameter      Description
        //BoardNo        - (I)	Assigned by the program,begins with zero
		//_Port          - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        //_MsgID         - (I)  Message ID
        //_Mode			 - (I)  Mode 
		//                             		   00h = Standard format message(11-bit)
		//                             		   01H = Extended format message(29-bit)
        //_RTR           - (I)  RTR flag: 0 = Date frame.
		//                                1 = Remote frame
        //_DataLen       - (I)  Data Length
        //_Data          - (I)  Frame data (array)
        //_TimeStamp     - (I)  Receiver time stamp (the upper 32 bits is record time stamp. (Unit : ms)) 
        //Return		 - (O)	Error code, 0 : No error
		//-------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_SendWithoutStruct")]
		public static extern short CM100_SendWithoutStruct(byte BoardNo,byte Port,byte Mode, uint MsgID, byte RTR, byte DataLen, [In, Out] byte[]Data );

		//--------------------
		// 	I/O functions
		//-------------------
		//	BOOL WINAPI SJA1000_Config(BYTE BoardNo,BYTE Port, DWORD AccCode, DWORD AccMask,
		//		                       BYTE BaudRate, BYTE BT0, BYTE BT1);
		//-------------------
        // Parameter      Description
        //  BoardNo        - (I)	Assigned by the program,begins with zero
		//  Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        //AccCode        - (I)  Acceptance Code
        //AccMask        - (I)  Acceptance Mask
        //BaudRate       - (I)  Baud rate:
        //                   		0  = 1Mbps
	    //                   		2  = 800Kbps
        //                          4  = 500Kbps
        //                          6  = 250Kbps
	    //                          9  = 125Kbps
        //                          13 = 50Kbps
        //BT0            - (I)  Bus Timing Register 0
        //BT1            - (I)  Bus Timing Register 1
        //Return         - (O)  Error code, 0: No error
		[DllImport("CM100x64.dll", EntryPoint="CM100_SJA1000Config")]
		public static extern short CM100_SJA1000Config(byte BoardNo, byte Port, uint AccCode, uint AccMask, byte BaudRate, byte BT0, byte BT1);

		//--------------------
		// 	Enable CAN Controller 
		//--------------------
		//	BOOL WINAPI CAN100_EnableSJA1000(BYTE BoardNo, BYTE Port);
		//--------------------
        // Parameter       Description
        // BoardNo        - (I)	Assigned by the program,begins with zero
		// Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        // Return          - (O)  Report estimated error by function.
        //--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_EnableSJA1000")]
		public static extern short CM100_EnableSJA1000(byte BoardNo, byte Port);

		//--------------------
		// 	Disable CAN Controller 
		//--------------------
		//	BOOL WINAPI CAN100_DisableSJA1000(BYTE BoardNo, BYTE Port);
		//--------------------
        // Parameter        Description
        // BoardNo        - (I)	Assigned by the program,begins with zero
		// Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        // Return         - (O)  Report estimated error by function.
        //-------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_DisableSJA1000")]
		public static extern short CM100_DisableSJA1000(byte BoardNo, byte Port);

		//--------------------
		// 	Send inttupt to CM100 use DPRAM register
		//--------------------
		//	BOOL WINAPI CM100_DPRAMInttToCM100(BYTE BoardNo, BYTE Port, BYTE Data);
		//--------------------
        // Parameter      Description
        //BoardNo        - (I)	Assigned by the program,begins with zero
		//Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        //Data			 - (I)  Command value
        //                               Return Value = 20 : CM100 is run in 186Mode.
        //                               Return Value = 0  : No error
        //Return         - (O)  Report estimated error by function
		//-------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_DPRAMInttToCM100")]
		public static extern short CM100_DPRAMInttToCM100(byte BoardNo, byte Port, byte Data);

		//--------------------
		// 	Write byte(s) via DPRAM interface
		//--------------------
		//	BOOL WINAPI CM100_DPRAMWriteByte(BYTE BoardNo, BYTE Port, WORD Address, BYTE Data);
		//--------------------
        // Parameter      Description
        //BoardNo        - (I)	Assigned by the program,begins with zero
		//Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        //Address        - (I)  CM100 DPRAM register address (0x08~1FF). 
        //Data           - (I)  Data to be loaded(8 bits)
        //Return         - (O)  Report estimated error by function
		//--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_DPRAMWriteByte")]
		public static extern short CM100_DPRAMWriteByte(byte BoardNo, byte Port, ushort Address, byte Data);

		//--------------------
		// Write word (16 bits) via DPRAM interface
		//--------------------
		//	BOOL WINAPI CM100_DPRAMWriteWord(BYTE BoardNo, BYTE Port, WORD Address, WORD Data);
		//--------------------
        // Parameter        Description
        // _BoardNo        - (I)	Assigned by the program,begins with zero
		// _Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        // _Address        - (I)  CM100 DPRAM register address
        // _Data           - (I)  Data to be loaded(16bits)
        // Return          - (O)  Report estimated error by function:Error code, 0 : No error
        //--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_DPRAMWriteWord")]
		public static extern short CM100_DPRAMWriteWord(byte BoardNo, byte Port, ushort Address, ushort Data);

		//--------------------
		// 	Write dword (32 bits) via DPRAM interface
		//--------------------
		//	BOOL WINAPI CM100_DPRAMWriteDword(BYTE BoardNo, BYTE Port, WORD Address, DWORD Data);
		//--------------------
        // Parameter     Description
        //_BoardNo      - (I)	Assigned by the program,begins with zero
		//_Port         - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        //_Address      - (I)  CM100 DPRAM register address, must be on multiple of four
        //_Data         - (I)  Data to be loaded(32 bits)
        //Return        - (O)  Error code, 0 : No error
        //-------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_DPRAMWriteDword")]
		public static extern short CM100_DPRAMWriteDword(byte BoardNo, byte Port, ushort Address, uint Data);

		//--------------------
		// 	Write multiple byte(s) via the same DPRAM interface constantly
		//--------------------
		//	BOOL WINAPI CM100_DPRAMWriteMultiByte(BYTE BoardNo, BYTE Port, WORD Address, BYTE *DataArray, WORD DataNum);
		//--------------------
        // Parameter     Description
        //BoardNo        - (I)	Assigned by the program,begins with zero
		//Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        //Address        - (I)  CM100 DPRAM register address
        //DataArray      - (I)  Pointer of source data array to be stored data from
        //DataNum        - (I)  How many byte(s) to be written
        //Return         - (O)  Error code, 0 : No error
        //-------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_DPRAMWriteMultiByte")]
		public static extern short CM100_DPRAMWriteMultiByte(byte BoardNo, byte Port, ushort Address, [In, Out] byte[]DataArray, ushort DataNum);

		//--------------------
		// 	Read byte via DPRAM interface
		//--------------------
		//	BOOL WINAPI CM100_DPRAMReadByte(BYTE BoardNo, BYTE Port, WORD Address, BYTE *Data);
		//--------------------
        // Parameter     Description
        //BoardNo        - (I)	Assigned by the program,begins with zero
		//Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        //Address        - (I)  CM100 DPRAM register address
        //*Data           - (O)  Data read from Memory(8 bits)
        //Return         - (O)  Error code, 0 : No error
        //-------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_DPRAMReadByte")]
		public static extern short CM100_DPRAMReadByte(byte BoardNo, byte Port, ushort Address, out byte Data);

		//--------------------
		// 	Read 16 bits data	via the same DPRAM interface
		//--------------------
		//	BOOL WINAPI CM100_DPRAMReadWord(BYTE BoardNo, BYTE Port, WORD Address, WORD *Data);
		//--------------------
        // Parameter     Description
        //_BoardNo       - (I)	Assigned by the program,begins with zero
		//_Port          - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        //_Address       - (I)  CM100 DPRAM register address
        //_*Data         - (O)  Data read from Memory(16 bits)
        //Return         - (O)  Error code, 0 : No error
        //--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_DPRAMReadWord")]
		public static extern short CM100_DPRAMReadWord(byte BoardNo, byte Port, ushort Address, out ushort Data);

		//--------------------
		// Read 32 bits data via the same DPRAM interface
		//--------------------
		//	BOOL WINAPI CM100_DPRAMReadDword(BYTE BoardNo, BYTE Port, WORD Address, DWORD *Data);
		//--------------------
        // Parameter     Description
        //BoardNo        - (I)	Assigned by the program,begins with zero
		//Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        //Address        - (I)  CM100 DPRAM register address, must be on multiple of four
        //*Data           - (O)  Data read from Memory(32 bits)
        //Return         - (O)  Error code, 0 : No error
        //--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_DPRAMReadDword")]
		public static extern short CM100_DPRAMReadDword(byte BoardNo, byte Port, ushort Address, out uint Data);

		//--------------------
		// 	Read multiple byte(s) via the same DPRAM interface
		//--------------------
		//	BOOL WINAPI CM100_DPRAMReadMultiByte(BYTE BoardNo, BYTE Port, WORD Address, BYTE DataArray[], WORD DataNum);
		//--------------------
        // Parameter     Description
        //BoardNo        - (I)	Assigned by the program,begins with zero
		//Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        //Address        - (I)  CM100 DPRAM register address
        //*DataArray     - (O)  Pointer of destination data array to be stored data to
        //DataNum        - (I)  How many byte(s) to be read
        //Return         - (O)  Error code, 0 : No error
        //--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_DPRAMReadMultiByte")]
		public static extern short CM100_DPRAMReadMultiByte(byte BoardNo, byte Port, ushort Address, [In, Out] byte[] DataArray, ushort DataNum);

		//--------------------
		// Write same data to continuity DPRAM address via DPRAM interface 
		//--------------------
		//	BOOL WINAPI CM100_DPRAMMemset(BYTE BoardNo, BYTE Port, WORD Address, BYTE Data, WORD DataNum);
		//--------------------
        // Parameter     Description
        //BoardNo        - (I)	Assigned by the program,begins with zero
		//Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        //Address        - (I)  CM100 DPRAM register address
        //Data           - (I)  Data to be written from CM100 Dpram(1 byte)
        //DataNum        - (I)  How many byte(s) to be written
        //Return         - (O)  Error code, 0 : No error
        //--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_DPRAMMemset")]
		public static extern short CM100_DPRAMMemset(byte BoardNo, byte Port, ushort Address, byte Data, ushort DataNum);

		//--------------------
		// 	CM100 send command to PC using dpram interface
		//--------------------
		//	WINAPI CM100_ReceiveCmd(BYTE BoardNo, BYTE Port, BYTE *DataArray, WORD *DataNum);
		//--------------------
        // Parameter      Description
        //BoardNo        - (I)	Assigned by the program,begins with zero
		//Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        //DataArray      - (O)  Pointer of destination data array to be stored data to. Max length is 31 byte.
        //DataNum        - (O)  How many byte(s) to be read
        //Return         - (O)  Error code, 0 : No error
        //--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_ReceiveCmd")]
		public static extern short CM100_ReceiveCmd(byte BoardNo, byte Port, [In, Out] byte[] DataArray, out ushort DataNum );

		//--------------------
		//  Clear the dpram received command pointer to none
		//--------------------
		//	BOOL WINAPI CM100_ClearReceiveCmd(BYTE BoardNo, BYTE Port);
		//--------------------
        // Parameter      Description
        //BoardNo        - (I)	Assigned by the program,begins with zero
		//Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        //Return         - (O)  Error code, 0 : No error
        //--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_ClearReceiveCmd")]
		public static extern short CM100_ClearReceiveCmd(byte BoardNo, byte Port);

		//--------------------
		// 	WINAPI CM100_SendCmd(BYTE BoardNo, BYTE Port, BYTE *DataArray, UINT DataNum);
		//--------------------
		//	Send PC command to CM100 using dpram interface
		//--------------------
        // Parameter      Description
        //BoardNo        - (I)	Assigned by the program,begins with zero
		//Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        //*DataArray     - (I)  Pointer of data to be sent to CM100, the PC DPRAM Memory address is 0x320~0x33E.
        //DataNum        - (I)  How many byte(s) to be send to CM100. The max value is 31
        //Return         - (O)  Error code, 0 : No error
        //--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_SendCmd")]
		public static extern short CM100_SendCmd(byte BoardNo, byte Port, [In, Out] byte[] DataArray, ushort DataNum);

		//--------------------
		// 	Install user(PC) defined interrupt service routine
		//--------------------
		//	BOOL WINAPI CM100_InstallUserISR(BYTE BoardNo, void *callback);
		//--------------------
        // Parameter     Description
        //BoardNo        - (I)	Assigned by the program,begins with zero
        //*callback      - (I)  Pointer of ISR routine
        //Return         - (O)  Error code, 0 : No error
        //--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_InstallUserISR")]
		public static extern short CM100_InstallUserISR(byte BoardNo, UserISR callback);

		//--------------------
		// 	Remove the ISR defined by user
		//--------------------
		//	BOOL WINAPI CM100_RemoveUserISR(BYTE BoardNo);
		//--------------------
        // Parameter      Description
        //BoardNo        - (I)	Assigned by the program,begins with zero
        //Return         - (O)  Error code, 0 : No error
        //--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_RemoveUserISR")]
		public static extern short CM100_RemoveUserISR(byte BoardNo);

		//--------------------
		// 	Read User Intt Type
		//-------------------
		//	BOOL WINAPI CM100_ReadUserInttType(BYTE BoardNo, BYTE *InttType);
		//--------------------
        // Parameter      Description
        //BoardNo        - (I)	Assigned by the program,begins with zero
		//Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        //*InttType      - (I)  Get user type value,use to configure user's destination API in the combined operation using the INT_TYPEx by user. 
        //                      	for example, he trigger value is 0x109，it means INT_TYPE1=0x01, INT_TYPE2=0x09. This field for reference to use the destination API.
		//						Note: if the firmware is DI/DO, it return the real inttnumber. like this 0x80,0x81,0x84,0x88,0x90 ....
        //Return         - (O)  Error code, 0 : No error
        //-------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_ReadUserInttType")]
		public static extern short CM100_ReadUserInttType(byte BoardNo, out byte InttType);

		//--------------------
		// 	Run user program ***** STRONG WARNING : please check user mode is enabled on this card, or it raise severe fault!! 
		//--------------------
		//	BOOL WINAPI CM100_RunUserProgram(BYTE BoardNo, BYTE Port);
		//--------------------
        // Parameter      Description
        //BoardNo        - (I)	Assigned by the program,begins with zero
		//Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        //Return         - (O)  Error code, 0 : No error
        //-------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_RunUserProgram")]
		public static extern short CM100_RunUserProgram(byte BoardNo, byte Port);

		//--------------------
		// 	Stop user program 
		//--------------------
		//	BOOL WINAPI CM100_EndUserProgram(BYTE BoardNo, BYTE Port);
		//--------------------
        // Parameter      Description
        //BoardNo        - (I)	Assigned by the program,begins with zero
		//Port           - (I)	This API function allow only port#0
		//                               	Other port# will return error code
        //Return         - (O)  Error code, 0 : No error
        //--------------------
		[DllImport("CM100x64.dll", EntryPoint="CM100_EndUserProgram")]
		public static extern short CM100_EndUserProgram(byte BoardNo, byte Port);
	}	
}
