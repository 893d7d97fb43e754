namespace ElnoRa.Modelo
{
    /// <summary>
    /// A module the gym offers; only billable and selectable ones get a home tile.
    /// </summary>
    public class Modulo
    {
        public string Nombre { get; set; }
        public string Imagen { get; set; }
        public bool EsFacturable { get; set; }
        public bool EsSeleccionable { get; set; }
    }
}
