/*
 * Ties one ClienteId to one ClaseId with an EstadoReserva value, a nullable FechaReserva and the
 * Actividad as plain text.
 */
using ElnoRa.Modelo;
using System;

namespace DTOs.Xamarin
{
    public class ReservaXamDto
    {
        public Guid Id { get; set; }
        public Guid ClienteId { get; set; }
        public Guid ClaseId { get; set; }
        public EstadoReserva EstadoReserva { get; set; }
        public DateTime? FechaReserva { get; set; }
        public string Actividad { get; set; }
    }
}
