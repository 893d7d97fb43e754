/*
 * Holds one series of a rutina exercise and exposes read-only properties for display. Repeticiones
 * decides the mode: above 0 the labels and TiempoLabel use repetitions, otherwise time. Each
 * Mostrar flag reports whether its field has content. For the two integers that means a positive
 * number, and for the strings it means non-blank text.
 */
using System;

namespace DTOs.Xamarin
{
    public class RutinaEjercicioSerieXamDto
    {
        public Guid Id { get; set; }
        public int Series { get; set; }
        public int Repeticiones { get; set; }
        public int Tiempo { get; set; }
        /// <summary>
        /// Because Segundos is a string, TiempoLabel inserts it as-is, with no padding or
        /// validation.
        /// </summary>
        public string Segundos { get; set; }
        public string Intensidad { get; set; }
        public string Peso { get; set; }
        public string Agarre { get; set; }
        public string DescansoM { get; set; }
        public string DescansoS { get; set; }
        public string Comentario { get; set; }
        public string Distancia { get; set; }

        public string SeriesLabel
        {
            get
            {
                if (Repeticiones > 0)
                    return "Serie";
                return "Intervalo";
            }
        }

        public string RepeticionesLabel
        {
            get
            {
                if (Repeticiones > 0)
                    return "Repeticion";
                return "Tiempo";
            }
        }

        public string TiempoLabel
        {
            get
            {
                // Repeticiones wins over Tiempo. With Repeticiones 12 and Tiempo 2 the label is
                // "12"; with Repeticiones 0, Tiempo 2 and Segundos "15" it is "2'15''".
                if (Repeticiones > 0)
                    return Repeticiones.ToString();
                else
                    return Tiempo.ToString() + "'" + Segundos + "''";
            }
        }

        public bool MostrarRepeticiones
        {
            get
            {
                return Repeticiones > 0;
            }
        }

        public bool MostrarTiempo
        {
            get
            {
                // Independent of MostrarRepeticiones, so both flags can be true at once, or both
                // false when Repeticiones and Tiempo are 0.
                return Tiempo > 0;
            }
        }

        public bool MostrarIntensidad
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Intensidad);
            }
        }

        public bool MostrarPeso
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Peso);
            }
        }

        public bool MostrarAgarre
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Agarre);
            }
        }

        public bool MostrarDescansoM
        {
            get
            {
                return !string.IsNullOrWhiteSpace(DescansoM);
            }
        }

        public bool MostrarDescansoS
        {
            get
            {
                return !string.IsNullOrWhiteSpace(DescansoS);
            }
        }

        public bool MostrarComentario
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Comentario);
            }
        }

        public bool MostrarDistancia
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Distancia);
            }
        }
    }
}
