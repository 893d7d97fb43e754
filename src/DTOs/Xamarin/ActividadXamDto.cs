using System;
using System.Collections.Generic;

namespace DTOs.Xamarin
{
    /// <summary>
    /// An activity of a plan; Tipo 0 is an activity with no class booking.
    /// </summary>
    public class ActividadXamDto
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public int Tipo { get; set; }
        /// <summary>
        /// Null while the activity is active.
        /// </summary>
        public DateTime? FechaBaja { get; set; }
        public IList<ProfesorXamDto> Profesores { get; set; }
    }
}
