/*
 * A modal Xamarin.Forms page that wires its cancel, save and close buttons and a date picker to
 * async handlers. Each handler except close sets IsBusy while it runs and shows any exception in
 * an alert titled with the page title. Save shows a long toast and then pops the modal, while
 * cancel and close only pop it. The Guid constructor runs the parameterless one first, so the
 * handlers are wired and LlenarDatos has started before the id is stored and LlenarDatosReserva
 * runs.
 */
using ElnoRa.App.Services;
using ElnoRa.Modelo;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TurnoPage : ContentPage
    {
        IList<Sede> sedeList = new List<Sede>();
        IList<Actividad> actividadList = new List<Actividad>();
        /// <summary>
        /// Set only by the Guid constructor, so it stays Guid.Empty when the page is built with the
        /// parameterless constructor.
        /// </summary>
        Guid HorarioId;

        public TurnoPage()
        {
            InitializeComponent();
            btnCancelar.Clicked += BtnCancelar_Clicked;
            btnGuardar.Clicked += BtnGuardar_Clicked;
            btnCerrar.Clicked += BtnCerrar_Clicked;
            ReservaDatePicker.DateSelected += ReservaDatePicker_DateSelected;

            // LlenarDatos is async void, so the constructor does not wait for it to finish.
            LlenarDatos();
            
            // Binding the page to itself lets the XAML bindings read the page's own properties.
            this.BindingContext = this;
        }

        public TurnoPage(Guid id): this()
        {
            HorarioId = id;
            LlenarDatosReserva();
        }

        private async void LlenarDatosReserva()
        {
            try
            {
                IsBusy = true;
            }
            catch (Exception ex)
            {
                // An async void method's caller cannot catch its exceptions, so each handler
                // catches them itself and shows the message here.
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
            finally
            {
                // The finally block clears IsBusy whether the work succeeded or threw.
                IsBusy = false;
            }
        }

        private async void ReservaDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            try
            {
                IsBusy = true;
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

        private async void BtnCerrar_Clicked(object sender, EventArgs e)
        {
            // Pops the modal directly, without the busy flag or error alert that Cancel uses.
            await Navigation.PopModalAsync();
        }

        private async void LlenarDatos()
        {
            try
            {
                IsBusy = true;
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

        private async void BtnGuardar_Clicked(object sender, EventArgs e)
        {
            try
            {
                IsBusy = true;
                // The toast is shown before PopModalAsync, so if popping throws, the message has
                // already appeared and the alert follows it.
                DependencyService.Get<IToast>().Long("Los datos se guardaron correctamente");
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

        private async void BtnCancelar_Clicked(object sender, EventArgs e)
        {
            try
            {
                IsBusy = true;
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
