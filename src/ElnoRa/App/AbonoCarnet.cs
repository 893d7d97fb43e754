using System.Collections.Generic;
using DTOs.Xamarin;

namespace ElnoRa.App
{
    /// <summary>
    /// Display model for one membership card: a name, an expiry value and the activities it covers.
    /// </summary>
    public class AbonoCarnet
    {
        public string Nombre {get;set;}
        public string Vencimiento {get;set;}
        public IList<ActividadXamDto> Actividades { get; set; }
        public Xamarin.Forms.Color VencColor { get;set; }
    }
}
