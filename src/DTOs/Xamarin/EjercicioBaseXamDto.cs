/*
 * Plain record of an Ejercicio Id, Link and Nombre, with no logic.
 */
using System;

namespace DTOs.Xamarin
{
    public class EjercicioBaseXamDto
    {
        public Guid Id { get; set; }
        public string Link { get; set; }
        public string Nombre { get; set; }
    }
}
