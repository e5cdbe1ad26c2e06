/*
 * Drives one printer session through StatusAPI in a fixed order: open, query, print, query again,
 * close. Only a failed open changes the exit code; each later result is printed and the run goes
 * on.
 */
using System;
using System.IO;
using System.Text;
using ALVIRIO.SDK.SlpRt;

namespace StatusAPIExample
{
    // Opens a printer port, reads status, type and model name, sends a small data file,
    // reads the feed-line counter and closes. Usage: StatusAPIExample.exe [port]
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Only the first argument is used; any further ones are ignored.
            string port = args.Length > 0 ? args[0] : "COM1";
            StatusAPI api = new StatusAPI();

            ErrorCode result = api.OpenMonPrinter(OpenType.TYPE_PRINTER, port);
            Console.WriteLine("OpenMonPrinter({0}): {1}", port, result);
            if (result != ErrorCode.SUCCESS)
            {
                // Nothing was opened, so CloseMonPrinter is skipped.
                return 1;
            }

            Console.WriteLine("Status: {0}", api.Status);

            byte typeId, font, exrom, special;
            result = api.GetType(out typeId, out font, out exrom, out special);
            Console.WriteLine("GetType: {0}, type ID 0x{1:X2}", result, typeId);

            string model;
            result = api.GetPrnCapability(PrinterId.MDL, out model);
            Console.WriteLine("Model name: {0} ({1})", model, result);

            int before, after;
            // Reading the counter before and after the send shows how many lines the file fed; the
            // results of both GetCounter calls are discarded.
            api.GetCounter(CounterIndex.ROLL_FEED_LINES, false, out before);
            string file = Path.Combine(Path.GetTempPath(), "StatusAPIExample.prn");
            File.WriteAllBytes(file, Encoding.ASCII.GetBytes("StatusAPI example\nline 2\nline 3\n\x1dV\x01"));
            result = api.SendDataFile(file);
            Console.WriteLine("SendDataFile({0}): {1}", file, result);
            api.GetCounter(CounterIndex.ROLL_FEED_LINES, false, out after);
            Console.WriteLine("Feed lines: {0} -> {1}", before, after);

            result = api.CloseMonPrinter();
            Console.WriteLine("CloseMonPrinter: {0}", result);
            // Returns 0 even when a step after the open failed.
            return 0;
        }
    }
}
