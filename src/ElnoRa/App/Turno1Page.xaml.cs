/*
 * Shows one class on a given date as a modal page, and lets the user book it, cancel an existing
 * booking, or close the page. Both constructors wire the three buttons and then fill the labels
 * from the class object and date they stored. Booking fetches the client's current record from the
 * server before posting a reservation. Cancelling first checks the minutes left before the class
 * against its cancellation limit. After a booking attempt, or after a successful cancellation, the
 * page marks the class's Estado, refreshes the toolbar of the shared TurnosPage instance for the
 * same date, and closes itself.
 */
using DTOs.Xamarin;
using FFImageLoading.Forms;
using Newtonsoft.Json;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using ElnoRa.Modelo;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class Turno1Page : ContentPage
    {
        private IList<Sede> sedeList = new List<Sede>();
        private IList<Actividad> actividadList = new List<Actividad>();
        /// <summary>
        /// Text that MyTap_Tapped shows in an alert.
        /// </summary>
        private string turnosDisponiblesLeyenda = string.Empty;
        /// <summary>
        /// The class on display: EstaReservado decides which button is visible, and Estado is
        /// rewritten after booking or cancelling.
        /// </summary>
        private ActividadData clase;
        /// <summary>
        /// Day the class is viewed for; it is shown after the schedule and passed to LlenarToolbar.
        /// </summary>
        private DateTime fecha;

        public Turno1Page()
        {
            InitializeComponent();
            btnReservado.Clicked += BtnReservado_Clicked;
            btnReservar.Clicked += BtnReservar_Clicked;
            btnCancelar.Clicked += BtnCancelar_Clicked;
            LlenarDatos();
            BindingContext = this;
        }

        /// <summary>
        /// Stores the class and date before LlenarDatos, which reads both.
        /// </summary>
        public Turno1Page(ActividadData entidad, DateTime fecha)
        {
            InitializeComponent();
            btnReservado.Clicked += BtnReservado_Clicked;
            btnReservar.Clicked += BtnReservar_Clicked;
            btnCancelar.Clicked += BtnCancelar_Clicked;
            clase = entidad;
            this.fecha = fecha;
            LlenarDatos();
            BindingContext = this;
        }
        #region Metodos
        /// <summary>
        /// Declared async void, so any exception here is shown as an alert instead of reaching the
        /// caller.
        /// </summary>
        private async void LlenarDatos()
        {
            try
            {
                IsBusy = true;
                btnReservado.IsVisible = clase.EstaReservado;
                btnReservar.IsVisible = !clase.EstaReservado;
                // Free places are capacity minus reservations, for example capacity 20 with 5
                // reserved shows 15.
                CantidadDisponibles.Text = (clase.Capacidad - clase.CntReservas).ToString();
                CantidadReservas.Text = clase.CntReservas.ToString();
                labelClase.Text = clase.Nombre;
                labelLugar.Text = clase.Lugar;
                // The MMM part gives an abbreviated month name in the current culture.
                labelHorario.Text = clase.Horario + ", " + fecha.ToString("dd-MMM-yy");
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
        #endregion Metodos

        #region Eventos
        private async void MyTap_Tapped(object sender, EventArgs e)
        {
            await DisplayAlert(Title, turnosDisponiblesLeyenda, "Aceptar");
        }

        private async void BtnReservar_Clicked(object sender, EventArgs e)
        {
            try
            {
                IsBusy = true;
                // Reloads the client from the server by the session user's id, so the
                // remaining-turn count is current and not the session copy.
                ClienteXamDto usuario = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;
                string resultado = await BaseService.GetAsync("api/v1/cliente/xamarin", "id=" + usuario.Id.ToString(), false);
                ClienteXamDto cliente = JsonConvert.DeserializeObject<ClienteXamDto>(resultado);
                // Zero or negative remaining turns block the booking before anything is posted.
                if (cliente.TurnosDisponibles <= 0)
                {
                    await DisplayAlert(Title, "No tienes más Clases Disponibles para realizar Reservas", "Aceptar");
                    return;
                }
                try
                {
                    string data = JsonConvert.SerializeObject(new Reserva()
                    {
                        ClaseId = new Guid(clase.ClaseId),
                        ClienteId = cliente.Id,
                        EstadoReserva = EstadoReserva.RESERVADO
                    });
                    await BaseService.PostAsync("api/v1/reserva", data);
                    clase.Estado = "RESERVADO";
                }
                catch (Exception ex)
                {
                    // Expects the exception message to be a JSON ResponseError from the server.
                    // After the alert, execution falls through, so the toolbar is refreshed and
                    // the page still closes.
                    ResponseError responseError = JsonConvert.DeserializeObject<ResponseError>(ex.Message);
                    await DisplayAlert(Title, responseError.Message, "Aceptar");
                }

                // Runs whether or not the post succeeded.
                TurnosPage.myTurnosPage.LlenarToolbar(fecha);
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

        private async void BtnReservado_Clicked(object sender, EventArgs e)
        {
            try
            {
                IsBusy = true;

                try
                {
                    // Minutes until the class starts, rounded to an int. For example, 90.4 minutes
                    // gives 90, and with a limit of 120 that is blocked. Classes already started
                    // give negative values and are also blocked.
                    int cancela = Convert.ToInt32((clase.Fecha.Subtract(DateTime.Now).TotalMinutes));
                    if (cancela <= clase.TiempoMaximoCancelacion)
                    {
                        await DisplayAlert(Title, "No puedes cancelar está clase ya que estás dentro del tiempo límite", "Aceptar");
                        return;
                    }
                    // The reservation is removed by its own id, not by the class id.
                    await BaseService.DeleteAsync("api/v1/reserva", "id=" + clase.ReservaId);

                }
                catch (Exception ex)
                {
                    // A failed delete is shown and the page stays open, since the booking still
                    // stands.
                    await DisplayAlert(Title, ex.Message, "Aceptar");
                    return;
                }
                // Reached only after a successful delete, which clears the reserved state.
                clase.Estado = "";
                TurnosPage.myTurnosPage.LlenarToolbar(fecha);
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

        /// <summary>
        /// Closes the page without changing the booking.
        /// </summary>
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

        #endregion Eventos
    }
}
