/*
 * Web-side link between an abono and an actividad, carrying both Ids, a nested ActividadDto, and
 * integer Tipo and CantidadClases values. ActividadDto itself holds only Id and Nombre.
 */
using ElnoRa.Modelo;
using System;

namespace ElnoRa.Web.DTOs.Abonos
{
    public class AbonoActividadDto
    {
        public Guid Id { get; set; }
        public Guid AbonoId { get; set; }
        public Guid ActividadId { get; set; }
        public ActividadDto Actividad { get; set; }
        public int Tipo { get; set; }
        public int CantidadClases { get; set; }
    }

    public class ActividadDto
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
    }
}
