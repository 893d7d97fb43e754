using System;
using System.Collections.Generic;

namespace ElnoRa.Modelo
{
    /// <summary>
    /// A teacher with the activities he gives and his photo as base64.
    /// </summary>
    public class Profesor
    {
        public Guid Id { get; set; }
        public string NombreCompleto { get; set; }
        public IList<Actividad> Actividades { get; set; }
        public string Foto { get; set; }
    }
}
