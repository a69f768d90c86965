/*
 * Wraps a TWAIN control so a caller can check for TWAIN, pick a scanner, set the pixel type and
 * scan every available page into a list of images. The constructor ties the control to a window
 * handle. The usual order is SelectDevice, then SetColorOutput, then ScanPages. ScanPages fills
 * the shared image list until the control returns no page, closes the source and hands that list
 * to TwainTransferFinished subscribers. Dispose closes the source and releases the control.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using DTI.ImageMan.Twain;


namespace Pelnomex.ScanSDK
{
    //Object of this class initializes the library with a window handle
    //it is possible to register an event handler, which can handle the scanned images

      public delegate void ScanFinished(List<Image> scannedImages);

    public class TwainScanClass: IDisposable 
    {
        
        private TwainControl twainControl = new TwainControl();

        /// <summary>
        /// Reused on every scan; subscribers get this same instance, so the next ScanPages call
        /// clears the list they were given.
        /// </summary>
        private List<Image> scannedImages = new List<Image>();
        public string IsColor { get; set; }
        public string DefaultDevice { get; set; }

        public event ScanFinished TwainTransferFinished;
        public TwainScanClass(IntPtr Handle)
        {
            twainControl.DisplayHandle = Handle;
            twainControl.RegistrationKey = "YOUR-REGISTRATION-KEY";
        }

        public void Dispose()
        {
            if (twainControl !=null)
            {
                twainControl.CloseSource();
                twainControl.Dispose();
            }
        }

        public bool TwainInstalled()
        {
            return twainControl.TwainInstalled;
        }

        public void StartTwainLogging(string path)
        {
            twainControl.InitializeLogging(path); 
        


        }

        /// <summary>
        /// Returns true and records the product name only when the selection dialog leaves a
        /// current source; otherwise DefaultDevice keeps its old value.
        /// </summary>
        public bool SelectDevice(IntPtr Handle)
        {
            bool selected=false;
            twainControl.SelectScanner();
            if (twainControl.CurrentSource != null)
            {
                selected = true;
                DefaultDevice = twainControl.CurrentSource.ProductName;
            }

            return selected;
        }

        /// <summary>
        /// Any string other than the four cases leaves the control's pixel type unchanged.
        /// </summary>
        public void SetColorOutput(string val)
        {
            
            switch (val)
            {
                case  "BlackWhite":
                      twainControl.PixelType = PixelTypes.BlackAndWhite;
                    break;
                case "Gray":
                      twainControl.PixelType = PixelTypes.Gray;
                      break;
                case "Color":
                      twainControl.PixelType = PixelTypes.Color;
                      break;
                case "PaletteColor":
                      twainControl.PixelType = PixelTypes.PaletteColor;
                      break;

            }

        }

        public bool  ScanPages()
        {
            bool success = false;
            
            scannedImages.Clear();
            Image image = null;
            twainControl.MaxPages= -1;
            // Each ScanPage call adds one image, and the first null result ends the loop, so an
            // empty feeder gives an empty list and false.
            do  {
                     image = twainControl.ScanPage();
                      if (image != null) 
                      {
                          scannedImages.Add(image);
                          success = true;
                      }

            } while (image != null);
            // The source is closed even when nothing was scanned, before any subscriber runs.
            twainControl.CloseSource();
            if (TwainTransferFinished !=null)
            {
                // The event fires only after at least one page was scanned, so handlers never
                // receive an empty list.
                if (success)
                {
                    TwainTransferFinished(scannedImages);
                }
            } 
            return success;
        }


    }




}
