using System;
using Xamarin.Forms;

namespace ElnoRa.App
{
    /// <summary>
    /// One news item of the gym; its body is HTML.
    /// </summary>
    public class NoticiaDto
    {
        public Guid Id { get; set; }
        public string Titulo { get; set; }
        public DateTime Fecha { get; set; }
        public string Detalle { get; set; }

        /// <summary>
        /// A new source is built on every read, wrapping the Detalle markup in a bare html body.
        /// </summary>
        public HtmlWebViewSource CuerpoHtml
        {
            get
            {
                return new HtmlWebViewSource()
                {
                    Html = "<html><body>" + Detalle + "</body></html>"
                };
            }
        }
    }
}
