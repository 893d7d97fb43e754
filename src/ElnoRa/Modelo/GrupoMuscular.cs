using System;

namespace ElnoRa.Modelo
{
    /// <summary>
    /// A muscle group of the exercise encyclopedia.
    /// </summary>
    public class GrupoMuscular
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
    }
}
