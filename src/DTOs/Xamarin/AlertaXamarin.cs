/*
 * Plain pair of a Nombre string and an integer Dias count, with no logic.
 */
namespace DTOs.Xamarin
{
    public class AlertaXamarin
    {
        public string Nombre { get; set; }

        public int Dias { get; set; }
    }
}
