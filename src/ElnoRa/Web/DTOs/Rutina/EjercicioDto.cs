/*
 * Web-side Ejercicio with Nombre and Link. EsPorTiempo and NroOrden are stored as given, and
 * GrupoMuscular uses the ElnoRa.Modelo type directly.
 */
using ElnoRa.Modelo;
using System;

namespace ElnoRa.Web.DTOs.Rutina
{
    public class EjercicioDto
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public string Link { get; set; }
        public bool EsPorTiempo { get; set; }
        public int NroOrden { get; set; }
        public virtual GrupoMuscular GrupoMuscular { get; set; }
    }
}
