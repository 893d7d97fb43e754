using System;

namespace ElnoRa.Modelo
{
    /// <summary>
    /// A member's booking of a class, as posted to the server.
    /// </summary>
    public class Reserva
    {
        public Guid ClaseId { get; set; }
        public Guid ClienteId { get; set; }
        public EstadoReserva EstadoReserva { get; set; }
    }
}
