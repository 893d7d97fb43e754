/*
 * Records one FechaPago with an optional ProximoVencimiento and an optional AbonoId, both
 * nullable.
 */
using System;

namespace DTOs.Xamarin
{
    public class PagoXamDto
    {
        public Guid Id { get; set; }
        public DateTime FechaPago { get; set; }
        public DateTime? ProximoVencimiento { get; set; }
        public Guid? AbonoId { get; set; }

    }
}
