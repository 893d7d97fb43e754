/*
 * Describes a sede with its contact details, its opening hours and three optional decimal values.
 * EsFranquicia lets the mobile client tell franchises apart from the central sede.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ElnoRa.App.DTOs
{
    public class SedeDto
    {
        public Guid Id { get; set; }

        public string Nombre { get; set; }

        public string Direccion { get; set; }

        public string Telefono { get; set; }

        public string Email { get; set; }

        public string Localidad { get; set; }
        /// <summary>
        /// Opening hours are one free-text string per weekday, from Monday to Sunday, and their
        /// format is not parsed here.
        /// </summary>
        public string HorarioLunes { get; set; }
        public string HorarioMartes { get; set; }
        public string HorarioMiercoles { get; set; }
        public string HorarioJueves { get; set; }
        public string HorarioViernes { get; set; }
        public string HorarioSabado { get; set; }
        public string HorarioDomingo { get; set; }

        //para mobile indica si la sede es una franquicia de la central
        public bool EsFranquicia { get; set; }

        public decimal? DatoFormula1 { get; set; }
        public decimal? DatoFormula2 { get; set; }
        public decimal? DatoFormula3 { get; set; }
    }
}
