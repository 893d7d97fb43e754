/*
 * Describes one Ejercicio within a rutina, with weekday flags, an Orden value and its list of
 * series, and derives display strings from Series. Every computed property dereferences Series,
 * and no constructor sets it, so it must be assigned before any of them is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DTOs.Xamarin
{
    public class EjercicioXamDto
    {
        public Guid Id { get; set; }
        public Guid EjercicioId { get; set; }
        public EjercicioBaseXamDto Ejercicio { get; set; }
        public bool Lunes { get; set; }
        public bool Martes { get; set; }
        public bool Miercoles { get; set; }
        public bool Jueves { get; set; }
        public bool Viernes { get; set; }
        public bool Sabado { get; set; }
        public bool Domingo { get; set; }
        public IList<RutinaEjercicioSerieXamDto> Series { get; set; }
        public int Orden { get; set; }
        public string SeriesLabel
        {
            get
            {
                // A single series with Repeticiones above 0 is enough to label the whole list by
                // repetitions; an empty list falls through to the time-based label.
                if (Series.Any(v => v.Repeticiones > 0))
                    return "Series";

                return "Intervalos";
            }
        }

        public string RepeticionesLabel
        {
            get
            {
                if (Series.Any(v => v.Repeticiones > 0))
                    return "Repeticiones";
                return "Tiempos";
            }
        }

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
                // Series are sorted by their Series number before joining. For example, series 1
                // and 2 with 10 and 8 repetitions plus series 3 with Tiempo 1 and Segundos "30"
                // give "10-8-1'30''".
                return string.Join("-", Series.OrderBy(v => v.Series).Select(v =>
               {
                   if (v.Repeticiones > 0)
                       return v.Repeticiones.ToString();
                   else
                       return string.Format("{0}'{1}''", v.Tiempo, v.Segundos);
               }).ToArray());
            }
        }

        public int? SuperSerie { get; set; }
        public string EjercicioNombre { get; set; }
    }
}
