/*
 * Minimal Profesor reference holding an Id and a single NombreCompleto string.
 */
using System;

namespace DTOs.Xamarin
{
    public class ProfesorXamDto
    {
        public Guid Id { get; set; }
        public string NombreCompleto { get; set; }
    }
}
