using System;
using System.ComponentModel.DataAnnotations;

namespace ElnoRa.App.DTOs
{
    /// <summary>
    /// An activity offered by the gym; a null FechaBaja means it is still active.
    /// </summary>
    public class ActividadDto
    {
       public Guid Id { get; set; }

        public string Nombre { get; set; }

        public string Descripcion { get; set; }

        // aqui se baja la fecha, si baja es por que la actividad ha sido dada de baja
        public DateTime? FechaBaja { get; set; }
    }
}
