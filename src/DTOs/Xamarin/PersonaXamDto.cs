/*
 * Base class holding identity fields shared by derived DTOs such as ClienteXamDto; the document
 * type and sexo are stored only as Guid references.
 */
using System;

namespace DTOs.Xamarin
{
    public class PersonaXamDto
    {
        public Guid Id { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public Guid TipoDocumentoId { get; set; }
        public string NroDocumento { get; set; }
        public string CorreoElectronico { get; set; }
        public Guid SexoId { get; set; }
        public DateTime FechaNacimiento { get; set; }
    }
}
