/*
 * Main menu page. The constructor shows the back button only on iOS and wires the contact button,
 * a tap on the installations grid and list selection. A selection is dispatched by the tapped
 * cell's text: some entries open a web route through the IOperacionMercadoPago service, the rest
 * push a modal page.
 */
using ElnoRa.App.Helpers;
using System;
using Xamarin.Forms;

namespace ElnoRa.App {
	public partial class MenuPaginaPrincipal : ContentPage {
		public MenuPaginaPrincipal() {
			InitializeComponent();
			//Habilitar botón volver sólo para iOS
			VolverButton.IsVisible = Device.RuntimePlatform.Equals(Device.iOS);
			//Eventos
			VolverButton.Clicked += async (sender, e) => await Navigation.PopModalAsync();
			menuListView.ItemSelected += ListView_ItemSelected;
			contactoButton.Clicked += async (sender, e) => await Navigation.PushModalAsync(new ContactoPage());
			var instalacionesRecognizer = new TapGestureRecognizer();
			instalacionesRecognizer.Tapped += async (sender, e) =>
				await Navigation.PushModalAsync(new InstalacionesPage());
			instalacionesGrid.GestureRecognizers.Add(instalacionesRecognizer);
		}

		private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
			// This cast assumes every list item is a TextCell; clearing the selection at the end
			// raises the event again with null, which returns here.
			var itemSelected = (TextCell)((ListView)sender).SelectedItem;
			if (itemSelected == null)
				return;
			// Matching is on exact display text, so an item whose text is not listed here does
			// nothing apart from clearing the selection.
			switch (itemSelected.Text) {
				case "Mi Norlera":
					DependencyService.Get<IOperacionMercadoPago>().EjecutarEnNavegador(Constantes.RutaMiNorleraWeb);
					break;
				case "Mi Agenda":
					await Navigation.PushModalAsync(new MisTurnosPage(true));
					break;
				case "Agenda":
					await Navigation.PushModalAsync(new AgendaPage());
					break;
				case "Carnet":
					await Navigation.PushModalAsync(new CarnetPage());
					break;
				case "Noticias":
					DependencyService.Get<IOperacionMercadoPago>().EjecutarEnNavegador(Constantes.RutaNoticiasWeb);
					break;
				case "Espacios":
					await Navigation.PushModalAsync(new EspaciosPage());
					break;
				case "Mis pagos":
					DependencyService.Get<IOperacionMercadoPago>().EjecutarEnNavegador(Constantes.RutaPagosWeb);
					break;
				case "Acerca de":
					await Navigation.PushModalAsync(new AcercaDePage());
					break;
			}
			((ListView)sender).SelectedItem = null;
		}
	}
}
