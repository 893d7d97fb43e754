namespace ElnoRa.Modelo
{
    /// <summary>
    /// An activity of the gym.
    /// </summary>
    public class Actividad
    {
        public string Nombre { get; set; }
    }
}
