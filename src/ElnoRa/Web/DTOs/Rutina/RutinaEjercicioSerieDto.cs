/*
 * Web-side series values matching RutinaEjercicioSerieXamDto field for field but without its
 * display properties. Segundos, Peso, DescansoM and DescansoS are strings, so no numeric range is
 * enforced.
 */
using System;

namespace ElnoRa.Web.DTOs.Rutina
{
    public class RutinaEjercicioSerieDto
    {
        public Guid Id { get; set; }
        public int Series { get; set; }
        public int Repeticiones { get; set; }
        public int Tiempo { get; set; }
        public string Segundos { get; set; }
        public string Intensidad { get; set; }
        public string Peso { get; set; }
        public string Agarre { get; set; }
        public string DescansoM { get; set; }
        public string DescansoS { get; set; }
        public string Comentario { get; set; }
        public string Distancia { get; set; }
    }
}
