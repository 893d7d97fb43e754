/*
 * Carries one Encuesta entry linking a ClienteId and a ProfesorId. It stores the ProfesorNombre
 * text beside an integer Puntaje and free-text Comentarios.
 */
using ElnoRa.Modelo;
using System;

namespace DTOs.Xamarin
{
    public class EncuestaXamarin
    {
        public Guid Id { get; set; }

        public Guid ClienteId { get; set; }
        public Guid ProfesorId { get; set; }
        public string ProfesorNombre { get; set; }

        public DateTime Fecha { get; set; }

        public int Puntaje { get; set; }

        public string Comentarios { get; set; }
    }
}
