using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ElnoRa.App.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoticiasPage : ContentPage
    {
        /// <summary>
        /// The gym's news; choosing one opens it in NoticiaPage.
        /// </summary>
        public NoticiasPage()
        {
            InitializeComponent();

            // The close button is shown only on iOS.
            VolverButton.IsVisible = Device.RuntimePlatform.Equals(Device.iOS);
            VolverButton.Clicked += async (sender, e) => await Navigation.PopModalAsync();

            listView.ItemSelected += ListView_ItemSelected;

            // The page is its own binding context so the busy overlay follows IsBusy.
            BindingContext = this;

            LlenarDatos();
        }

        private async void LlenarDatos()
        {
            try
            {
                IsBusy = true;

                var noticias = JsonConvert.DeserializeObject<List<NoticiaDto>>(await BaseService.GetAsync("api/v1/noticia", string.Empty, false));

                listView.ItemsSource = noticias.OrderByDescending(v => v.Fecha).ToList();
            }
            catch (Exception ex)
            {
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is NoticiaDto noticia)
            {
                // Clearing the selection lets the same news be opened again; the null selection
                // that follows is skipped by the type check.
                listView.SelectedItem = null;
                await Navigation.PushModalAsync(new NoticiaPage(noticia));
            }
        }
    }
}
