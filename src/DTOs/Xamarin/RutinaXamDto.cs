/*
 * Holds one rutina with its exercise list and computes due-date texts and visibility flags from
 * ClienteId and the date range. GetValueOrDefault makes a null ClienteId and Guid.Empty behave
 * alike; for such a rutina both texts show FechaDesde and MostrarAVencer is true. For an assigned
 * rutina the flags compare DateTime.Now with FechaHasta, so they change over time. The two flags
 * are exact complements, so exactly one is true.
 */
using System;
using System.Collections.Generic;

namespace DTOs.Xamarin
{
    public class RutinaXamDto
    {
        public RutinaXamDto()
        {
            // Only Ejercicios is pre-created, so it starts empty rather than null.
            Ejercicios = new List<EjercicioXamDto>();
        }

        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public DateTime FechaDesde { get; set; }
        public DateTime FechaHasta { get; set; }
        /// <summary>
        /// Null or Guid.Empty: the routine is not assigned to any member.
        /// </summary>
        public Guid? ClienteId { get; set; }
        public DateTime? FechaBaja { get; set; }
        public IList<EjercicioXamDto> Ejercicios { get; set; }
        public string Observaciones { get; set; }

        public string TextoAVencer
        {
            get
            {
                if (!ClienteId.GetValueOrDefault().Equals(Guid.Empty))
                {
                    return "Vence el " + FechaHasta.ToString("dd/MM/yyyy");
                }
                else
                {
                    return FechaDesde.ToString("dd/MM/yyyy");
                }
            }
        }

        public string TextoVencido
        {
            get
            {
                if (!ClienteId.GetValueOrDefault().Equals(Guid.Empty))
                {
                    return "Vencio el " + FechaHasta.ToString("dd/MM/yyyy");
                }
                else
                {
                    return FechaDesde.ToString("dd/MM/yyyy");
                }
            }
        }

        public bool MostrarAVencer
        {
            get
            {
                // The comparison is strict and includes time of day. A FechaHasta at midnight
                // makes the rutina due from the first tick of that day, while a value at the day's
                // end keeps it not due until then.
                return ClienteId.GetValueOrDefault().Equals(Guid.Empty) || !(DateTime.Now > FechaHasta);
            }
        }

        public bool MostrarVencido
        {
            get
            {
                return !ClienteId.GetValueOrDefault().Equals(Guid.Empty) && DateTime.Now > FechaHasta;
            }
        }
    }
}
