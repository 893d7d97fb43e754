namespace ElnoRa.Modelo
{
    /// <summary>
    /// State of a booking; both values mean a booked class.
    /// </summary>
    public enum EstadoReserva
    {
        Activa,
        RESERVADO
    }
}
