/*
 * Carries one scheduled class to the app: each related sede, sala, actividad and profesor comes
 * both as a Guid and as a nested DTO, next to the date, time, duration, capacity, cancellation
 * minutes and occupied count.
 */
using System;
using ElnoRa.Modelo;

namespace ElnoRa.App.DTOs
{
    public class ClaseDto
    {
        public Guid Id { get; set; }

        public Guid SedeId { get; set; }
        public SedeDto Sede { get; set; }

        public Guid SalaId { get; set; }
        public SalaDto Sala { get; set; }

        public Guid ActividadId { get; set; }
        public ActividadDto Actividad { get; set; }

        public Guid ProfesorId { get; set; }
        public ProfesorDto Profesor { get; set; }

        public DateTime Fecha { get; set; }

        public DateTime Horario { get; set; }

        public int Duracion { get; set; }

        public int Capacidad { get; set; }

    public int? MinutosCancelacion { get; set; }
        /// <summary>
        /// EstadoCalendario comes from ElnoRa.Modelo, so this DTO depends on the model assembly.
        /// </summary>
        public EstadoCalendario EstadoCalendario { get; set; }

        public int CantidadOcupada { get; set; }
    }
}
