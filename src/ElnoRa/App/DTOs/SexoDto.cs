/*
 * Lookup entry for a sex: an identifier and a display name.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ElnoRa.App.DTOs
{
    public class SexoDto
    {

        public Guid Id { get; set; }

        public string Nombre { get; set; }
    }
}
