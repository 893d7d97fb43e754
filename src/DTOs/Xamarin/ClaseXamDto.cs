/*
 * Holds one Clase with its foreign-key Guids and optional nested ActividadXamDto and
 * ProfesorXamDto objects. Nothing keeps the nested objects in step with their Id properties.
 */
using ElnoRa.Modelo;
using System;

namespace DTOs.Xamarin
{
    public class ClaseXamDto
    {
        public Guid Id { get; set; }
        public Guid SedeId { get; set; }
        public Guid SalaId { get; set; }
        public Guid ActividadId { get; set; }
        public ActividadXamDto Actividad { get; set; }
        public Guid ProfesorId { get; set; }
        public ProfesorXamDto Profesor { get; set; }
        public DateTime Fecha { get; set; }
        public int Duracion { get; set; }
        public int Capacidad { get; set; }

        public EstadoCalendario EstadoCalendario { get; set; }
        /// <summary>
        /// Nullable, so an absent value stays distinct from 0.
        /// </summary>
        public int? MinutosCancelacion { get; set; }

        public int CantidadOcupada { get; set; }
    }
}
