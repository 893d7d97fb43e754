/*
 * Turns a base64 string into a Xamarin.Forms ImageSource that a view can load.
 */
using System;
using System.IO;
using Xamarin.Forms;

namespace ElnoRa.App.Helpers
{
    public class ImageHelper
    {
        public static ImageSource ImageFromBase64(string base64picture)
        {
            // The whole string is decoded up front, so invalid base64 throws FormatException here,
            // before any image is built.
            byte[] imageBytes = Convert.FromBase64String(base64picture);
            // Each stream request gets a fresh MemoryStream over the same bytes, so the image can
            // be read more than once.
            return ImageSource.FromStream(() => new MemoryStream(imageBytes));
        }
    }
}
