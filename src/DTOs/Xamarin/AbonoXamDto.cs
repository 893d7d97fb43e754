/*
 * Carries an Abono record as plain settable properties, with a nullable FechaBaja. No constructor
 * initialises the Actividades and Sedes lists, so either may be null.
 */
using System;
using System.Collections.Generic;

namespace DTOs.Xamarin
{
    public class AbonoXamDto
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public int Meses { get; set; }
        public int DiasAvisoVencimiento { get; set; }
        public decimal Precio { get; set; }
        public DateTime? FechaBaja { get; set; }
        public bool EsPack { get; set; }
        public IList<ActividadXamDto> Actividades { get; set; }
        public IList<SedeXamDto> Sedes { get; set; }
    }
}
