/*
 * Command-line scanner: it stops with exit code 1 if TWAIN is missing or no device is selected,
 * optionally starts a log, and sets the colour output from the first argument. It then scans. The
 * handler attached to TwainTransferFinished saves the pages it receives as PNG files in the output
 * folder. A false ScanPages result also gives 1, and success gives 0.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using Pelnomex.ScanSDK;

namespace ScanToFiles
{
    // Scans every page in the feeder with the colour output given and saves each page as PNG.
    // Usage: ScanToFiles.exe <BlackWhite|Gray|Color|PaletteColor> <output folder> [log file]
    internal static class Program
    {
        private static int Main(string[] args)
        {
            using (var scanner = new TwainScanClass(IntPtr.Zero))
            {
                if (!scanner.TwainInstalled())
                {
                    Console.WriteLine("TWAIN is not installed.");
                    return 1;
                }
                // Logging is optional and only a third argument turns it on.
                if (args.Length > 2)
                {
                    scanner.StartTwainLogging(args[2]);
                }
                if (!scanner.SelectDevice(IntPtr.Zero))
                {
                    Console.WriteLine("No scanner was selected.");
                    return 1;
                }
                Console.WriteLine("Scanner: " + scanner.DefaultDevice);
                scanner.SetColorOutput(args[0]);
                // The handler must be attached before ScanPages runs. CreateDirectory raises no
                // error when the folder already exists. Files are numbered from 1 by list
                // position, so the third page becomes page3.png.
                scanner.TwainTransferFinished += pages =>
                {
                    Directory.CreateDirectory(args[1]);
                    for (int i = 0; i < pages.Count; i++)
                    {
                        string path = Path.Combine(args[1], "page" + (i + 1) + ".png");
                        pages[i].Save(path, ImageFormat.Png);
                        Console.WriteLine(path + " " + pages[i].Width + "x" + pages[i].Height);
                    }
                };
                if (!scanner.ScanPages())
                {
                    Console.WriteLine("No pages were scanned.");
                    return 1;
                }
                return 0;
            }
        }
    }
}
