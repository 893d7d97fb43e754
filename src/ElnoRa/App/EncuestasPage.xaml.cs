/*
 * Loads the active user's surveys from the API into a list view when the page is built, lets the
 * user set a 1–5 star rating on each row, and on save sends every survey back with one PUT each
 * before closing the modal page. A star tap writes its number into an Entry in the same row, so
 * the rating travels through that control rather than through the field. Loading and saving both
 * raise IsBusy for their duration and show any exception in an alert.
 */
using DTOs.Xamarin;
using Newtonsoft.Json;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EncuestasPage
    {
        /// <summary>
        /// Value of the most recently tapped star, shared by all rows and overwritten on each tap.
        /// </summary>
        int calificacion;
        public bool MostrarMensaje { get; set; }
        public EncuestasPage()
        {

            InitializeComponent();
            // Bindings on this page resolve against the page's own properties, such as
            // MostrarMensaje and IsBusy.
            BindingContext = this;

            // LlenarDatos is async void, so the constructor returns before the data arrives and
            // the list fills in later.
            LlenarDatos();
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        /// <summary>
        /// Expects the tapped Image to sit in a StackLayout with five star images at indices 0–4,
        /// and that layout's parent to hold an Entry at index 3. For example, a ClassId of "3"
        /// fills stars 1–3 and empties stars 4–5.
        /// </summary>
        void Tap1_Tapped(object sender, EventArgs e)
        {
            var img = sender as Image;
            var stack = img.Parent as StackLayout;
            // A null ClassId converts to 0, and non-numeric text throws.
            calificacion = Convert.ToInt32(img.ClassId);

            var imgEstrella1 = stack.Children[0] as Image;
            var imgEstrella2 = stack.Children[1] as Image;
            var imgEstrella3 = stack.Children[2] as Image;
            var imgEstrella4 = stack.Children[3] as Image;
            var imgEstrella5 = stack.Children[4] as Image;

            var puntaje = ((StackLayout)((StackLayout)img.Parent).Parent).Children[3] as Entry;
            // The Entry is written before the switch, so a value of 0 still shows "0" even though
            // no star changes.
            puntaje.Text = calificacion.ToString();
            switch (calificacion)
            {
                case 1:
                    imgEstrella1.Source = ImageSource.FromFile("estrellaselec.png");
                    imgEstrella2.Source = ImageSource.FromFile("estrella.png");
                    imgEstrella3.Source = ImageSource.FromFile("estrella.png");
                    imgEstrella4.Source = ImageSource.FromFile("estrella.png");
                    imgEstrella5.Source = ImageSource.FromFile("estrella.png");
                    break;
                case 2:
                    imgEstrella1.Source = ImageSource.FromFile("estrellaselec.png");
                    imgEstrella2.Source = ImageSource.FromFile("estrellaselec.png");
                    imgEstrella3.Source = ImageSource.FromFile("estrella.png");
                    imgEstrella4.Source = ImageSource.FromFile("estrella.png");
                    imgEstrella5.Source = ImageSource.FromFile("estrella.png");
                    break;
                case 3:
                    imgEstrella1.Source = ImageSource.FromFile("estrellaselec.png");
                    imgEstrella2.Source = ImageSource.FromFile("estrellaselec.png");
                    imgEstrella3.Source = ImageSource.FromFile("estrellaselec.png");
                    imgEstrella4.Source = ImageSource.FromFile("estrella.png");
                    imgEstrella5.Source = ImageSource.FromFile("estrella.png");
                    break;
                case 4:
                    imgEstrella1.Source = ImageSource.FromFile("estrellaselec.png");
                    imgEstrella2.Source = ImageSource.FromFile("estrellaselec.png");
                    imgEstrella3.Source = ImageSource.FromFile("estrellaselec.png");
                    imgEstrella4.Source = ImageSource.FromFile("estrellaselec.png");
                    imgEstrella5.Source = ImageSource.FromFile("estrella.png");
                    break;
                case 5:
                    imgEstrella1.Source = ImageSource.FromFile("estrellaselec.png");
                    imgEstrella2.Source = ImageSource.FromFile("estrellaselec.png");
                    imgEstrella3.Source = ImageSource.FromFile("estrellaselec.png");
                    imgEstrella4.Source = ImageSource.FromFile("estrellaselec.png");
                    imgEstrella5.Source = ImageSource.FromFile("estrellaselec.png");
                    break;
                // Values outside 1–5 leave the star images as they were.
                default:
                    break;
            }
        }

        async void LlenarDatos()
        {
            try
            {
                IsBusy = true;
                // The session stores the user as a plain object, so it is cast back to
                // ClienteXamDto here.
                var usuario = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;

                var cadena = await BaseService.GetAsync("api/v1/cliente/encuesta", "id=" + usuario.Id.ToString(), false);
                var listaEncuestas = JsonConvert.DeserializeObject<List<EncuestaXamarin>>(cadena);

                // Save casts ItemsSource back to List<EncuestaXamarin>, so the list must be
                // assigned as this type.
                listView.ItemsSource = listaEncuestas;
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

        async void guardarButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                IsBusy = true;
                // If loading failed, ItemsSource is null and the loop's exception ends up in the
                // alert below.
                var lista = listView.ItemsSource as List<EncuestaXamarin>;
                foreach (var item in lista)
                {
                    var json = JsonConvert.SerializeObject(item);
                    // Surveys are sent one at a time, in order. If one fails, the ones before it
                    // are already saved and the page stays open.
                    await BaseService.PutAsync("api/v1/encuesta?id=" + item.Id, json, false);
                }
                // Closes the page with PopModalAsync, so the page must have been pushed as a
                // modal.
                await Navigation.PopModalAsync();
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
    }
}
