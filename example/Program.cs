// A short use of the CM100 library: the boards found, two boards on one CAN bus, a few frames sent
// from board 0 and read on board 1, and a few DPRAM bytes. Each call returns an error code, 0 = success.
#if CM100_32
using CM100 = PISOCM100_Net.CM100;
#else
using CM100 = PISOCM100_x64.CM100;
#endif
using System;

static class Program
{
    delegate short SwitchNoCall(byte BoardCntNo, out byte BoardSwitchNo);

    static int errors;

    // Prints a call's error code when it is not 0.
    static short Check(string call, short err)
    {
        if (err != 0)
        {
            Console.WriteLine($"{call} returned error {err}");
            errors++;
        }
        return err;
    }

    static void ListBoards(string type, short total, SwitchNoCall switchNo)
    {
        byte sw;
        for (byte i = 0; i < total; i++)
            if (Check(switchNo.Method.Name, switchNo(i, out sw)) == 0)
                Console.WriteLine($"  {type} board {i}: switch number {sw}");
    }

    static int Main()
    {
        ushort version = CM100.CM100_GetDllVersion();
        Console.WriteLine($"Driver version 0x{version:X4}, {CM100.CM100_TotalBoard()} board(s) found");
        ListBoards("CM100", CM100.CM100_TotalCM100Board(), CM100.CM100_GetCM100BoardSwitchNo);
        ListBoards("DNM100", CM100.CM100_TotalDNM100Board(), CM100.CM100_GetDNM100BoardSwitchNo);
        ListBoards("CPM100", CM100.CM100_TotalCPM100Board(), CM100.CM100_GetCPM100BoardSwitchNo);

        // BoardNo is the switch number. Same baud rate on both, and an acceptance mask that lets every ID in.
        byte[] boards = { 0, 1 };
        foreach (byte b in boards)
        {
            byte mode;
            if (Check("CM100_ActiveBoard", CM100.CM100_ActiveBoard(b)) != 0)
                return 1;
            Check("CM100_Check186Mode", CM100.CM100_Check186Mode(b, out mode));
            Console.WriteLine($"Board {b} active, {(mode == 1 ? "user program running" : "in 186 mode")}");
            Check("CM100_ConfigWithoutStruct", CM100.CM100_ConfigWithoutStruct(b, 0, 0, 0xFFFFFFFF, 2, 0, 0));
            Check("CM100_EnableSJA1000", CM100.CM100_EnableSJA1000(b, 0));
        }

        Check("CM100_SendWithoutStruct", CM100.CM100_SendWithoutStruct(0, 0, 0, 0x123, 0, 3, new byte[] { 0x11, 0x22, 0x33 }));
        Check("CM100_SendWithoutStruct", CM100.CM100_SendWithoutStruct(0, 0, 1, 0x1ABCDEF, 0, 8, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }));
        Check("CM100_SendWithoutStruct", CM100.CM100_SendWithoutStruct(0, 0, 0, 0x7FF, 1, 0, new byte[8]));
        byte txStatus;
        Check("CM100_IsTxTimeout", CM100.CM100_IsTxTimeout(0, 0, out txStatus));

        short count = CM100.CM100_RxMsgCount(1, 0);
        Console.WriteLine($"Board 1 received {count} frame(s):");
        byte frameMode, rtr, len;
        uint id, upperTime, lowerTime;
        var data = new byte[8];
        for (; count > 0; count--)
            if (Check("CM100_ReceiveWithoutStruct", CM100.CM100_ReceiveWithoutStruct(1, 0, out frameMode, out id, out rtr, out len, data, out upperTime, out lowerTime)) == 0)
                Console.WriteLine($"  {(frameMode == 1 ? 29 : 11)}-bit ID 0x{id:X}, {(rtr == 1 ? "remote" : "data")} frame [{BitConverter.ToString(data, 0, len)}] at {upperTime} ms");

        byte[] bytes = { 0xCA, 0xFE, 0x12, 0x34 }, back = new byte[4];
        Check("CM100_DPRAMWriteMultiByte", CM100.CM100_DPRAMWriteMultiByte(0, 0, 0x100, bytes, 4));
        Check("CM100_DPRAMReadMultiByte", CM100.CM100_DPRAMReadMultiByte(0, 0, 0x100, back, 4));
        Console.WriteLine($"DPRAM of board 0 at 0x100: wrote {BitConverter.ToString(bytes)}, read {BitConverter.ToString(back)}");

        foreach (byte b in boards)
            Check("CM100_CloseBoard", CM100.CM100_CloseBoard(b));
        return errors == 0 ? 0 : 1;
    }
}
