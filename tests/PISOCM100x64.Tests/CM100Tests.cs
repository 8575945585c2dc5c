// The jobs of both libraries, through the stand-in for the driver and the cards (stubs/).
// PISOCM100Net.Tests compiles this file with CM100_32 to run it against the 32-bit library.
#if CM100_32
using CM100 = PISOCM100_Net.CM100;
#else
using CM100 = PISOCM100_x64.CM100;
#endif
using System;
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

    // ---- the jobs ----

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
}
