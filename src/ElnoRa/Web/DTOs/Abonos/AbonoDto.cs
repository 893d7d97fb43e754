/*
 * Web-side Abono with pricing fields and a virtual ICollection of AbonoActividadDto links; nothing
 * initialises the collection, so it may be null.
 */
using System;
using System.Collections.Generic;

namespace ElnoRa.Web.DTOs.Abonos
{
    public class AbonoDto
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public int Meses { get; set; }
        public int DiasAvisoVencimiento { get; set; }
        public decimal Precio { get; set; }
        public DateTime? FechaBaja { get; set; }

        public virtual ICollection<AbonoActividadDto> Actividades { get; set; }
    }
}
