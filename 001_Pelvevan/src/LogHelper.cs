/*
 * Registers named log channels as bit flags with XDebug and enables all of them; OnGameOver
 * releases XDebug's written output.
 */
using UnityEngine;
using UnityEngine.UI;
using Pelvevan;
using Pelvevan.Main;

public class LogHelper
{
    /// <summary>
    /// LCC is 3, both PXX and LCX; ALLLOG sets every bit, NOLOG none.
    /// </summary>
    public const uint
PXX = 1 << 0,
LCX = 1 << 1,
LCC = PXX | LCX,
Net = 1 << 16,
CLIENT_HOT = 1 << 17,
SYS = 1 << 18,
NOLOG = 0,
ALLLOG = 0xFFFFFFFF;

    public static void Init()
    {
        XDebug.AddKeyInfo(PXX, "pxx");
        XDebug.AddKeyInfo(LCX, "lcx");
        XDebug.AddKeyInfo(LCC, "lcc");
        XDebug.AddKeyInfo(Net, "net");
        XDebug.AddKeyInfo(CLIENT_HOT, "c_hot");
        XDebug.AddKeyInfo(SYS, "sys");
        XDebug.SetLogActive(ALLLOG);
    }

    public static void OnGameOver()
    {
        XDebug.SafeReleaseWriteOut();
    }

}
