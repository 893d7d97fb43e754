/*
 * Plain data holder: one Guid identifier and three unvalidated string fields.
 */
namespace ElnoRa.App
{
    using System;

    public class MiTurnosDto
    {
        public Guid Id { get; set; }

        public string Fecha { get; set; }

        public string Actividad { get; set; }

        public string Sede { get; set; }    
    }
}
