/*
 * Pairs a client Id and NombreCompleto with a RutinaDto list that nothing initialises, so it may
 * be null.
 */
using System;
using System.Collections.Generic;

namespace ElnoRa.Web.DTOs.Rutina
{
    public class ClienteDto
    {
        public Guid Id { get; set; }
        public string NombreCompleto { get; set; }
        public IList<RutinaDto> Rutinas { get; set; }
    }
}
