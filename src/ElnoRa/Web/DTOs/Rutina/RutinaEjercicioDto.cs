/*
 * Web-side exercise entry of a rutina with weekday flags, an integer SuperSerie and its series
 * list. It builds two summary strings from Series, and both read Series directly, so it must be
 * set before either is read.
 */
using ElnoRa.Modelo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElnoRa.Web.DTOs.Rutina
{
    public class RutinaEjercicioDto
    {
        public Guid Id { get; set; }
        public Guid EjercicioId { get; set; }

        public EjercicioDto Ejercicio { get; set; }
        public bool Lunes { get; set; }
        public bool Martes { get; set; }
        public bool Miercoles { get; set; }
        public bool Jueves { get; set; }
        public bool Viernes { get; set; }
        public bool Sabado { get; set; }
        public bool Domingo { get; set; }

        public int SuperSerie { get; set; }

        public IList<RutinaEjercicioSerieDto> Series { get; set; }


        public string SeriesCount
        {
            get
            {
                return Series.Count.ToString();
            }
        }
        public string RepeticionesCount
        {
            get
            {
                // Joins repetitions in list order, with no sorting and no time fallback. Series
                // with 12, 10 and 0 repetitions therefore give "12-10-0".
                return string.Join("-", Series.Select(v => v.Repeticiones).ToArray());
            }
        }
    }
}
