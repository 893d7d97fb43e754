/*
 * Lookup entry for a document type: an identifier and a name.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ElnoRa.App.DTOs
{
    public class TipoDocumentoDto
    {
       public Guid Id { get; set; }
       public string Nombre { get; set; }
    }
}
