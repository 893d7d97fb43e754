namespace ElnoRa.Modelo
{
    /// <summary>
    /// State of a class in the gym's calendar.
    /// </summary>
    public enum EstadoCalendario
    {
    }
}
