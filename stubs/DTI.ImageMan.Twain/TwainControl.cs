// Stand-in for the DTI.ImageMan.Twain TWAIN toolkit and the scanner behind it, which this machine
// lacks. The folder that the environment variable TWAIN_FEEDER names is the document feeder: each
// file in it, in name order, is one scanned page. DisplayHandle and RegistrationKey are only kept.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;

namespace DTI.ImageMan.Twain
{
    public enum PixelTypes
    {
        BlackAndWhite,
        Gray,
        Color,
        PaletteColor
    }

    public class TwainSource
    {
        public string ProductName { get; internal set; }
    }

    public class TwainControl : Component
    {
        private string logPath;
        private string[] pages;
        private int scanned;

        public IntPtr DisplayHandle { get; set; }
        public string RegistrationKey { get; set; }
        public PixelTypes PixelType { get; set; } = PixelTypes.Color;
        public int MaxPages { get; set; } = -1;
        public TwainSource CurrentSource { get; private set; }

        private static string Feeder
        {
            get { return Environment.GetEnvironmentVariable("TWAIN_FEEDER"); }
        }

        public bool TwainInstalled
        {
            get { return Directory.Exists(Feeder); }
        }

        public void InitializeLogging(string path)
        {
            logPath = path;
        }

        // There is no selection dialog: the feeder is the only source, and without it nothing is selected.
        public void SelectScanner()
        {
            CurrentSource = TwainInstalled ? new TwainSource { ProductName = new DirectoryInfo(Feeder).Name } : null;
        }

        public Bitmap ScanPage()
        {
            if (!TwainInstalled)
            {
                return null;
            }
            if (pages == null)
            {
                pages = Directory.GetFiles(Feeder);
                Array.Sort(pages, StringComparer.Ordinal);
                scanned = 0;
                Log("Source opened: " + Feeder);
            }
            if (scanned == pages.Length || scanned == MaxPages)
            {
                return null;
            }
            string file = pages[scanned++];
            Bitmap page;
            using (var original = new Bitmap(file))
            {
                page = Apply(original);
            }
            Log("Page scanned: " + Path.GetFileName(file) + " as " + PixelType);
            return page;
        }

        public void CloseSource()
        {
            if (pages != null)
            {
                pages = null;
                Log("Source closed");
            }
        }

        private Bitmap Apply(Bitmap original)
        {
            var page = new Bitmap(original);
            for (int y = 0; y < page.Height; y++)
            {
                for (int x = 0; x < page.Width; x++)
                {
                    Color c = page.GetPixel(x, y);
                    int gray = (c.R * 299 + c.G * 587 + c.B * 114) / 1000;
                    switch (PixelType)
                    {
                        case PixelTypes.Gray:
                            page.SetPixel(x, y, Color.FromArgb(c.A, gray, gray, gray));
                            break;
                        case PixelTypes.BlackAndWhite:
                            page.SetPixel(x, y, gray < 128 ? Color.Black : Color.White);
                            break;
                        case PixelTypes.PaletteColor:
                            // 3 bits of red, 3 of green and 2 of blue: 256 colours.
                            page.SetPixel(x, y, Color.FromArgb(c.A, c.R & 0xE0, c.G & 0xE0, c.B & 0xC0));
                            break;
                    }
                }
            }
            return page;
        }

        private void Log(string line)
        {
            if (logPath != null)
            {
                File.AppendAllText(logPath, DateTime.Now.ToString("s") + " " + line + Environment.NewLine);
            }
        }
    }
}
