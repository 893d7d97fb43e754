/*
 * Shows the signed-in client's card. The constructor wires the navigation handlers and then starts
 * LlenarDatos without awaiting it, so the page appears before the data arrives. LlenarDatos
 * fetches the client by the session user's id, fills name, document, status and photo, and builds
 * one list row per subscription that has a payment. Any exception along the way becomes an alert.
 * Tapping a row lists that subscription's activities in an alert.
 */
using DTOs.Xamarin;
using Newtonsoft.Json;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CarnetPage : ContentPage {
		public CarnetPage() {
			InitializeComponent();
			//Habilitar botón volver sólo para iOS
			VolverButton.IsVisible = Device.RuntimePlatform.Equals(Device.iOS);
			//Eventos
			VolverButton.Clicked += async (sender, e) => await Navigation.PopModalAsync();
			abonosListView.ItemSelected += ListView_ItemSelected;
			misReservasButton.Clicked += async (sender, e) => await Navigation.PushModalAsync(new MisTurnosPage(true));
			var historialPagosRecognizer = new TapGestureRecognizer();
			historialPagosRecognizer.Tapped += async (sender, e) =>
				await Navigation.PushModalAsync(new HistorialPagosPage());
			lblHistorialPagos.GestureRecognizers.Add(historialPagosRecognizer);
			//Mostrar datos
			LlenarDatos();
		}

		private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
			// Clearing the selection lets the same subscription be tapped again; the null selection
			// that this raises does not match the pattern below.
			if (((ListView)sender).SelectedItem is AbonoCarnet item) {
				((ListView)sender).SelectedItem = null;
				// The alert body is a heading line followed by one activity name per line.
				var actividades = new StringBuilder();
				actividades.AppendLine("Actividades");
				foreach (var actividad in item.Actividades) {
					actividades.AppendLine(actividad.Nombre);
				}
				await DisplayAlert(Title, actividades.ToString(), "Aceptar");
			}
		}

		private async void LlenarDatos()
		{
			try
			{
				// This assumes a logged-in user is stored in the session; with none, reading Id
				// throws and the catch shows it.
				var usuario = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;
				var json = await BaseService.GetAsync("api/v1/cliente/xamarin", $"id={usuario.Id}", false);
				var datos = JsonConvert.DeserializeObject<ClienteXamDto>(json);
				lblFullName1.Text = datos.NombreCompleto;
				lblDocumento.Text = $"DNI {datos.NroDocumento}";
				lblEstado.Text = datos.Estado;
				// Only the exact text "Habilitado" is green; any other status, including a
				// different casing, is red.
				lblEstado.TextColor = datos.Estado == "Habilitado" ? Color.Green : Color.Red;
				if (!string.IsNullOrWhiteSpace(datos.Foto))
					imgAvatar.Source = ImageHelper.ImageFromBase64(datos.Foto.Replace("data:image/png;base64,", string.Empty));
				//Abonos
				var abonos = new List<AbonoCarnet>();
				foreach (var item in datos.Abonos) {
					// The most recent payment by FechaPago for this subscription sets the row's
					// expiry; with two payments, the later-dated one wins.
					var ultimoPago = datos.Pagos
						.Where(v => v.AbonoId.Equals(item.Id))
						.OrderByDescending(v => v.FechaPago)
						.FirstOrDefault();
					// Subscriptions with no matching payment are left off the list.
					if(ultimoPago != null)
					{
						// If the latest payment has no next expiry, Value throws, the catch shows
						// the message and the list is never filled. An expiry at or before the
						// current local time shows red.
						abonos.Add(new AbonoCarnet
						{
							Nombre = item.Nombre + " (+)",
							Vencimiento = "Vence el " + ultimoPago.ProximoVencimiento.Value.ToString("dd/MM/yyyy"),
							VencColor = ultimoPago.ProximoVencimiento.Value > DateTime.Now ? Color.Green : Color.Red,
							Actividades = item.Actividades
						});
					}
				}
				abonosListView.ItemsSource = abonos;
			}
			catch (Exception ex)
			{
				await DisplayAlert(Title, ex.Message, "Aceptar");
			}
		}
	}
}
