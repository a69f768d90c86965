/*
 * Declares by hand the COM surface of the WIA common dialog, plus the object types and enums its
 * methods take. A device returned by ShowSelectDevice is passed to ShowSelectItems. An Item is
 * passed to ShowTransfer, whose result comes back as a VARIANT-marshalled object. The empty
 * interfaces serve only as opaque typed handles between these calls. Parameter defaults apply when
 * a caller omits arguments.
 */
using System.Runtime.InteropServices;

namespace WIA
{
    /// <summary>
    /// The DispId values and the vtable gaps must match the WIA type library.
    /// </summary>
    [ComImport, Guid("B4760F13-D9F3-4DF8-94B5-D225F86EE9A1"), TypeIdentifier]
    public interface ICommonDialog
    {
        /// <summary>
        /// These placeholder members occupy vtable slots so that each real method lands at its slot
        /// in the type library. Removing or reordering them would make calls invoke the wrong COM
        /// method.
        /// </summary>
        void _VtblGap1_1();
        void _VtblGap2_1();
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Device ShowSelectDevice([In] WiaDeviceType DeviceType = WiaDeviceType.UnspecifiedDeviceType, [In] bool AlwaysSelectDevice = false, [In] bool CancelError = false);
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Items ShowSelectItems(
            [In, MarshalAs(UnmanagedType.Interface)] Device Device, 
            [In] WiaImageIntent Intent = WiaImageIntent.UnspecifiedIntent, 
            [In] WiaImageBias Bias = WiaImageBias.MaximizeQuality, 
            [In] bool SingleSelect = true, 
            [In] bool UseCommonUI = true, 
            [In] bool CancelError = false);
        /// <summary>
        /// Two more filler slots come before ShowTransfer, matching DispIds 5 and 6, which are not
        /// declared here.
        /// </summary>
        void _VtblGap3_1();
        void _VtblGap4_1();
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ShowTransfer(
            [In, MarshalAs(UnmanagedType.Interface)] Item Item, 
            [In, MarshalAs(UnmanagedType.BStr)] string FormatID = "{00000000-0000-0000-0000-000000000000}", 
            [In] bool CancelError = false);
    }

    /// <summary>
    /// Members are not declared, so only the reference can be passed back into the dialog methods.
    /// </summary>
    [ComImport, Guid("3714EAC4-F413-426B-B1E8-DEF2BE99EA55"), TypeIdentifier]
    public interface Device
    {
    }

    [ComImport, Guid("46102071-60B4-4E58-8620-397D17B0BB5B"), TypeIdentifier]
    public interface Items
    {
    }

    [ComImport, Guid("68F2BF12-A755-4E2B-9BCD-37A22587D078"), TypeIdentifier]
    public interface Item
    {
    }

    /// <summary>
    /// The TypeIdentifier scope and name let this local enum stand in for the type library's enum.
    /// The numeric values must stay as listed so they cross the COM boundary unchanged.
    /// </summary>
    [Guid("E1FCB780-C848-4076-9637-7609156F47A2"), TypeIdentifier("94a0e92d-43c0-494e-ac29-fd45948a5221", "WIA.WiaDeviceType")]
    public enum WiaDeviceType
    {
        UnspecifiedDeviceType = 0,
        ScannerDeviceType = 1,
        CameraDeviceType = 2,
        VideoDeviceType = 3
    }

    [Guid("19E509B8-519E-48DE-90DC-D732144F7B9A"), TypeIdentifier("94a0e92d-43c0-494e-ac29-fd45948a5221", "WIA.WiaImageBias")]
    public enum WiaImageBias
    {
        MinimizeSize = 0x10000,
        MaximizeQuality = 0x20000
    }

    [Guid("6165F914-C665-442C-B90B-D73DE216BE77"), TypeIdentifier("94a0e92d-43c0-494e-ac29-fd45948a5221", "WIA.WiaImageIntent")]
    public enum WiaImageIntent
    {
        UnspecifiedIntent = 0,
        ColorIntent = 1,
        GrayscaleIntent = 2,
        TextIntent = 4
    }
}
