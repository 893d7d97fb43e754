using System;

namespace ElnoRa.Modelo
{
    /// <summary>
    /// An exercise of the encyclopedia, with its video link and notes.
    /// </summary>
    public class Ejercicio
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public string Link { get; set; }
        public Guid GrupoMuscularId { get; set; }
        public string MusculosPrincipales { get; set; }
        public string MusculosSecundarios { get; set; }
        public string MusculosAntagonistas { get; set; }
        public string Ejecucion { get; set; }
        public string ErroresFrecuentes { get; set; }
    }
}
