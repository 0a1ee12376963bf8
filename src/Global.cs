using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SDOv24
{
    [ComVisible(true)]
    [Guid("71002A12-E260-4F80-AE7E-A21F87A7B33B")]
    public enum sdoReconcillationType
    {

        sdoNotApplicable = 0,
        sdoReconciled = 1,
        /// <summary>
        /// Shares the value 0 with sdoNotApplicable, so the two members compare equal and cannot be
        /// told apart once stored.
        /// </summary>
        sdoUnReconciled = 0
    }
}



namespace SageDataObject240
{
    /// <summary>
    /// Members are called through late-bound IDispatch using the DispId numbers, so each DispId
    /// must stay as declared for calls to reach the right member.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("7075CC64-F056-11D0-A34B-000000000000")]
    public interface IWorkSpace
    {
        [PreserveSig]
        [DispId(4)]
        bool Connect([In, MarshalAs(UnmanagedType.BStr)] string Path = "", [In, MarshalAs(UnmanagedType.BStr)] string Usr = "", [In, MarshalAs(UnmanagedType.BStr)] string Psw = "", [In, MarshalAs(UnmanagedType.BStr)] string Unique = "");
        /// <summary>
        /// The result comes back as a plain IDispatch object, which callers must cast or call
        /// late-bound.
        /// </summary>
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [DispId(5)]
        object CreateObject([In, MarshalAs(UnmanagedType.BStr)] string Name);
        [PreserveSig]
        [DispId(6)]
        void Disconnect();
    }
}

namespace SDOv24
{
    [ComVisible(true)]
    [Guid("CD6CC282-7034-42F9-B7FA-F031F0B9A839")]
    public enum sdoProgramType
    {

        /// <summary>
        /// Each value is a distinct power of two, so program types can be combined with bitwise OR
        /// and tested with AND.
        /// </summary>
        sdoProgramFincon = 0x1,
        sdoProgramAccplus = 0x2,
        sdoProgramAccount = 0x4,
        sdoProgramBook = 0x8,
        sdoProgramInstant = 0x10,
        sdoProgramInstantplus = 0x40,
        sdoProgramClientMgr = 0x80,
        sdoProgramStartUp = 0x400
    }
}
