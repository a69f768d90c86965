/*
 * Tests TwainScanClass against a temporary feeder folder that TWAIN_FEEDER names. AddPage writes
 * PNG pages into it, and runs records each list that TwainTransferFinished hands over, one entry
 * per event. Dispose releases the scanner, clears the variable, and deletes the folder and the log
 * beside it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Xunit;

namespace Pelnomex.ScanSDK.Tests
{
    // TWAIN_FEEDER belongs to the whole process, so every test stays in this class and they run one at a time.
    public class TwainScanClassTests : IDisposable
    {
        private readonly string feeder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly TwainScanClass scanner = new TwainScanClass(IntPtr.Zero);
        private readonly List<List<Image>> runs = new List<List<Image>>();

        public TwainScanClassTests()
        {
            Directory.CreateDirectory(feeder);
            Environment.SetEnvironmentVariable("TWAIN_FEEDER", feeder);
            // A copy is stored, so an entry in runs does not depend on what the scanner later does
            // with the list it passed.
            scanner.TwainTransferFinished += pages => runs.Add(new List<Image>(pages));
        }

        public void Dispose()
        {
            scanner.Dispose();
            Environment.SetEnvironmentVariable("TWAIN_FEEDER", null);
            Directory.Delete(feeder, true);
            // File.Delete does nothing when the file is absent, so tests that never logged clean
            // up the same way.
            File.Delete(feeder + ".log");
        }

        private void AddPage(string name, int width, int height)
        {
            using (var page = new Bitmap(width, height))
            {
                using (var graphics = Graphics.FromImage(page))
                {
                    // The channels of (200, 40, 90) differ, so a gray conversion shows as equal R,
                    // G and B.
                    graphics.Clear(Color.FromArgb(200, 40, 90));
                }
                page.Save(Path.Combine(feeder, name), ImageFormat.Png);
            }
        }

        [Fact]
        public void ScanPagesHandsOnEveryPageInNameOrderOnceARun()
        {
            // b.png is written first, so the expected widths 3 then 5 show name order rather than
            // creation order. The two calls show that each run delivers both pages again.
            AddPage("b.png", 5, 4);
            AddPage("a.png", 3, 2);
            Assert.True(scanner.ScanPages());
            Assert.True(scanner.ScanPages());
            Assert.Equal(2, runs.Count);
            Assert.All(runs, pages => Assert.Equal(new[] { 3, 5 }, pages.Select(page => page.Width)));
        }

        [Fact]
        public void ScanPagesOnAnEmptyFeederRaisesNoEvent()
        {
            // An empty feeder must give false and raise no event at all.
            Assert.False(scanner.ScanPages());
            Assert.Empty(runs);
        }

        [Fact]
        public void GrayStaysSetWhenAnUnknownOutputFollows()
        {
            AddPage("a.png", 2, 2);
            scanner.SetColorOutput("Gray");
            // Sepia names no output, and the test expects Gray to remain. With the stub's
            // weighting, (200×299 + 40×587 + 90×114) / 1000 = 93, so each channel reads 93.
            scanner.SetColorOutput("Sepia");
            scanner.ScanPages();
            Color pixel = ((Bitmap)runs[0][0]).GetPixel(1, 1);
            Assert.Equal(pixel.R, pixel.G);
            Assert.Equal(pixel.G, pixel.B);
        }

        [Fact]
        public void SelectDeviceNamesTheFeederAndKeepsTheNameWithoutTwain()
        {
            Assert.True(scanner.TwainInstalled());
            Assert.True(scanner.SelectDevice(IntPtr.Zero));
            Assert.Equal(Path.GetFileName(feeder), scanner.DefaultDevice);
            // A folder that does not exist makes TwainInstalled false. The test then expects the
            // failed SelectDevice to keep the name from the earlier selection.
            Environment.SetEnvironmentVariable("TWAIN_FEEDER", feeder + ".none");
            Assert.False(scanner.TwainInstalled());
            Assert.False(scanner.SelectDevice(IntPtr.Zero));
            Assert.Equal(Path.GetFileName(feeder), scanner.DefaultDevice);
        }

        [Fact]
        public void TwainLogNamesTheScannedPages()
        {
            AddPage("a.png", 2, 2);
            AddPage("b.png", 2, 2);
            // The log sits beside the feeder folder so that Dispose can delete it.
            scanner.StartTwainLogging(feeder + ".log");
            scanner.ScanPages();
            string log = File.ReadAllText(feeder + ".log");
            Assert.Contains("a.png", log);
            Assert.Contains("b.png", log);
        }
    }
}
