/*
 * Flat Abono row with the scalar fields of AbonoDto, minus FechaBaja and Actividades.
 */
using System;

namespace ElnoRa.Web.DTOs.Abonos
{
    public class AbonoIndexDto
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public int Meses { get; set; }
        public int DiasAvisoVencimiento { get; set; }
        public decimal Precio { get; set; }
    }
}
