/*
 * Shows one news item by putting its CuerpoHtml into the gif control's Source; the back button is
 * visible only on iOS and closes the modal page.
 */
using System;

using Xamarin.Forms;
using Plugin.Connectivity;
using Newtonsoft.Json;

namespace ElnoRa.App
{
    public partial class NoticiaPage : ContentPage
    {
        public NoticiaPage(NoticiaDto noticia)
        {
            InitializeComponent();

            VolverButton.IsVisible = Device.RuntimePlatform.Equals(Device.iOS);

            VolverButton.Clicked += async delegate {
                await Navigation.PopModalAsync();
            };

            gif.Source = noticia.CuerpoHtml;

        }
    }
}
