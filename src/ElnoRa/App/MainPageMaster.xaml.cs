/*
 * Builds the side menu of the master-detail shell and fills its header with the signed-in client's
 * name and photo. The constructor adds fixed menu entries to the list, exposes that list through a
 * public field, and then starts LlenarDatos. LlenarDatos chains three API calls, each built from
 * the result of the one before and from values kept in Settings.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using DTOs.Xamarin;
using ElnoRa.App.Services;
using static ElnoRa.App.Helpers.Settings;
using static ElnoRa.App.Helpers.ImageHelper;
using ElnoRa.Modelo;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPageMaster : ContentPage
    {
        /// <summary>
        /// Set in the constructor to the same object as the XAML-named listView, so code outside
        /// this class can reach the menu list.
        /// </summary>
        public ListView ListView;
        public MainPageMaster()
        {
            InitializeComponent();
            var masterPageItems = new List<MainPageMenuItem>();

            // In each entry, TargetType is the page type to open when the entry is chosen, Title
            // is the visible text and Icono is the image file.
            masterPageItems.Add(new MainPageMenuItem
            {
                Id = 0,
                Icono = "home.png",
                ClassId = "SportManager",
                Title = "Inicio",
                TargetType = typeof(MainPageDetail)
            });

            masterPageItems.Add(new MainPageMenuItem
            {
                Id = 2,
                Icono = "reservas.png",
                ClassId = "Medidas Corporales",
                Title = "Medidas Corporales",
                TargetType = typeof(MedidasCorporalesPage)
            });

            masterPageItems.Add(new MainPageMenuItem
            {
                Id = 2,
                Icono = "reservas.png",
                ClassId = "Mis Reservas",
                Title = "Mis Turnos",
                TargetType = typeof(MisTurnosPage)
            });

            masterPageItems.Add(new MainPageMenuItem
            {
                Id = 3,
                Icono = "encuesta.png",
                ClassId = "Mis Encuestas",
                Title = "Mis Encuestas",
                TargetType = typeof(EncuestasPage)
            });

            masterPageItems.Add(new MainPageMenuItem
            {
                Id = 7,
                Icono = "sucursales.png",
                ClassId = "Sucursales",
                Title = "Sucursales",
                TargetType = typeof(SucursalesPage)
            });

            masterPageItems.Add(new MainPageMenuItem
            {
                Id = 7,
                Icono = "",
                ClassId = "Logoff",
                Title = "Cerrar Sesion",
                TargetType = typeof(LogOffPage)
            });

            listView.ItemsSource = masterPageItems;

            ListView = listView;

            // Not awaited: the constructor returns while the member lookup runs, and the header
            // fills in later. LlenarDatos shows its own errors in an alert.
            LlenarDatos();
           
           
        }


        private async void LlenarDatos()
        {
            try
            {
                // The document types are fetched first because the person lookup needs the type's
                // Id rather than the value kept in Settings.
                string ResultTipoDoc = await BaseService.GetAsync("api/v1/tipodocumento");

                List < TipoDocumento > tipoDocs = JsonConvert.DeserializeObject<List<TipoDocumento>>(ResultTipoDoc);

                // TipoDocumentoSettings is used as a position in the returned list, so it only
                // matches while the API keeps the same order. An index out of range throws and
                // ends in the alert. The Id is sent as uppercase text.
                var queryPersona = $"tipoDocumento={tipoDocs[TipoDocumentoSettings].Id.ToString().ToUpper()}&numeroDocumento={NumeroDocumentoSettings}";

                string ResultPersona = await BaseService.GetAsync("api/v1/persona/xamarin", queryPersona);

                PersonaXamDto persona = JsonConvert.DeserializeObject<PersonaXamDto>(ResultPersona);

                // The client is looked up by the person's Id, and a null person throws here and
                // goes to the catch.
                var queryCliente = $"id={persona.Id}";

                string ResultClientes = await BaseService.GetAsync("api/v1/cliente/xamarin", queryCliente);

                ClienteXamDto cliente = JsonConvert.DeserializeObject<ClienteXamDto>(ResultClientes);

                if (!string.IsNullOrWhiteSpace(cliente.Foto))
                {
                    // Only the PNG and JPEG data-URI prefixes are removed, which leaves plain
                    // base64 for ImageFromBase64.
                    imgAvatar.Source = ImageFromBase64(cliente.Foto.Replace("data:image/png;base64,", "").Replace("data:image/jpeg;base64,", ""));
                }

                // The name is kept in Settings as well as being shown in the header.
                FullNameSettings = cliente.NombreCompleto;

                lblFullName.Text = FullNameSettings;
            }
            catch (Exception ex)
            {
                // Any failure in the chain, whether network, JSON or null, shows its message under
                // the page title, and the header stays as far as it got.
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
        }
    }
}
