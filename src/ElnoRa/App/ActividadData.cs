/*
 * Holds one class activity with its booking state, deriving full, reserved and no-slot flags from
 * Estado, Capacidad, CntReservas and EstaFinalizada.
 */
namespace ElnoRa.App
{
    using System;
    public class ActividadData
    {
        public string ClaseId { get; set; }
        public string Nombre { get; set; }
        public string Datos { get; set; }
        public string Horario { get; set; }
        public string Profesor { get; set; }
        public string Estado { get; set; }
        public string ReservaId { get; set; }
        public string Lugar { get; set; }
        public DateTime Fecha { get; set; }
        public int TiempoMaximoCancelacion { get; set; }
        public bool EstaFinalizada { get; set; }
        public int Capacidad{ get; set; }
        public int CntReservas{ get; set; }
        public string SedeId { get; set; }
        /// <summary>
        /// With Capacidad 10 and CntReservas 10, an unreserved, unfinished class counts as full.
        /// </summary>
        public bool ClaseSinCapacidad
		{
			get{
				return Capacidad <= CntReservas && !EstaReservado && !EstaFinalizada;
			}
		}

        /// <summary>
        /// Estado must not be null, and the match is exact and case-sensitive.
        /// </summary>
        public bool ClaseSinTurno
		{
			get{
                return Estado.Equals("CLASE SIN TURNO");
			}
		}

		public bool NoEsClaseSinTurno
		{
			get
			{
				return !ClaseSinTurno;
			}
		}

		/// <summary>
		/// A finished class never counts as reserved, even if Estado says so.
		/// </summary>
		public bool EstaReservado
		{
			get
			{
				return Estado.Equals("RESERVADO") && !EstaFinalizada;
			}
		}

		public bool NoEstaReservado
		{
			get
			{
				return !EstaReservado;
			}
		}

		/// <summary>
		/// True only for an unfinished, unreserved class with seats left.
		/// </summary>
		public bool NoEstaCompleto
		{
			get
			{
				return !ClaseSinCapacidad && !EstaReservado && !EstaFinalizada;
			}
		}
        
	}
}
