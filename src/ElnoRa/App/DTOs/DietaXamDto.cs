/*
 * Holds a diet plan for a Xamarin.Forms view and works out display values from it. It wraps the
 * Detalle text in an HTML page for a WebView. It also picks due-date or expired labels by
 * comparing FechaHasta with the current local time when ClienteId is set.
 */
using System;
using Xamarin.Forms;

namespace ElnoRa.App.DTOs
{
    public class DietaXamDto
    {
        public DietaXamDto()
        {
        }

        public Guid Id { get; set; }

        public string Nombre { get; set; }

        public DateTime FechaDesde { get; set; }

        public DateTime FechaHasta { get; set; }

        public Guid? ClienteId { get; set; }

        public DateTime? FechaBaja { get; set; }

        public string Observaciones { get; set; }

        public string Detalle { get; set; }

        public HtmlWebViewSource CuerpoHtml
        {
            get
            {
                // A new HtmlWebViewSource is built on every read, and Detalle is inserted into the
                // body as-is.
                return new HtmlWebViewSource()
                {
                    Html = "<html><body>" + Detalle + "</body></html>"
                };
            }
        }

        public string TextoAVencer
        {
            get
            {
                // With a non-empty ClienteId the label shows the end date, for example "Vence el
                // 10/03/2024", and otherwise it shows only the start date.
                if (!ClienteId.Value.Equals(Guid.Empty))
                    return "Vence el " + FechaHasta.ToString("dd/MM/yyyy");

                return FechaDesde.ToString("dd/MM/yyyy");

            }

        }

        public string TextoVencido
        {
            get
            {
                if (!ClienteId.Value.Equals(Guid.Empty))
                    return "Vencio el " + FechaHasta.ToString("dd/MM/yyyy");

                return FechaDesde.ToString("dd/MM/yyyy");

            }

        }

        public bool MostrarAVencer
        {
            get
            {
                // All four computed properties read ClienteId.Value, so they expect ClienteId to
                // hold a value. With a client set and FechaHasta at 10/03 while now is 11/03, this
                // returns false and MostrarVencido returns true. With an empty ClienteId, only
                // this one is true.
                if (ClienteId.Value.Equals(Guid.Empty) || (DateTime.Now <= FechaHasta))
                    return true;
                return false;

            }

        }

        public bool MostrarVencido
        {
            get
            {
                if (!ClienteId.Value.Equals(Guid.Empty) && (DateTime.Now > FechaHasta))
                    return true;
                return false;

            }

        }
    }
}
