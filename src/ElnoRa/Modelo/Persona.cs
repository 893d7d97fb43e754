namespace ElnoRa.Modelo
{
    /// <summary>
    /// A person as a message's sender or receiver.
    /// </summary>
    public class Persona
    {
        public string NombreCompleto { get; set; }
    }
}
