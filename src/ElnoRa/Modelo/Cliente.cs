namespace ElnoRa.Modelo
{
    /// <summary>
    /// The member's record as the server stores it.
    /// </summary>
    public class Cliente
    {
        public string CelularImei { get; set; }
        public string Telefono { get; set; }
        public string Celular { get; set; }
    }
}
