using System;

namespace ElnoRa.Modelo
{
    /// <summary>
    /// A document type, such as DNI.
    /// </summary>
    public class TipoDocumento
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
    }
}
