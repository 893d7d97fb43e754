/*
 * Holds three strings; IconSource rebuilds an ImageSource from Icon through ImageHelper on every
 * read, without caching it.
 */
using Xamarin.Forms;
using ElnoRa.App.Helpers;

namespace ElnoRa.App
{
    public class GymViewModel
    {
        public string Nombre { get; set; }
        public string ServicioRest { get; set; }
        public string Icon { get; set; }
        public ImageSource IconSource
        {
            get
            {
                return ImageHelper.ImageFromBase64(Icon);
            }
        }
    }
}
