/*
 * Holds eight string properties with public getters and setters and no logic of its own, so
 * nothing here validates or converts any value.
 */
using Xamarin.Forms;
using ElnoRa.App.Helpers;

namespace ElnoRa.App
{
    public class GymParamViewModel
    {
        public string BannerTurnos { get; set; }
        public string BannerEntrenamiento { get; set; }
        public string BannerEnciclopedia { get; set; }
        public string Gif { get; set; }
        public string FondoLogin { get; set; }
        public string TurnosEspecifico { get; set; }
        public string SucursalPath { get; set; }
        public string Color { get; set; }

    }
}
