/*
 * Flat Pago row where NombreCompleto and Abono arrive as display strings rather than Ids, beside
 * FechaPago and a decimal Importe.
 */
using System;

namespace ElnoRa.Web.DTOs.Abonos
{
    public class PagoIndexDto
    {
        public Guid Id { get; set; }
        public DateTime FechaPago { get; set; }
        public virtual string NombreCompleto { get; set; }
        public virtual string Abono { get; set; }
            
        public decimal Importe { get; set; }
    }
}
