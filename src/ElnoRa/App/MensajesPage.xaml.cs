/*
 * Runs a chat screen between the signed-in client, read from Session, and one other party whose id
 * and display name come through the two-argument constructor. That constructor stores both values,
 * sets the page title and starts loading the history. Loading fetches the conversation from the
 * API, maps each message to a MensajeModelo styled by which side sent it, sorts by Fecha and binds
 * the result to ChatListView. Sending posts a Mensaje and, only on success, appends a local bubble
 * to the same shared lista and rebinds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using FFImageLoading.Forms;
using Newtonsoft.Json;
using ElnoRa.Modelo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DTOs.Xamarin;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MensajesPage : ContentPage
    {
        Guid profesorId;
        string nombreCompleto;
        List<MensajeModelo> lista = new List<MensajeModelo>();

        public MensajesPage()
        {
            InitializeComponent();

            btnEnviar.Clicked += async (sender, e) =>
            {
                var cliente = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;
                // UTC minus three hours; the same value goes into both the stored message and the
                // local bubble, so sorting by Fecha places the new bubble consistently with the
                // loaded history.
                var fecha = DateTime.UtcNow.AddHours(-3);
                try
                {
                    var mensaje = new Mensaje
                    {
                        DestinoId = profesorId,
                        OrigenId = cliente.Id,
                        Fecha = fecha,
                        Leido = false,
                        Texto = txtMensaje.Text
                    };

                    var json = JsonConvert.SerializeObject(mensaje);

                    await BaseService.PostAsync("api/v1/mensaje", json);
                }
                catch (Exception ex)
                {
                    // A message that was not stored is shown as an error, not as a sent bubble.
                    await DisplayAlert(Title, ex.Message, "Aceptar");
                    return;
                }

                var modelo = new MensajeModelo
                {
                    EmailFrom = cliente.NombreCompleto,
                    EmailTo = nombreCompleto,
                    Mensaje = txtMensaje.Text,
                    Fecha = fecha,
                    BackgroundColor = Color.LightBlue,
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Leido = true
                };

                lista.Add(modelo);
                // List<T> raises no change events, so the source is cleared before a freshly
                // sorted sequence is bound.
                ChatListView.ItemsSource = null;
                ChatListView.ItemsSource = lista.OrderBy(v => v.Fecha);
                // The new bubble was appended last to lista, so this scrolls to it even though the
                // view shows the sorted sequence.
                ChatListView.ScrollTo(lista[lista.Count - 1], ScrollToPosition.MakeVisible, false);
                txtMensaje.Text = string.Empty;
            };

            BindingContext = this;

            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        public MensajesPage(Guid profesorId, string nombreCompleto)
            : this()
        {
            this.profesorId  = profesorId;
            this.nombreCompleto = nombreCompleto;
            Title = nombreCompleto;

            // LlenarMensajes is async void, so the constructor returns before the messages arrive;
            // its failures are caught inside it and shown as an alert.
            LlenarMensajes(this.profesorId);
        }

        private async void LlenarMensajes(Guid profesorId)
        {
            try
            {
                IsBusy = true;
                var cliente = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;
                var json = await BaseService.GetAsync("api/v1/cliente/mensajes", "idCliente=" + cliente.Id.ToString() + "&idProfesor=" + profesorId.ToString(), false);

                var mensajes = JsonConvert.DeserializeObject<List<Mensaje>>(json);

                // Messages whose OrigenId equals the client's id render light blue with white
                // text, right-aligned; all others render white with black text, left-aligned. A
                // null Origen or Destino falls back to nombreCompleto.
                lista = mensajes.Select(v => new MensajeModelo
                {
                    EmailFrom = v.Origen == null ? nombreCompleto : v.Origen.NombreCompleto,
                    EmailTo = v.Destino == null ? nombreCompleto : v.Destino.NombreCompleto,
                    Mensaje = v.Texto,
                    Fecha = v.Fecha,
                    BackgroundColor = v.OrigenId.Equals(cliente.Id) ? Color.LightBlue : Color.White,
                    TextColor = v.OrigenId.Equals(cliente.Id) ? Color.White : Color.Black,
                    HorizontalOptions = v.OrigenId.Equals(cliente.Id) ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand,
                    Leido = v.Leido
                })  .OrderBy(v => v.Fecha)
                    .ToList();

                ChatListView.ItemsSource = null;
                ChatListView.ItemsSource = lista;

                // ScrollTo needs an existing item, so an empty history skips scrolling.
                if(lista.Count > 0)
                {
                    ChatListView.ScrollTo(lista[lista.Count - 1], ScrollToPosition.MakeVisible, false);
                }

                // If any loaded message has Leido false, "MensajeNuevo" is published once through
                // MessagingCenter with this page as sender.
                if (lista.Any(v => !v.Leido))
                {
                    MessagingCenter.Send(this, "MensajeNuevo");
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
            finally
            {
                // Runs after both success and failure, so the busy flag is always cleared.
                IsBusy = false;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false without calling the base marks the press as unhandled, so default
            // back navigation proceeds.
            return false;
        }
    }
}
