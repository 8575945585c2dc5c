// Tests of both libraries, through the stand-in for the driver and the cards (stubs/).
// PISOCM100Net.Tests compiles this file with CM100_32 to run it against the 32-bit library.
#if CM100_32
using CM100 = PISOCM100_Net.CM100;
#else
using CM100 = PISOCM100_x64.CM100;
#endif
using System;
using System.Diagnostics;
using System.Threading;
using Xunit;

// The stand-in's cards are process-wide: one test at a time, each leaving every board closed.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CM100Tests : IDisposable
{
    // Kept in a field while installed, so the collector leaves it to the driver.
    private CM100.UserISR isr;

    public void Dispose()
    {
        CM100.CM100_CloseBoard(0);
        CM100.CM100_CloseBoard(1);
    }

    private static void Open(params byte[] boards)
    {
        foreach (byte b in boards)
            Assert.Equal(0, CM100.CM100_ActiveBoard(b));
    }

    private static uint[] BoardInf(byte b)
    {
        uint vid, did, svid, sdid, saux, irq;
        Assert.Equal(0, CM100.CM100_GetBoardInf(b, out vid, out did, out svid, out sdid, out saux, out irq));
        return new[] { vid, did, svid, sdid, saux, irq };
    }

    // Both CM100 boards on the bus at one baud rate, accepting every frame.
    private static void Bus()
    {
        Open(0, 1);
        foreach (byte b in new byte[] { 0, 1 })
        {
            Assert.Equal(0, CM100.CM100_ConfigWithoutStruct(b, 0, 0, 0xFFFFFFFF, 2, 0, 0));
            Assert.Equal(0, CM100.CM100_EnableSJA1000(b, 0));
        }
    }

    private static void Send(byte b, byte mode, uint id, params byte[] data)
    {
        Assert.Equal(0, CM100.CM100_SendWithoutStruct(b, 0, mode, id, 0, (byte)data.Length, data));
    }

    private static (byte Mode, uint Id, byte Rtr, byte[] Data, uint Time) Receive(byte b)
    {
        byte mode, rtr, len;
        uint id, upper, lower;
        var data = new byte[8];
        Assert.Equal(0, CM100.CM100_ReceiveWithoutStruct(b, 0, out mode, out id, out rtr, out len, data, out upper, out lower));
        Assert.Equal(0u, lower);
        return (mode, id, rtr, data[..len], upper);
    }

    // Sends from board 0 and tells whether board 1 got it and board 0's time-out flag.
    private static (bool Received, byte TimeoutStatus, short TimeoutResult) Try(byte mode, uint id)
    {
        byte status;
        CM100.CM100_ClearRxSoftBuffer(1, 0);
        Send(0, mode, id, 1);
        short result = CM100.CM100_IsTxTimeout(0, 0, out status);
        return (CM100.CM100_RxMsgCount(1, 0) == 1, status, result);
    }

    private static void WaitFor(Func<bool> done)
    {
        var until = DateTime.UtcNow.AddSeconds(3);
        while (!done() && DateTime.UtcNow < until)
            Thread.Sleep(5);
        Assert.True(done());
    }

    // ---- what a caller does ----

    [Fact]
    public void Discovery_CountsBoardsByType_MapsPositions_ReadsBoards()
    {
        byte sw, ports;
        Assert.NotEqual(0, CM100.CM100_GetDllVersion());
        Assert.Equal(4, CM100.CM100_TotalBoard());
        Assert.Equal(2, CM100.CM100_TotalCM100Board());
        Assert.Equal(1, CM100.CM100_TotalDNM100Board());
        Assert.Equal(1, CM100.CM100_TotalCPM100Board());
        Assert.Equal(0, CM100.CM100_GetCM100BoardSwitchNo(1, out sw));
        Assert.Equal(1, sw);
        Assert.Equal(0, CM100.CM100_GetDNM100BoardSwitchNo(0, out sw));
        Assert.Equal(2, sw);
        Assert.Equal(0, CM100.CM100_GetCPM100BoardSwitchNo(0, out sw));
        Assert.Equal(3, sw);
        Assert.All(BoardInf(0), v => Assert.NotEqual(0u, v));
        Assert.NotEqual(BoardInf(0)[5], BoardInf(3)[5]);
        Assert.NotEqual(BoardInf(0), BoardInf(1));
        Assert.Equal(0, CM100.CM100_GetCardPortNum(3, out ports));
        Assert.Equal(1, ports);
    }

    [Fact]
    public void OpenAndClose_TwoBoards()
    {
        Open(0, 1);
        Assert.Equal(1, CM100.CM100_BoardIsActive(0));
        Assert.Equal(1, CM100.CM100_BoardIsActive(1));
        Assert.Equal(0, CM100.CM100_CloseBoard(0));
        Assert.Equal(0, CM100.CM100_BoardIsActive(0));
        Assert.Equal(1, CM100.CM100_BoardIsActive(1));
        Assert.Equal(0, CM100.CM100_CloseBoard(1));
        Assert.Equal(0, CM100.CM100_BoardIsActive(1));
    }

    [Fact]
    public void DpramAccess_WritesAndReadsEachWidth_OnTwoBoards()
    {
        Open(0, 1);
        byte b;
        ushort w;
        uint d;
        byte[] run = { 1, 2, 3, 4, 5 }, back = new byte[6];
        Assert.Equal(0, CM100.CM100_DPRAMWriteByte(0, 0, 0x10, 0xA5));
        Assert.Equal(0, CM100.CM100_DPRAMWriteWord(0, 0, 0x12, 0x1234));
        Assert.Equal(0, CM100.CM100_DPRAMWriteDword(0, 0, 0x14, 0xDEADBEEF));
        Assert.Equal(0, CM100.CM100_DPRAMWriteMultiByte(0, 0, 0x7FB, run, 5));
        Assert.Equal(0, CM100.CM100_DPRAMMemset(1, 0, 0x10, 0x5A, 8));
        Assert.Equal(0, CM100.CM100_OutputByte(1, 0, 0x20, 0x77));

        Assert.Equal(0, CM100.CM100_DPRAMReadByte(0, 0, 0x10, out b));
        Assert.Equal(0xA5, b);
        Assert.Equal(0, CM100.CM100_DPRAMReadWord(0, 0, 0x12, out w));
        Assert.Equal(0x1234, w);
        Assert.Equal(0, CM100.CM100_DPRAMReadDword(0, 0, 0x14, out d));
        Assert.Equal(0xDEADBEEF, d);
        Assert.Equal(0, CM100.CM100_DPRAMReadMultiByte(0, 0, 0x12, back, 6));
        Assert.Equal(new byte[] { 0x34, 0x12, 0xEF, 0xBE, 0xAD, 0xDE }, back);
        Assert.Equal(0, CM100.CM100_DPRAMReadMultiByte(0, 0, 0x7FB, back, 5));
        Assert.Equal(run, back[..5]);
        Assert.Equal(0, CM100.CM100_InputByte(0, 0, 0x10, out b));
        Assert.Equal(0xA5, b);

        Assert.Equal(0, CM100.CM100_DPRAMReadDword(1, 0, 0x14, out d));
        Assert.Equal(0x5A5A5A5Au, d);
        Assert.Equal(0, CM100.CM100_DPRAMReadByte(1, 0, 0x20, out b));
        Assert.Equal(0x77, b);
    }

    [Fact]
    public void DpramCommands_SentCommandLandsAt0x320_AndIsEchoedUntilCleared()
    {
        Open(0);
        byte[] cmd = { 0x11, 0x22, 0x33 }, dpram = new byte[3], got = new byte[31];
        ushort n;
        Assert.Equal(0, CM100.CM100_SendCmd(0, 0, cmd, 3));
        Assert.Equal(0, CM100.CM100_DPRAMReadMultiByte(0, 0, 0x320, dpram, 3));
        Assert.Equal(cmd, dpram);
        Assert.Equal(0, CM100.CM100_ReceiveCmd(0, 0, got, out n));
        Assert.Equal(3, n);
        Assert.Equal(cmd, got[..3]);
        Assert.Equal(0, CM100.CM100_ClearReceiveCmd(0, 0));
        Assert.Equal(26, CM100.CM100_ReceiveCmd(0, 0, got, out n));
    }

    [Fact]
    public void UserInterrupt_CallsIsrWithEachType_UntilRemoved()
    {
        Open(0);
        byte seen = 0;
        using var fired = new AutoResetEvent(false);
        isr = () => { CM100.CM100_ReadUserInttType(0, out seen); fired.Set(); };
        Assert.Equal(0, CM100.CM100_InstallUserISR(0, isr));
        foreach (byte type in new byte[] { 0x42, 0x17 })
        {
            Assert.Equal(0, CM100.CM100_DPRAMInttToCM100(0, 0, type));
            Assert.True(fired.WaitOne(2000));
            Assert.Equal(type, seen);
        }
        Assert.Equal(0, CM100.CM100_RemoveUserISR(0));
        Assert.Equal(0, CM100.CM100_DPRAMInttToCM100(0, 0, 0x55));
        Assert.False(fired.WaitOne(100));
    }

    [Fact]
    public void UserProgram_EndsAndRunsPerBoard()
    {
        Open(0, 1);
        byte mode;
        Assert.Equal(0, CM100.CM100_Check186Mode(0, out mode));
        Assert.Equal(1, mode);
        Assert.Equal(0, CM100.CM100_EndUserProgram(0, 0));
        Assert.Equal(0, CM100.CM100_Check186Mode(0, out mode));
        Assert.Equal(0, mode);
        Assert.Equal(0, CM100.CM100_Check186Mode(1, out mode));
        Assert.Equal(1, mode);
        Assert.Equal(0, CM100.CM100_RunUserProgram(0, 0));
        Assert.Equal(0, CM100.CM100_Check186Mode(0, out mode));
        Assert.Equal(1, mode);
    }

    [Fact]
    public void BoardControl_ResetsEmptyTheBuffer_ClockFollowsThePc_HardwareResetNeedsNewConfig()
    {
        Bus();
        byte status;
        Send(0, 0, 0x101, 1);
        Send(0, 0, 0x102, 2);
        Assert.Equal(0, CM100.CM100_Reset(1, 0));
        Assert.Equal(0, CM100.CM100_RxMsgCount(1, 0));
        Send(0, 0, 0x103, 3);
        Assert.Equal(0, CM100.CM100_Init(1, 0));
        Assert.Equal(0, CM100.CM100_RxMsgCount(1, 0));
        Assert.Equal(0, CM100.CM100_AdjustDateTime(1));
        Send(0, 0, 0x104, 4);
        double now = DateTime.Now.TimeOfDay.TotalMilliseconds;
        Assert.InRange(Receive(1).Time, now - 2000, now + 2000);
        Assert.Equal(0, CM100.CM100_Status(1, 0, out status));
        Assert.Equal(0, status);
        Assert.Equal(0, CM100.CM100_HardwareReset(1, 0));
        Assert.Equal(0, CM100.CM100_ConfigWithoutStruct(1, 0, 0, 0xFFFFFFFF, 2, 0, 0));
        Assert.Equal(0, CM100.CM100_EnableSJA1000(1, 0));
        Send(0, 0, 0x105, 5);
        Assert.Equal(0x105u, Receive(1).Id);
    }

    [Fact]
    public void CanConfiguration_BothConfigCalls_OnAndOffTheBus()
    {
        Open(0, 1);
        Assert.Equal(0, CM100.CM100_SJA1000Config(0, 0, 0, 0xFFFFFFFF, 4, 0x00, 0x1C));
        Assert.Equal(0, CM100.CM100_ConfigWithoutStruct(1, 0, 0, 0xFFFFFFFF, 4, 0x00, 0x1C));
        Assert.Equal(0, CM100.CM100_EnableSJA1000(0, 0));
        Assert.Equal(0, CM100.CM100_EnableSJA1000(1, 0));
        Assert.Equal(0, CM100.CM100_SetSystemMsg(0, 0, 1));
        Assert.Equal((true, (byte)0, (short)0), Try(0, 0x321));
        Assert.Equal((true, (byte)0, (short)0), Try(1, 0x12345));
        Assert.Equal(0, CM100.CM100_DisableSJA1000(0, 0));
        Assert.Equal((false, (byte)1, (short)23), Try(0, 0x321));
    }

    [Fact]
    public void SendAndReceive_11And29BitDataAndRemoteFrames_WaitingForMore()
    {
        var clock = Stopwatch.StartNew();
        Bus();
        byte status, mode, rtr, len;
        uint id, upper, lower;
        var data = new byte[8];
        Send(0, 0, 0x123, 1, 2, 3);
        Send(0, 1, 0x1ABCDEF0, 1, 2, 3, 4, 5, 6, 7, 8);
        Assert.Equal(0, CM100.CM100_SendWithoutStruct(0, 0, 0, 0x7FF, 1, 0, new byte[8]));
        Assert.Equal(0, CM100.CM100_IsTxTimeout(0, 0, out status));
        Assert.Equal(0, status);
        Assert.Equal(3, CM100.CM100_RxMsgCount(1, 0));

        var first = Receive(1);
        Assert.Equal(0, first.Mode);
        Assert.Equal(0x123u, first.Id);
        Assert.Equal(0, first.Rtr);
        Assert.Equal(new byte[] { 1, 2, 3 }, first.Data);
        Assert.InRange(first.Time, 0u, (uint)clock.ElapsedMilliseconds + 1);
        var second = Receive(1);
        Assert.Equal(1, second.Mode);
        Assert.Equal(0x1ABCDEF0u, second.Id);
        Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, second.Data);
        Assert.InRange(second.Time, first.Time, (uint)clock.ElapsedMilliseconds + 1);
        Assert.Equal(0, CM100.CM100_ReceiveMultiMsgWithoutStruct(1, 0, 1, 100, out mode, out id, out rtr, out len, data, out upper, out lower));
        Assert.Equal((0, 0x7FFu, 1, 0), (mode, id, rtr, len));

        var later = new Thread(() => { Thread.Sleep(30); CM100.CM100_SendWithoutStruct(0, 0, 0, 0x55, 0, 0, new byte[8]); });
        later.Start();
        Assert.Equal(0, CM100.CM100_ReceiveMultiMsgWithoutStruct(1, 0, 1, 2000, out mode, out id, out rtr, out len, data, out upper, out lower));
        Assert.Equal(0x55u, id);
        later.Join();
    }

    [Fact]
    public void SoftBuffers_ClearCallsEmptyTheReceiveBuffer()
    {
        Bus();
        Send(0, 0, 1, 1);
        Send(0, 0, 2, 2);
        Assert.Equal(0, CM100.CM100_ClearRxSoftBuffer(1, 0));
        Assert.Equal(0, CM100.CM100_RxMsgCount(1, 0));
        Send(0, 0, 3, 3);
        Assert.Equal(0, CM100.CM100_ClearSoftBuffer(1, 0));
        Assert.Equal(0, CM100.CM100_RxMsgCount(1, 0));
        Assert.Equal(0, CM100.CM100_ClearTxSoftBuffer(0, 0));
        Send(0, 0, 4, 4);
        Assert.Equal(4u, Receive(1).Id);
    }

    [Fact]
    public void CyclicTransmission_SendsEveryPeriod_LimitedAndEndless()
    {
        Bus();
        byte endless, twice;
        uint rest;
        Assert.Equal(0, CM100.CM100_AddCyclicTxMsg(0, 0, 0, 0x201, 0, 2, new byte[] { 7, 8 }, 10, 0, out endless));
        Assert.Equal(0, CM100.CM100_AddCyclicTxMsg(0, 0, 1, 0x1F000001, 0, 1, new byte[] { 9 }, 10, 2, out twice));
        Assert.NotEqual(endless, twice);
        Assert.Equal(0, CM100.CM100_CheckCyclicTxRestMsg(0, 0, twice, out rest));
        Assert.Equal(2u, rest);
        Assert.Equal(0, CM100.CM100_EnableCyclicTxMsg(0, 0, endless));
        Assert.Equal(0, CM100.CM100_EnableCyclicTxMsg(0, 0, twice));
        WaitFor(() => CM100.CM100_CheckCyclicTxRestMsg(0, 0, twice, out rest) == 0 && rest == 0
                      && CM100.CM100_RxMsgCount(1, 0) >= 5);
        Assert.Equal(0, CM100.CM100_DisableCyclicTxMsg(0, 0, endless));
        short count = CM100.CM100_RxMsgCount(1, 0);
        Thread.Sleep(40);
        Assert.Equal(count, CM100.CM100_RxMsgCount(1, 0));
        Assert.Equal(0, CM100.CM100_CheckCyclicTxRestMsg(0, 0, endless, out rest));
        Assert.Equal(0u, rest);

        int limited = 0;
        while (CM100.CM100_RxMsgCount(1, 0) > 0)
        {
            var f = Receive(1);
            if (f.Mode == 1)
                limited++;
            else
                Assert.Equal(new byte[] { 7, 8 }, f.Data);
        }
        Assert.Equal(2, limited);
        Assert.Equal(0, CM100.CM100_DeleteCyclicTxMsg(0, 0, endless));
        Assert.Equal(0, CM100.CM100_DeleteCyclicTxMsg(0, 0, twice));
    }

    // ---- the rules the jobs rest on ----

    [Fact]
    public void BoardErrors_UnknownBoard_WrongCardType_WrongPort_NotActive()
    {
        byte b;
        uint v;
        Assert.Equal(3, CM100.CM100_GetCM100BoardSwitchNo(2, out b));
        Assert.Equal(3, CM100.CM100_GetCPM100BoardSwitchNo(1, out b));
        Assert.Equal(3, CM100.CM100_GetBoardInf(4, out v, out v, out v, out v, out v, out v));
        Assert.Equal(3, CM100.CM100_ActiveBoard(9));
        Assert.Equal(3, CM100.CM100_DPRAMReadByte(9, 0, 0, out b));
        Assert.Equal(36, CM100.CM100_ActiveBoard(2));
        Assert.Equal(36, CM100.CM100_ActiveBoard(3));
        Assert.Equal(2, CM100.CM100_DPRAMReadByte(0, 0, 0, out b));
        Open(0);
        Assert.Equal(2, CM100.CM100_ActiveBoard(0));
        Assert.Equal(4, CM100.CM100_DPRAMReadByte(0, 1, 0, out b));
        Assert.Equal(4, CM100.CM100_Reset(0, 1));
        Assert.Equal(0, CM100.CM100_CloseBoard(0));
        Assert.Equal(2, CM100.CM100_CloseBoard(0));
        Assert.Equal(2, CM100.CM100_Check186Mode(0, out b));
    }

    [Fact]
    public void DpramErrors_PastTheEnd_MisalignedDword_WriteNothing()
    {
        Open(0);
        byte b;
        uint d;
        Assert.Equal(0, CM100.CM100_DPRAMWriteByte(0, 0, 0x7FF, 0x99));
        Assert.Equal(25, CM100.CM100_DPRAMWriteByte(0, 0, 0x800, 1));
        Assert.Equal(25, CM100.CM100_DPRAMWriteWord(0, 0, 0x7FF, 0x0102));
        Assert.Equal(25, CM100.CM100_DPRAMWriteMultiByte(0, 0, 0x7FE, new byte[] { 1, 2, 3 }, 3));
        Assert.Equal(25, CM100.CM100_DPRAMMemset(0, 0, 0x7F0, 1, 17));
        Assert.Equal(25, CM100.CM100_InputByte(0, 0, 0x800, out b));
        Assert.Equal(0, CM100.CM100_DPRAMReadByte(0, 0, 0x7FF, out b));
        Assert.Equal(0x99, b);
        Assert.Equal(0, CM100.CM100_DPRAMWriteDword(0, 0, 0x7FC, 0x01020304));
        Assert.Equal(25, CM100.CM100_DPRAMWriteDword(0, 0, 0x102, 1));
        Assert.Equal(25, CM100.CM100_DPRAMReadDword(0, 0, 0x102, out d));
    }

    [Fact]
    public void CommandErrors_NoneWaiting_TooLong()
    {
        Open(0);
        ushort n;
        Assert.Equal(26, CM100.CM100_ReceiveCmd(0, 0, new byte[31], out n));
        Assert.Equal(25, CM100.CM100_SendCmd(0, 0, new byte[32], 32));
        Assert.Equal(26, CM100.CM100_ReceiveCmd(0, 0, new byte[31], out n));
    }

    [Fact]
    public void In186Mode_CanAndCommandCallsFail_DpramAndResetWork()
    {
        Open(0);
        byte b;
        ushort n;
        Assert.Equal(0, CM100.CM100_EndUserProgram(0, 0));
        Assert.Equal(27, CM100.CM100_SendCmd(0, 0, new byte[] { 1 }, 1));
        Assert.Equal(27, CM100.CM100_ReceiveCmd(0, 0, new byte[31], out n));
        Assert.Equal(27, CM100.CM100_Init(0, 0));
        Assert.Equal(27, CM100.CM100_SendWithoutStruct(0, 0, 0, 0x100, 0, 1, new byte[8]));
        Assert.Equal(20, CM100.CM100_DPRAMInttToCM100(0, 0, 1));
        Assert.Equal(0, CM100.CM100_Reset(0, 0));
        Assert.Equal(0, CM100.CM100_DPRAMWriteByte(0, 0, 0x40, 7));
        Assert.Equal(0, CM100.CM100_DPRAMReadByte(0, 0, 0x40, out b));
        Assert.Equal(7, b);
        Assert.Equal(0, CM100.CM100_RunUserProgram(0, 0));
        Assert.Equal(0, CM100.CM100_SendCmd(0, 0, new byte[] { 1 }, 1));
    }

    [Fact]
    public void AcceptanceFilter_PassesMatchingIdsOnly_11And29Bit()
    {
        Bus();
        Assert.Equal(0, CM100.CM100_ConfigWithoutStruct(1, 0, 0x123u << 21, 0x001FFFFF, 2, 0, 0));
        Assert.True(Try(0, 0x123).Received);
        Assert.False(Try(0, 0x124).Received);
        Assert.Equal(0, CM100.CM100_ConfigWithoutStruct(1, 0, 0x1ABCDEF0u << 3, 0x00000017, 2, 0, 0));
        Assert.True(Try(1, 0x1ABCDEF0).Received);
        Assert.True(Try(1, 0x1ABCDEF2).Received);
        Assert.False(Try(1, 0x1ABCDEF1).Received);
    }

    [Fact]
    public void NoReceiver_OtherBaudRate_OffTheBus_AfterHardwareReset_TimesOut()
    {
        var unanswered = (false, (byte)1, (short)23);
        Bus();
        Assert.Equal(0, CM100.CM100_ConfigWithoutStruct(1, 0, 0, 0xFFFFFFFF, 3, 0, 0));
        Assert.Equal(unanswered, Try(0, 0x10));
        Assert.Equal(0, CM100.CM100_ConfigWithoutStruct(1, 0, 0, 0xFFFFFFFF, 2, 0, 0));
        Assert.Equal((true, (byte)0, (short)0), Try(0, 0x10));
        Assert.Equal(0, CM100.CM100_DisableSJA1000(1, 0));
        Assert.Equal(unanswered, Try(0, 0x10));
        Assert.Equal(0, CM100.CM100_HardwareReset(1, 0));
        Assert.Equal(0, CM100.CM100_EnableSJA1000(1, 0));
        Assert.Equal(unanswered, Try(0, 0x10));
    }

    [Fact]
    public void ReceiveErrors_EmptyBuffer_WaitTimesOut()
    {
        Bus();
        byte mode, rtr, len;
        uint id, upper, lower;
        var data = new byte[8];
        Assert.Equal(21, CM100.CM100_ReceiveWithoutStruct(1, 0, out mode, out id, out rtr, out len, data, out upper, out lower));
        Send(0, 0, 0x10, 1);
        var clock = Stopwatch.StartNew();
        Assert.Equal(23, CM100.CM100_ReceiveMultiMsgWithoutStruct(1, 0, 2, 30, out mode, out id, out rtr, out len, data, out upper, out lower));
        Assert.InRange(clock.ElapsedMilliseconds, 25, 2000);
        Assert.Equal(1, CM100.CM100_RxMsgCount(1, 0));
    }

    [Fact]
    public void Overrun_FullBufferLosesNewFrames_SetsBit5_UntilCleared()
    {
        Bus();
        byte status;
        for (uint id = 0; id <= 256; id++)
            Send(0, 0, id, 1);
        Assert.Equal(256, CM100.CM100_RxMsgCount(1, 0));
        Assert.Equal(0, CM100.CM100_Status(1, 0, out status));
        Assert.Equal(0x20, status & 0x20);
        Assert.Equal(0, CM100.CM100_ClearDataOverrun(1, 0));
        Assert.Equal(0, CM100.CM100_Status(1, 0, out status));
        Assert.Equal(0, status);
        Send(0, 0, 0x400, 1);
        Assert.Equal(0, CM100.CM100_Status(1, 0, out status));
        Assert.Equal(0x20, status & 0x20);
        Assert.Equal(0, CM100.CM100_ClearBufferStatus(1, 0));
        Assert.Equal(0, CM100.CM100_Status(1, 0, out status));
        Assert.Equal(0, status);
        Assert.Equal(0u, Receive(1).Id);
    }

    [Fact]
    public void CyclicErrors_BadPeriod_UnknownOrDeletedHandle()
    {
        Bus();
        byte h;
        uint rest;
        var data = new byte[8];
        Assert.Equal(24, CM100.CM100_AddCyclicTxMsg(0, 0, 0, 1, 0, 1, data, 0, 0, out h));
        Assert.Equal(24, CM100.CM100_AddCyclicTxMsg(0, 0, 0, 1, 0, 1, data, 65536, 0, out h));
        Assert.Equal(0, CM100.CM100_AddCyclicTxMsg(0, 0, 0, 1, 0, 1, data, 65535, 1, out h));
        Assert.Equal(0, CM100.CM100_DeleteCyclicTxMsg(0, 0, h));
        Assert.Equal(24, CM100.CM100_EnableCyclicTxMsg(0, 0, h));
        Assert.Equal(24, CM100.CM100_DisableCyclicTxMsg(0, 0, h));
        Assert.Equal(24, CM100.CM100_CheckCyclicTxRestMsg(0, 0, h, out rest));
        Assert.Equal(24, CM100.CM100_DeleteCyclicTxMsg(0, 0, h));
        Assert.Equal(24, CM100.CM100_EnableCyclicTxMsg(0, 0, 200));
    }
}
