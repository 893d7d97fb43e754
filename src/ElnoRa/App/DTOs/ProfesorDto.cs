/*
 * Carries a teacher's identity, document, contact, login and sede data between layers. Each
 * related entity appears both as a Guid key and as a nested DTO, and SedeId is nullable, so a
 * teacher may have no sede.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ElnoRa.App.DTOs
{
    public class ProfesorDto
    {
        public Guid Id { get; set; }

        public string Nombre { get; set; }

        public string Apellido { get; set; }

        /// <summary>
        /// TipoDocumentoId and the TipoDocumento object are separate properties, and nothing here
        /// keeps them in step.
        /// </summary>
        public Guid TipoDocumentoId { get; set; }
        public virtual TipoDocumentoDto TipoDocumento { get; set; }

        public string NroDocumento { get; set; }

        public string CorreoElectronico { get; set; }
        public Guid SexoId { get; set; }
        public virtual SexoDto Sexo { get; set; }

        public DateTime FechaNacimiento { get; set; }

        public DateTime? FechaBaja { get; set; }

        // para verlo mejor en las consultas
        public string NombreCompleto { get; set; }

        public string Matricula { get; set; }

        public bool EsMusculacion { get; set; }

        public bool EvaluacionMensual { get; set; }

        public string UserName { get; set; }

        /// <summary>
        /// Password travels as a plain string property of the DTO.
        /// </summary>
        public string Password { get; set; }

        public DateTime FechaAlta { get; set; }

        public Guid PerfilId { get; set; }
        public Guid? SedeId { get; set; }
        public virtual SedeDto Sede { get; set; }
    }
}
