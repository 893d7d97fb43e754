/*
 * Describes a room with its name, location and required parent sede, plus an optional date on
 * which it was taken out of use.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ElnoRa.App.DTOs
{
    public class SalaDto 
    {
        public Guid Id  { get; set; }

        public string Nombre { get; set; }

        public string Ubicacion { get; set; }

        public Guid SedeId { get; set; }
        public virtual SedeDto Sede { get; set; }

        public DateTime? FechaBaja { get; set; }
    }
}
