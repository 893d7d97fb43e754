/*
 * Shows one branch's weekly hours, address, email and phone on a Xamarin.Forms page built from a
 * SucursalDto. The constructor copies the DTO fields into labels, sets the DTO as binding context,
 * and wires a tap on the call element. That tap dials whatever number LlenarDatos wrote into the
 * phone label.
 */
namespace ElnoRa.App
{
    using Plugin.Messaging;
    using System;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    public partial class SucursalPage : ContentPage
    {
        private string telefono = "";
        public SucursalPage(SucursalDto sucursal)
        {
            this.InitializeComponent();

            // The back button appears only on iOS, and it closes the page by popping the modal
            // stack.
            this.VolverButton.IsVisible = Device.RuntimePlatform.Equals(Device.iOS);

            this.VolverButton.Clicked += async (sender, e) =>
            {
                await this.Navigation.PopModalAsync();
            };


            var tapGestureRecognizerTelefono = new TapGestureRecognizer();
            tapGestureRecognizerTelefono.Tapped += Tap_Tapped;
            llamada.GestureRecognizers.Add(tapGestureRecognizerTelefono);

            LlenarDatos(sucursal);
            this.BindingContext = sucursal;

        }

        private void Tap_Tapped(object sender, EventArgs e)
        {
            var phoneDialer = CrossMessaging.Current.PhoneDialer;
            // When the device cannot place calls, the tap does nothing.
            if (phoneDialer.CanMakePhoneCall)
            {
                phoneDialer.MakePhoneCall(lblTelefono.Text);
            }
        }

        /// <summary>
        /// An error while copying fields is shown in an alert titled with the page title, and
        /// IsBusy is cleared either way.
        /// </summary>
        private async Task LlenarDatos(SucursalDto sucursal)
        {
            try
            {
                this.IsBusy = true;
                lblHorarioLunes.Text = sucursal.HorarioLunes;
                lblHorarioMartes.Text = sucursal.HorarioMartes;
                lblHorarioMiercoles.Text = sucursal.HorarioMiercoles;
                lblHorarioJueves.Text = sucursal.HorarioJueves;
                lblHorarioViernes.Text = sucursal.HorarioViernes;
                lblHorarioSabado.Text = sucursal.HorarioSabado;
                lblHorarioDomingo.Text = sucursal.HorarioDomingo;

                lblDireccion.Text = sucursal.Direccion;
                lblEmail.Text = sucursal.Email;
                lblTelefono.Text = sucursal.Telefono;
            }
            catch (Exception ex)
            {
                await this.DisplayAlert(this.Title, ex.Message, "Aceptar");
            }
            finally
            {
                this.IsBusy = false;
            }
        }
    }
}
