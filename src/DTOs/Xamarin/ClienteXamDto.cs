/*
 * Extends PersonaXamDto with contact fields, dates, a photo string and nested collections. The
 * constructor creates empty lists for Modulos, Reservas and Rutinas only, so Abonos and Pagos
 * start null and must be checked before iterating. Several string properties hold ready-made text,
 * including two ending in Html, which this class only stores and never builds.
 */
using ElnoRa.Modelo;
using System;
using System.Collections.Generic;

namespace DTOs.Xamarin
{
    public class ClienteXamDto : PersonaXamDto
    {
        public ClienteXamDto() { 
            Modulos = new List<ModuloXamDto>();
            Reservas = new List<ReservaXamDto>();
            Rutinas = new List<RutinaXamDto>();
        }

        public string NombreCompleto { get; set; }
        public string Telefono { get; set; }
        public string Celular { get; set; }
        public string CelularImei { get; set; }
        public bool AptoFisico { get; set; }
        public string Enfermedades { get; set; }
        public string ObraSocial { get; set; }



        public Guid? SedeId { get; set; }
        public DateTime FechaAlta { get; set; }
        public DateTime? FechaBaja { get; set; }

        public string Foto { get; set; }

        public virtual SedeXamDto Sede { get; set; }
        public virtual IList<ModuloXamDto> Modulos { get; set; }
        public virtual IList<ReservaXamDto> Reservas { get; set; }
        public virtual IList<RutinaXamDto> Rutinas { get; set; }
        /// <summary>
        /// Unlike the three lists created in the constructor, this one is null until assigned.
        /// </summary>
        public virtual IList<AbonoXamDto> Abonos { get; set; }
        public virtual IList<PagoXamDto> Pagos { get; set; }
        public string Contrato { get; set; }


        /// <summary>
        /// TurnosDisponibles and its two Leyenda strings are set independently; nothing here keeps
        /// them consistent.
        /// </summary>
        public int TurnosDisponibles { get; set; }
        public string TurnosDisponiblesLeyenda { get; set; }
        public string TurnosDisponiblesLeyendaHtml { get; set; }

        public string AbonosVencimientoHtml { get; set; }

        public string Estado { get; set; }
    }
}
