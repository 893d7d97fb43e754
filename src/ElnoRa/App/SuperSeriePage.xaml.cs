/*
 * Shows the exercises of one superset that are scheduled for a given weekday, and opens a video
 * page when one is tapped. The constructor stores the exercise list and superset number, wires the
 * list and the close button, then starts loading. LlenarDatos wraps LlenarEjercicios with the busy
 * flag and an error alert. LlenarEjercicios filters the DTOs and projects them into EjercicioData
 * rows for the list view. Selecting a row reads its exercise id and clears the selection before
 * navigating.
 */
using DTOs.Xamarin;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuperSeriePage : ContentPage
    {

        /// <summary>
        /// Full list handed in by the caller; each load filters it again and never modifies it.
        /// </summary>
        private IList<EjercicioXamDto> ejercicios;
        /// <summary>
        /// Superset number that rows must match; a row whose SuperSerie is null never equals it, so
        /// such rows are never shown.
        /// </summary>
        private int superSerie;

        public SuperSeriePage(int superSerie, IList<EjercicioXamDto> ejercicios, DayOfWeek dia)
        {
            this.InitializeComponent();
            // Bindings in the page's markup resolve against this page's own properties.
            this.BindingContext = this;

            listView.ItemSelected += ListView_ItemSelected;
            this.ejercicios = ejercicios;
            this.superSerie = superSerie;

            // The close button is visible only on iOS and pops the modal stack, so this page is
            // expected to be pushed modally.
            VolverButton.IsVisible = Device.RuntimePlatform.Equals(Device.iOS);
            VolverButton.Clicked += async (sender, e) =>
            {
                await Navigation.PopModalAsync();
            };

            // LlenarDatos is async void, so the constructor returns before the list is filled, and
            // its errors are handled inside it rather than reaching the caller.
            LlenarDatos(dia);
            NavigationPage.SetBackButtonTitle(this, String.Empty);
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The "as" cast gives null both for a cleared selection and for a non-EjercicioData
            // item.
            var item = ((ListView)sender).SelectedItem as EjercicioData;

            // Clearing SelectedItem below raises ItemSelected again with null; this check ends
            // that second call.
            if (item != null)
            {
                // The video code is the exercise id as a decimal string, e.g. id 42 gives "42".
                string videoCode = item.EjercicioId.ToString();
                ((ListView)sender).SelectedItem = null;

                await Navigation.PushModalAsync(new VideoPage(videoCode));
            }
        }

        private async void LlenarDatos(DayOfWeek dia)
        {
            try
            {
                // Set before the await and reset in finally, so the busy flag drops even when
                // loading throws.
                this.IsBusy = true;

                await LlenarEjercicios(dia);
            }
            catch (Exception ex)
            {
                // Any exception, such as a malformed link rejected by the Uri constructor, is
                // shown as an alert titled with the page title.
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        private async System.Threading.Tasks.Task LlenarEjercicios(DayOfWeek dia)
        {
            // Cleared first; ToList throws before the new list is assigned, so a failed load
            // leaves the list empty rather than stale.
            listView.ItemsSource = null;

            // A row is kept when its superset matches, the day's flag is true and the link is not
            // blank; e.g. SeriesCount 4 gives the text "Series: 4". ToList runs the query
            // immediately, so link errors surface here.
            if (dia == DayOfWeek.Monday)
            {
                listView.ItemsSource =
                    ejercicios.Where(v => v.SuperSerie == this.superSerie && v.Lunes == true && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).
                    Select(v => new EjercicioData { EjercicioId = v.Ejercicio.Id, Nombre = v.EjercicioNombre, SuperSerie = v.SuperSerie ?? 0, Series = "Series: " + v.SeriesCount, Repeticiones = "Repeticiones: " + v.RepeticionesCount, Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link)) })
                    .ToList();
            }

            // Same filter and projection as Monday, testing the Martes flag instead.
            if (dia == DayOfWeek.Tuesday)
            {
                listView.ItemsSource =
                    ejercicios.Where(v => v.SuperSerie == this.superSerie && v.Martes == true && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).
                    Select(v => new EjercicioData { EjercicioId = v.Ejercicio.Id, Nombre = v.EjercicioNombre, SuperSerie = v.SuperSerie ?? 0, Series = "Series: " + v.SeriesCount, Repeticiones = "Repeticiones: " + v.RepeticionesCount, Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link)) })
                    .ToList();
            }

            // Wednesday tests the Miercoles flag.
            if (dia == DayOfWeek.Wednesday)
            {
                listView.ItemsSource =
                    ejercicios.Where(v => v.SuperSerie == this.superSerie && v.Miercoles == true && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).
                    Select(v => new EjercicioData { EjercicioId = v.Ejercicio.Id, Nombre = v.EjercicioNombre, SuperSerie = v.SuperSerie ?? 0, Series = "Series: " + v.SeriesCount, Repeticiones = "Repeticiones: " + v.RepeticionesCount, Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link)) })
                    .ToList();
            }

            // Thursday tests the Jueves flag.
            if (dia == DayOfWeek.Thursday)
            {
                listView.ItemsSource =
                    ejercicios.Where(v => v.SuperSerie == this.superSerie && v.Jueves == true && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).
                    Select(v => new EjercicioData { EjercicioId = v.Ejercicio.Id, Nombre = v.EjercicioNombre, SuperSerie = v.SuperSerie ?? 0, Series = "Series: " + v.SeriesCount, Repeticiones = "Repeticiones: " + v.RepeticionesCount, Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link)) })
                    .ToList();
            }

            // Friday tests the Viernes flag.
            if (dia == DayOfWeek.Friday)
            {
                listView.ItemsSource =
                    ejercicios.Where(v => v.SuperSerie == this.superSerie && v.Viernes == true && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).
                    Select(v => new EjercicioData { EjercicioId = v.Ejercicio.Id, Nombre = v.EjercicioNombre, SuperSerie = v.SuperSerie ?? 0, Series = "Series: " + v.SeriesCount, Repeticiones = "Repeticiones: " + v.RepeticionesCount, Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link)) })
                    .ToList();
            }

            // Saturday tests the Sabado flag.
            if (dia == DayOfWeek.Saturday)
            {
                listView.ItemsSource =
                    ejercicios.Where(v => v.SuperSerie == this.superSerie && v.Sabado == true && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).
                    Select(v => new EjercicioData { EjercicioId = v.Ejercicio.Id, Nombre = v.EjercicioNombre, SuperSerie = v.SuperSerie ?? 0, Series = "Series: " + v.SeriesCount, Repeticiones = "Repeticiones: " + v.RepeticionesCount, Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link)) })
                    .ToList();
            }

            // Sunday tests the Domingo flag; the seven branches cover every defined DayOfWeek
            // value.
            if (dia == DayOfWeek.Sunday)
            {
                listView.ItemsSource =
                    ejercicios.Where(v => v.SuperSerie == this.superSerie && v.Domingo == true && !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).
                    Select(v => new EjercicioData { EjercicioId = v.Ejercicio.Id, Nombre = v.EjercicioNombre, SuperSerie = v.SuperSerie ?? 0, Series = "Series: " + v.SeriesCount, Repeticiones = "Repeticiones: " + v.RepeticionesCount, Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link)) })
                    .ToList();
            }
        }
    }
}
