/*
 * Fixed-layout ad settings structure, packed without padding for marshalling to native code.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BUAdParam
{
    /// <summary>
    /// Marshalled as an inline 50-character buffer, so longer strings are cut short.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
    public string _appkey;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
    public string _slotid;

    /// <summary>
    /// Sent as one byte.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]//bool
    public bool _debug;

    [MarshalAs(UnmanagedType.I1)]//bool
    public bool _isShowDLBar;

    [MarshalAs(UnmanagedType.I1)]//bool
    public bool _isPaidApp;
}
