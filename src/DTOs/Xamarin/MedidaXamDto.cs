/*
 * Holds one dated set of decimal measurements for an optional ClienteId, with FechaString exposing
 * Fecha as formatted text.
 */
using System;

namespace DTOs.Xamarin
{
    public class MedidaXamDto
    {
        public MedidaXamDto()
        {
        }

        public Guid Id { get; set; }
        public DateTime Fecha { get; set; }
        public string FechaString
        {
            get
            {
                // In a custom .NET format "/" is the culture's date separator, so under a culture
                // that uses another separator the output will not contain slashes.
                return Fecha.ToString("dd/MM/yyyy");
            }
        }
        public decimal Peso { get; set; }
        public decimal Altura { get; set; }
        public decimal Cintura { get; set; }
        public decimal Cuello { get; set; }
        public decimal Cadera { get; set; }
        public DateTime? FechaBaja { get; set; }
        public Guid? ClienteId { get; set; }

        public string Observaciones { get; set; }
    }
}
