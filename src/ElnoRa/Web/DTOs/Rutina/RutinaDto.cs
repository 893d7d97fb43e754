/*
 * Web-side rutina whose ClienteId, unlike RutinaXamDto's, is not nullable, so no client can only
 * be expressed as Guid.Empty. Ejercicios is a virtual collection left uninitialised.
 */
using System;
using System.Collections.Generic;

namespace ElnoRa.Web.DTOs.Rutina
{
    public class RutinaDto
    {
        public Guid Id { get; set; }
        public Guid ClienteId { get; set; }
        public string Nombre { get; set; }
        public DateTime FechaDesde { get; set; }
        public DateTime FechaHasta { get; set; }
        public DateTime? FechaBaja { get; set; }
        public string Observaciones { get; set; }
        public virtual ICollection<RutinaEjercicioDto> Ejercicios { get; set; }
    }
}
