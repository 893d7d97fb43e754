using System;
using Xamarin.Forms;

namespace ElnoRa.App
{
    /// <summary>
    /// One chat bubble of MensajesPage, with the colours and side it is drawn with.
    /// </summary>
    public class MensajeModelo
    {
        public string EmailFrom { get; set; }
        public string EmailTo { get; set; }
        public string Mensaje { get; set; }
        public DateTime Fecha { get; set; }
        public string FechaString
        {
            get
            {
                return Fecha.ToString("dd/MM/yyyy HH:mm");
            }
        }
        public Color BackgroundColor { get; set; }
        public Color TextColor { get; set; }
        public LayoutOptions HorizontalOptions { get; set; }
        public bool Leido { get; set; }
    }
}
