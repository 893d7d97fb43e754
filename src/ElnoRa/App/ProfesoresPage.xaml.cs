/*
 * Loads the teacher list from the API, turns each teacher into a display row, and shows it in the
 * list. Tapping a row opens the messages page for that teacher.
 */
using FFImageLoading.Forms;
using Newtonsoft.Json;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using ElnoRa.Modelo;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfesoresPage : ContentPage
    {
        public ProfesoresPage()
        {
            InitializeComponent();

            BindingContext = this;

            listView.ItemTapped += ListView_ItemTapped;

            // LlenarDatos is async void, so the constructor returns before the list is filled.
            LlenarDatos();
        }

        async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The cast works because ItemsSource holds ProfesorData rows. After navigating, the
            // selection is cleared so the same row can be tapped again.
            var item = (sender as ListView).SelectedItem as ProfesorData;
            if (item != null)
            {
                await Navigation.PushAsync(new MensajesPage(item.Id, item.NombreCompleto));
            }
            (sender as ListView).SelectedItem = null;
        }

        async void LlenarDatos()
        {
            try
            {
                IsBusy = true;
                var r = await BaseService.GetAsync("api/v1/profesor");
                var profesores = JsonConvert.DeserializeObject<List<Profesor>>(r);
                // With two activities, "Matemáticas" and "Física", Actividad becomes "Profesor de
                // Matemáticas...". With one activity it shows just its name, and with none it
                // shows fixed text. The PNG data-URI prefix is stripped before base64 decoding.
                listView.ItemsSource = profesores.Select(v => new ProfesorData
                {
                    Id = v.Id,
                    NombreCompleto = v.NombreCompleto,
                    Actividad = v.Actividades.Count == 0 ? "Profesor sin Actividad Asignada" : $"Profesor de {(v.Actividades.Count > 1 ? v.Actividades.First().Nombre + "..." : v.Actividades.First().Nombre)}",
                    Foto = ImageHelper.ImageFromBase64(v.Foto.Replace("data:image/png;base64,", ""))
                }).ToList();
            }
            catch (Exception ex)
            {
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
            finally
            {
                // IsBusy is reset here even when the request or parsing fails.
                IsBusy = false;
            }
        }
    }

    public class ProfesorData
    {
        public Guid Id { get; set; }
        public String NombreCompleto { get; set; }
        public string Actividad { get; set; }
        public ImageSource Foto { get; set; }
    }
}
