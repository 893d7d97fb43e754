using System;

namespace ElnoRa.Modelo
{
    /// <summary>
    /// A message between a member and a teacher.
    /// </summary>
    public class Mensaje
    {
        public Guid OrigenId { get; set; }
        public Guid DestinoId { get; set; }
        public Persona Origen { get; set; }
        public Persona Destino { get; set; }
        public DateTime Fecha { get; set; }
        public bool Leido { get; set; }
        public string Texto { get; set; }
    }
}
