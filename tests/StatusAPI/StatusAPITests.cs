/*
 * Runs StatusAPI against the printer set up for the tests. xUnit builds a new instance for every
 * test, so the constructor opens a monitor on COM1 and Dispose closes it, and no state carries
 * from one test to the next. Tests that need another port open their own StatusAPI and close it
 * themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using ALVIRIO.SDK.SlpRt;
using Xunit;

namespace Tests.StatusAPITests
{
    // StatusAPI on the stand-in printer (printers.conf: COM1 answers, COM9 is powered off by its test).
    public class StatusAPITests : IDisposable
    {
        private readonly StatusAPI api = new StatusAPI();
        private static readonly byte[] ModelQuery = { 0x1D, 0x49, 0x43 };

        public StatusAPITests()
        {
            Assert.Equal(ErrorCode.SUCCESS, api.OpenMonPrinter(OpenType.TYPE_PRINTER, "COM1"));
        }

        public void Dispose()
        {
            api.CloseMonPrinter();
        }

        /// <summary>
        /// Checks the condition up to 300 times, sleeping 10 ms between tries, so it waits about
        /// three seconds at most. A final check gives the result, so a condition that turns true on
        /// the last sleep still passes.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 300 && !condition(); i++)
            {
                Thread.Sleep(10);
            }
            return condition();
        }

        [Fact]
        public void MonitorOpensLocksReadsStatusAndCloses()
        {
            Assert.True(api.IsValid);
            Assert.Equal((StatusFlags)0, api.Status);
            Assert.Equal(ErrorCode.SUCCESS, api.LockPrinter(1000));
            Assert.Equal(ErrorCode.SUCCESS, api.UnlockPrinter());
            Assert.Equal(ErrorCode.ERR_UNLOCKED, api.UnlockPrinter());
            Assert.Equal(ErrorCode.SUCCESS, api.CloseMonPrinter());
            Assert.False(api.IsValid);
        }

        [Fact]
        public void ResetIsReportedThroughTheStatusCallback()
        {
            List<StatusFlags> seen = new List<StatusFlags>();
            // The list is locked because the callback may run on another thread while the test
            // reads the list.
            api.StatusCallback += status => { lock (seen) seen.Add(status); };
            Assert.Equal(ErrorCode.SUCCESS, api.SetStatusBack());

            Assert.Equal(ErrorCode.SUCCESS, api.ResetPrinter());
            // Straight after a reset, Status reads ASB_NO_RESPONSE. The callback should then
            // report that value and then 0, in that order, once the printer answers again.
            Assert.Equal(StatusFlags.ASB_NO_RESPONSE, api.Status);
            Assert.True(WaitFor(() => { lock (seen) return seen.Count >= 2; }));
            Assert.Equal(new[] { StatusFlags.ASB_NO_RESPONSE, (StatusFlags)0 }, seen.ToArray());
            Assert.Equal(ErrorCode.SUCCESS, api.CancelStatusBack());
        }

        [Fact]
        public void PowerOffLeavesThePrinterSilent()
        {
            // A separate monitor on COM9 is used so the COM1 printer shared by the other tests
            // stays powered.
            StatusAPI other = new StatusAPI();
            Assert.Equal(ErrorCode.SUCCESS, other.OpenMonPrinter(OpenType.TYPE_PRINTER, "COM9"));
            Assert.Equal(ErrorCode.SUCCESS, other.PowerOff());
            Assert.Equal(StatusFlags.ASB_NO_RESPONSE, other.Status);
            Assert.Equal(ErrorCode.ERR_OFFLINE, other.DirectIOEx(ModelQuery, 1000));
            Assert.Equal(ErrorCode.ERR_OFFLINE, other.LastError);
            other.CloseMonPrinter();
        }

        [Fact]
        public void DirectIOExSendsCommandsAndReadsReplies()
        {
            byte[] data = new byte[64];
            Assert.Equal(ErrorCode.SUCCESS, api.DirectIOEx(ModelQuery, ref data, 1000, true, 0));
            // The buffer starts at 64 bytes, but the expected array has 8. Since Assert.Equal
            // compares array lengths, DirectIOEx must replace data with an array the size of the
            // reply.
            Assert.Equal(new byte[] { 0x02, (byte)'M', (byte)'P', (byte)'-', (byte)'B', (byte)'2', (byte)'0', 0x00 }, data);

            // set the Bluetooth device name (0x23), then read it back as text
            byte[] name = Encoding.ASCII.GetBytes("Shelf-7");
            // The length byte is 9 for "Shelf-7": the two bytes 0x01 0x23 plus the seven name
            // bytes. The get command below carries 2 for its two trailing bytes.
            List<byte> set = new List<byte> { 0x16, 0x1B, 0x49, 0x46, 0x42, 0x54, (byte)(name.Length + 2), 0, 0, 0, 0x01, 0x23 };
            set.AddRange(name);
            Assert.Equal(ErrorCode.SUCCESS, api.DirectIOEx(set.ToArray(), 1000));
            string text;
            byte[] get = { 0x16, 0x1B, 0x49, 0x46, 0x42, 0x54, 2, 0, 0, 0, 0x00, 0x23 };
            Assert.Equal(ErrorCode.SUCCESS, api.DirectIOEx(get, out text, 1000, 0));
            Assert.Equal("_Shelf-7\0", text);
        }

        [Fact]
        public void DirectSendReadSendsTextAndReadsUpToTheTerminator()
        {
            byte[] data = new byte[64];
            Assert.Equal(ErrorCode.SUCCESS, api.DirectSendRead("\u001dIA", "", ref data, 1000, true));
            Assert.Equal("\u00021.02\0", Encoding.ASCII.GetString(data));

            string text;
            Assert.Equal(ErrorCode.SUCCESS, api.DirectSendRead("\u001dIB", "", out text, 1000));
            Assert.Equal("_ALVIRIO\0", text);

            int before, after;
            api.GetCounter(CounterIndex.ROLL_FEED_LINES, false, out before);
            // The text sends two newlines, so the roll feed-line counter is expected to rise by
            // exactly 2.
            Assert.Equal(ErrorCode.SUCCESS, api.DirectSendRead("two\nlines\n", "", 1000));
            api.GetCounter(CounterIndex.ROLL_FEED_LINES, false, out after);
            Assert.Equal(before + 2, after);
        }
    }
}
