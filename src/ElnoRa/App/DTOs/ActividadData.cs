/*
 * Holds one class's booking data and derives display flags that combine status text, capacity
 * counts and whether the class has finished.
 */
using System;

namespace ElnoRa.App.DTOs
{
    public class ActividadData
    {
        public string ClaseId { get; set; }
        public string Nombre { get; set; }
        public string Horario { get; set; }
        public string Profesor { get; set; }
        public string Estado { get; set; }
        public string ReservaId { get; set; }
        public string Lugar { get; set; }
        public DateTime Fecha { get; set; }
        public int TiempoMaximoCancelacion { get; set; }
        public bool EstaFinalizada { get; set; }
        public int Capacidad { get; set; }
        public int CntReservas { get; set; }

        /// <summary>
        /// A class counts as full when reservations reach capacity, e.g. Capacidad 10 and
        /// CntReservas 10, unless the user already holds a booking or it has finished.
        /// </summary>
        public bool ClaseSinCapacidad { get { return Capacidad <= CntReservas && !EstaReservado && !EstaFinalizada; } }
        /// <summary>
        /// Case-sensitive exact match on the status text.
        /// </summary>
        public bool ClaseSinTurno { get { return Estado.Equals("CLASE SIN TURNO"); } }
        public bool NoEsClaseSinTurno { get { return !ClaseSinTurno; } }
        /// <summary>
        /// A finished class never counts as reserved, whatever Estado says.
        /// </summary>
        public bool EstaReservado { get { return Estado.Equals("RESERVADO") && !EstaFinalizada; } }
        public bool NoEstaReservado { get { return !EstaReservado; } }
        /// <summary>
        /// True only for an unfinished class that has room and that the user has not booked.
        /// </summary>
        public bool NoEstaCompleto { get { return !ClaseSinCapacidad && !EstaReservado && !EstaFinalizada; } }

        public ActividadData()
        {

        }
    }
}
