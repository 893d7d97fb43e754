/*
 * Shows one diet page: the diet's name goes to the title label and its CuerpoHtml value becomes
 * the gif view's source, while a back button, visible only on iOS, pops this page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DietaPage : ContentPage
    {
        
        public
            DietaPage(DTOs.DietaXamDto dieta)
        {
            InitializeComponent();
            VolverButton.IsVisible = (Device.RuntimePlatform.Equals(Device.iOS));

            VolverButton.Clicked += async (sender, e) =>
            {
                await Navigation.PopAsync();
            }; //fin click


            lblTitulo.Text = dieta.Nombre;
            gif.Source = dieta.CuerpoHtml;
        }
    }
}
