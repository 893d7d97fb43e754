/*
 * Shows the signed-in client's profile in a form and saves changes to their phone numbers. On
 * construction the page loads document types from the API into a picker, fills the fields from the
 * client stored in Session under the active-user key, and preselects "DNI". Saving fetches the
 * full client record by id, overwrites only Telefono and Celular, and sends it back with a PUT.
 */
using DTOs.Xamarin;
using Newtonsoft.Json;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using ElnoRa.Modelo;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyProfilePage : ContentPage {
        public MyProfilePage() {
            InitializeComponent();

            // Binding to itself lets the page's own properties, such as IsBusy, act as binding
            // sources.
            BindingContext = this;

            btnCancelar.Clicked += BtnCancelar_Clicked;

            // LlenarDatos is async void, so the constructor returns before the data arrives, and
            // load errors surface as an alert rather than an exception.
            LlenarDatos();
        }

        private async void LlenarDatos() {
            try {
                IsBusy = true;

                List<TipoDocumento> tipoDocumentos = JsonConvert.DeserializeObject<List<TipoDocumento>>(await BaseService.GetAsync("api/v1/tipodocumento", "", false));

                pkTipoDoc.ItemsSource = tipoDocumentos.Select(v => v.Nombre).ToList();

                ClienteXamDto cliente = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;

                txtNombre.Text = cliente.Nombre;
                txtApellido.Text = cliente.Apellido;
                txtEmail.Text = cliente.CorreoElectronico;
                txtFechaNac.Date = cliente.FechaNacimiento;
                txtNroDoc.Text = cliente.NroDocumento;
                txtTelefono.Text = cliente.Telefono;
                txtCelu.Text = cliente.Celular;

                // The picker holds the names in the same order as tipoDocumentos, so the position
                // found here is the picker index; with no "DNI" entry, nothing is selected.
                var index = 0;
                foreach (TipoDocumento obj in tipoDocumentos) {
                    if(obj.Nombre.Equals("DNI")) {
                        pkTipoDoc.SelectedIndex = index;
                        break;
                    }

                    index++;
                }
            } catch (Exception ex) {
                await DisplayAlert(this.Title, ex.Message, "Aceptar");
            } finally {
                IsBusy = false;
            }
        }

        protected override void OnAppearing() {
            base.OnAppearing();
        }

        private void BtnCancelar_Clicked(object sender, EventArgs e) {
            // Cancelling drops unsaved edits by replacing the root page with a new MainPage.
            Application.Current.MainPage = new MainPage();
        }

        private async void BtnGuardar_Clicked(object sender, System.EventArgs e) {
            try {
                IsBusy = true;

                ClienteXamDto clienteXam = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;

                // Refetching the whole Cliente means fields not shown in the form go back in the
                // PUT unchanged.
                Cliente cliente = JsonConvert.DeserializeObject<Cliente>(await BaseService.GetAsync("api/v1/cliente", "id=" + clienteXam.Id, false));

                cliente.Telefono = txtTelefono.Text;
                cliente.Celular = txtCelu.Text;

                await BaseService.PutAsync("api/v1/cliente", JsonConvert.SerializeObject(cliente), false);

                DependencyService.Get<IToast>().Long("Los datos se guardaron correctamente");
            } catch (Exception ex) {
                await DisplayAlert("", ex.Message, "Aceptar");
            } finally {
                IsBusy = false;
            }
        }
    }
}
