namespace ElnoRa.Modelo
{
    /// <summary>
    /// A branch of the gym.
    /// </summary>
    public class Sede
    {
    }
}
