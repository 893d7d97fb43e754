/*
 * Flat client row in which Documento, Abono and Estado are display strings and TurnosDisponibles
 * is a plain count, with no nested objects.
 */
using System;

namespace ElnoRa.Web.DTOs.Clientes
{
    public class ClienteIndexDto
    {
        public Guid Id { get; set; }
        public string NombreCompleto { get; set; }
        public string Documento { get; set; }
        public string Abono { get; set; }
        public string Estado { get; set; }

        public int TurnosDisponibles { get; set; }
    }
}
