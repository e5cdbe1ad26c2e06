/*
 * Calls StatusAPI directly against the printer COM1 of tests/printers.conf. Each test gets its own
 * StatusAPI, opened on COM1 in the constructor and closed in Dispose; WriteFile puts a file under
 * a temp folder and returns its path. Every call returns an ErrorCode, and the tests check SUCCESS
 * or the expected error, and where it matters LastError and Status.
 */
using System;
using System.IO;
using System.Text;
using ALVIRIO.SDK.SlpRt;
using Xunit;

namespace Tests.StatusAPITests
{
    // Material usage, capability, printing and the error paths StatusAPI handles (stand-in printer COM1).
    public class StatusAPIJobTests : IDisposable
    {
        private readonly StatusAPI api = new StatusAPI();
        private readonly string folder = Path.Combine(Path.GetTempPath(), "StatusAPIJobTests");

        public StatusAPIJobTests()
        {
            Directory.CreateDirectory(folder);
            Assert.Equal(ErrorCode.SUCCESS, api.OpenMonPrinter(OpenType.TYPE_PRINTER, "COM1"));
        }

        public void Dispose()
        {
            api.CloseMonPrinter();
        }

        private string WriteFile(string name, string content)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void CountersAdvanceWithPrintingAndResetKeepsTheLifetimeCount()
        {
            // The data ends in a cut command, so the paper-cut counter is at least 1 afterwards.
            Assert.Equal(ErrorCode.SUCCESS, api.SendDataFile(WriteFile("cut.prn", "a\nb\n\u001dV\u0001")));
            int cuts, lifetime;
            Assert.Equal(ErrorCode.SUCCESS, api.GetCounter(CounterIndex.PAPER_CUT, false, out cuts));
            Assert.True(cuts >= 1);

            Assert.Equal(ErrorCode.SUCCESS, api.ResetCounter(CounterIndex.PAPER_CUT));
            Assert.Equal(ErrorCode.SUCCESS, api.GetCounter(CounterIndex.PAPER_CUT, false, out cuts));
            Assert.Equal(0, cuts);
            // Adding 0x80 to the index reads the lifetime count through the overload without the
            // bool; ResetCounter left it at 1 or more.
            Assert.Equal(ErrorCode.SUCCESS, api.GetCounter((byte)(CounterIndex.PAPER_CUT + 0x80), out lifetime));
            Assert.True(lifetime >= 1);
        }

        [Fact]
        public void TypeAndCapabilityComeFromThePrinter()
        {
            byte typeId, font, exrom, special;
            // This is StatusAPI's own GetType with four out bytes, not Object.GetType.
            Assert.Equal(ErrorCode.SUCCESS, api.GetType(out typeId, out font, out exrom, out special));
            Assert.Equal(0x40, typeId);

            byte[] id;
            // GetPrnCapability gives bytes or a string, depending on the type of the out argument.
            Assert.Equal(ErrorCode.SUCCESS, api.GetPrnCapability(PrinterId.DEVICE, out id));
            Assert.Equal(new byte[] { 31 }, id);
            string maker;
            Assert.Equal(ErrorCode.SUCCESS, api.GetPrnCapability(PrinterId.MFG, out maker));
            Assert.Equal("ALVIRIO", maker);
        }

        [Fact]
        public void PropertiesAreKeptPerId()
        {
            byte[] value = { 3, 1, 4 };
            Assert.Equal(ErrorCode.SUCCESS, api.SetProperty(IntPtr.Zero, PropertyId.DENSITY, value, (uint)value.Length));

            uint size = 0;
            // A call with a null buffer returns the needed length in size; a second call with a
            // buffer of that length reads the value back.
            Assert.Equal(ErrorCode.SUCCESS, api.GetProperty(IntPtr.Zero, PropertyId.DENSITY, null, ref size));
            Assert.Equal(3u, size);
            byte[] read = new byte[size];
            Assert.Equal(ErrorCode.SUCCESS, api.GetProperty(IntPtr.Zero, PropertyId.DENSITY, read, ref size));
            Assert.Equal(value, read);
        }

        [Fact]
        public void SmartLabelIsSelectedFilledAndPrinted()
        {
            Assert.Equal(ErrorCode.SUCCESS, api.SelectSmartLabelFile(WriteFile("label.slp", "name\nprice\n")));
            Assert.Equal(ErrorCode.SUCCESS, api.ReplaceSmartLabelTextData(0, "Apples"));
            Assert.Equal(ErrorCode.SUCCESS, api.ReplaceSmartLabelBarcodeData(1, "4901234567894"));
            Assert.Equal(ErrorCode.SUCCESS, api.ReplaceSmartLabelImageData(2, WriteFile("logo.bmp", "BM")));

            int before, after;
            // The cut counter is read around the print and must rise by exactly 2.
            api.GetCounter(CounterIndex.PAPER_CUT, false, out before);
            Assert.Equal(ErrorCode.SUCCESS, api.PrintSmartLabelImageData(2, 0));
            api.GetCounter(CounterIndex.PAPER_CUT, false, out after);
            Assert.Equal(before + 2, after);
        }

        [Fact]
        public void DrawerKicksAndFeaturesAreControlled()
        {
            Assert.Equal(ErrorCode.SUCCESS, api.OpenDrawer(Drawer.DRAWER_1, Pulse.TIME_200));
            // Status afterwards is exactly the drawer-kick flag, and (Drawer)3 is refused with
            // ERR_PARAM.
            Assert.Equal(StatusFlags.ASB_DRAWER_KICK, api.Status);
            Assert.Equal(ErrorCode.ERR_PARAM, api.OpenDrawer((Drawer)3, Pulse.TIME_100));
            Assert.Equal(ErrorCode.SUCCESS, api.ControlFeature(Feature.EXT_BUZZER, 1, 0));
        }

        [Fact]
        public void ErrorsAreReturnedAndKeptInLastError()
        {
            // A StatusAPI that was never opened reports Status 0 and LastError ERR_HANDLE, and
            // COM7 gives ERR_NO_PRINTER.
            StatusAPI closed = new StatusAPI();
            Assert.Equal((StatusFlags)0, closed.Status);
            Assert.Equal(ErrorCode.ERR_HANDLE, closed.LastError);
            Assert.Equal(ErrorCode.ERR_NO_PRINTER, closed.OpenMonPrinter(OpenType.TYPE_PRINTER, "COM7"));

            // Opening an already open StatusAPI gives ERR_OPENED, and a failed call also sets
            // LastError.
            Assert.Equal(ErrorCode.ERR_OPENED, api.OpenMonPrinter(OpenType.TYPE_PRINTER, "COM1"));
            Assert.Equal(ErrorCode.ERR_NOT_FOUND, api.SendDataFile(Path.Combine(folder, "missing.prn")));
            Assert.Equal(ErrorCode.ERR_NOT_FOUND, api.LastError);
            Assert.Equal(ErrorCode.ERR_PARAM, api.SetStatusBack());
        }

        [Fact]
        public void ALockedPrinterRefusesOtherClients()
        {
            StatusAPI other = new StatusAPI();
            // Both clients open COM1; while api holds the lock, other's LockPrinter with a 50 ms
            // wait fails with ERR_LOCKED, and it succeeds once api unlocks.
            Assert.Equal(ErrorCode.SUCCESS, other.OpenMonPrinter(OpenType.TYPE_PRINTER, "COM1"));
            Assert.Equal(ErrorCode.SUCCESS, api.LockPrinter(0));
            Assert.Equal(ErrorCode.ERR_LOCKED, other.LockPrinter(50));
            Assert.Equal(ErrorCode.ERR_LOCKED, other.LastError);
            Assert.Equal(ErrorCode.SUCCESS, api.UnlockPrinter());
            Assert.Equal(ErrorCode.SUCCESS, other.LockPrinter(50));
            // other is closed here because Dispose closes only api.
            other.CloseMonPrinter();
        }
    }
}
