/*
 * Registers a client from a user-and-password form and then makes the app's main page the current
 * page. On construction the page starts an API request for the document types, and the register
 * handler later searches that list for the "DNI" entry. Registering checks the entered
 * credentials, looks up the person by document type and number, sends a registration PUT, fetches
 * the client record, and stores it in Session and Settings. Any exception is shown in an alert,
 * and IsBusy is turned on and off around both requests. The back handler clears Settings and
 * returns to the gym list.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElnoRa.Modelo;
using Newtonsoft.Json;
using DTOs.Xamarin;
using ElnoRa.App.Services;
using ElnoRa.App.Helpers;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : ContentPage
    {
        /// <summary>
        /// Starts empty and is replaced only when LlenarDatos finishes deserializing the API
        /// response.
        /// </summary>
        IList<TipoDocumento> tipoDocumentoLista = new List<TipoDocumento>();
        public RegisterPage()
        {
            InitializeComponent();
            btnRegister.Clicked += BtnRegister_Clicked;
            // LlenarDatos is async void, so the constructor does not wait for it, and the list can
            // still be empty when the page first appears.
            LlenarDatos();
            BindingContext = this;
        }
        private void BtnVolver_Clicked(object sender, EventArgs e)
        {
            // Clearing Settings first means no saved document or name carries over to the gym list
            // page.
            Settings.Clear();
            Application.Current.MainPage = new GymListPage("");
        }
        private async void LlenarDatos()
        {
            try
            {
                IsBusy = true;

                var tipoDocumentoServiceResult = await BaseService.GetAsync("api/v1/tipodocumento", "", false);

                tipoDocumentoLista = JsonConvert.DeserializeObject<List<TipoDocumento>>(tipoDocumentoServiceResult);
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
        private async void BtnRegister_Clicked(object sender, EventArgs e)
        {
            try
            {
                IsBusy = true;
                // Ends as the position of the first item named "DNI"; for a list [Pasaporte, DNI]
                // it ends as 1.
                int index = 0;
                foreach (var item in tipoDocumentoLista)
                {
                    if (item.Nombre.Equals("DNI"))
                    {
                        break;
                    }
                    index++;
                }

                string usuarioNombre = txtUsuario.Text
                    ;

                // The user "TEST" with password "123456" (case-insensitive) uses document number
                // "789"; any other input must have the user text exactly equal to the password
                // text.
                if (txtUsuario.Text.ToUpper().Equals("TEST") && txtClave.Text.ToUpper().Equals("123456"))
                {
                    usuarioNombre = "789";

                }
                else if (!txtUsuario.Text.Equals(txtClave.Text))
                {

                    throw new Exception("Usuario o Clave Incorrectas");
                }


                // If the DNI entry has Id 2 and the user typed 30111222, the query is
                // tipoDocumento=2&numeroDocumento=30111222.
                string url = string.Format("tipoDocumento={0}&numeroDocumento={1}", tipoDocumentoLista[index].Id
                    .ToString()
                    .ToUpper(),
                    usuarioNombre);
                string serviceResult;

                serviceResult = await BaseService.GetAsync("api/v1/persona/xamarin", url, false);

                PersonaXamDto persona = JsonConvert.DeserializeObject<PersonaXamDto>(serviceResult);

                string json = JsonConvert.SerializeObject(new Cliente { CelularImei = "" });

                await BaseService.PutAsync(string.Format("api/v1/registro?id={0}", persona.Id), json
                   , false);

                serviceResult = await BaseService.GetAsync("api/v1/cliente/xamarin", string.Format("id={0}", persona.Id), false);



                ClienteXamDto clienteXamDto = JsonConvert.DeserializeObject<ClienteXamDto>(serviceResult);


                // Session is cleared before the add so only this client is held as the active
                // user.
                Session.Clear();
                Session.Add(Constantes.UsuarioActivoKey, clienteXamDto);


                // Saves the list position of the DNI entry, not its Id.
                Settings.TipoDocumentoSettings = index;
                Settings.NumeroDocumentoSettings = usuarioNombre;
                Settings.FullNameSettings = clienteXamDto.NombreCompleto;

                Application.Current.MainPage = new MainPage();
            }
            catch (Exception ex)
            {
                // Any exception whose message contains "404" gets the wrong-data alert instead of
                // its own message.
                if (ex.Message.Contains("404"))
                {
                    await DisplayAlert(Title, "Los Datos Ingresados Son Incorrectos", "Aceptar");
                    return;
                }

                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
