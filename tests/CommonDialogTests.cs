/*
 * Checks that the WIA.ICommonDialog interface in TwainScanClass's assembly puts ShowSelectDevice
 * at COM slot 9 and ShowTransfer at slot 13.
 */
using System.Runtime.InteropServices;
using Xunit;

namespace Pelnomex.ScanSDK.Tests
{
    public class CommonDialogTests
    {
        [Fact]
        public void MethodsSitAtTheirTypeLibrarySlots()
        {
            var dialog = typeof(TwainScanClass).Assembly.GetType("WIA.ICommonDialog");
            Assert.Equal(9, Marshal.GetComSlotForMethodInfo(dialog.GetMethod("ShowSelectDevice")));
            Assert.Equal(13, Marshal.GetComSlotForMethodInfo(dialog.GetMethod("ShowTransfer")));
        }
    }
}
