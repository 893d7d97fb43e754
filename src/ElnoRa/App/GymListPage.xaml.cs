/*
 * Lists gyms fetched from a service, filters that list by name as the user types, and sets the app
 * up for the gym the user picks. When the constructor gets a non-blank gym name, it skips the list
 * and sets up that gym straight away. Setup loads the gym's parameter JSON, cached in Settings and
 * keyed by the lowercased name, and applies its Color to the Primary, PrimaryDark and Accent
 * resources. It then points BaseService at the gym's REST address and replaces MainPage with
 * RegisterPage or MainPage.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElnoRa.App.Services;
using ElnoRa.App.Helpers;

namespace ElnoRa.App
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GymListPage : ContentPage
	{
		/// <summary>
		/// Full list from the last load. Both search handlers filter this list rather than what is
		/// on screen, so clearing the text shows every gym again. It stays empty until FillData
		/// completes.
		/// </summary>
		IList<GymViewModel> gyms = new List<GymViewModel>();

		public GymListPage(string gymName = "")
		{
			InitializeComponent();

			listView.ItemSelected += ListView_ItemSelected;
			searchGym.TextChanged += SearchGym_TextChanged;
			searchGym.SearchButtonPressed += SearchGym_SearchButtonPressed;

			BindingContext = this;

			// FillData is async void, so the constructor returns before any data arrives.
			FillData(gymName);
		}

		private void SearchGym_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Case-insensitive substring match on Nombre; blank or whitespace text keeps all gyms.
			// Example: "FIT" matches "Alpha Fit".
			var gymFilter = gyms
				.Where(v => string.IsNullOrWhiteSpace(searchGym.Text) ||
							v.Nombre.ToLower().Contains(searchGym.Text.ToLower()))
				.OrderBy(v => v.Nombre).ToList();

			// Each filter builds a new list, so ItemsSource is cleared and replaced rather than
			// changed in place.
			listView.ItemsSource = null;
			listView.ItemsSource = gymFilter;
		}

		private void SearchGym_SearchButtonPressed(object sender, EventArgs e)
		{
			// Same filter as the TextChanged handler, run when the search button is pressed.
			var gymFilter = gyms
							.Where(v => string.IsNullOrWhiteSpace(searchGym.Text) ||
										v.Nombre.ToLower().Contains(searchGym.Text.ToLower()))
							.OrderBy(v => v.Nombre).ToList();
			listView.ItemsSource = null;
			listView.ItemsSource = gymFilter;
		}

		async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			try
			{
				IsBusy = true;

				if (e.SelectedItem is GymViewModel item)
				{
					// Cached JSON is reused only when it was stored for the same lowercased name.
					// Otherwise it is fetched, and the JSON and the name are saved together so
					// they stay paired.
					string jsonParameters = Settings.JsonGymSettings;

					if (string.IsNullOrWhiteSpace(jsonParameters))
					{
						jsonParameters = await BaseService.GetAsync("v1/gym/param", "gymName=" + item.Nombre.ToLower(), false);
						Settings.JsonGymSettings = jsonParameters;
						Settings.NombreGymSettings = item.Nombre.ToLower();
					}
					else
						if (Settings.NombreGymSettings != item.Nombre.ToLower())
					{
						jsonParameters = await BaseService.GetAsync("v1/gym/param", "gymName=" + item.Nombre.ToLower(), false);
						Settings.JsonGymSettings = jsonParameters;
						Settings.NombreGymSettings = item.Nombre.ToLower();
					}

					// If deserializing or setting a resource throws, the catch handles it before
					// any navigation happens.
					var p = JsonConvert.DeserializeObject<GymParamViewModel>(jsonParameters);

					App.Parameters = p;

					Xamarin.Forms.Application.Current.Resources["Primary"] = Xamarin.Forms.Color.FromHex(p.Color);
					Xamarin.Forms.Application.Current.Resources["PrimaryDark"] = Xamarin.Forms.Color.FromHex(p.Color);
					Xamarin.Forms.Application.Current.Resources["Accent"] = Xamarin.Forms.Color.FromHex(p.Color);

					Settings.GymServiceRestSettings = item.ServicioRest;

					// From here on, BaseService calls target the chosen gym instead of the
					// gym-list address set in FillData.
					BaseService.BASEADDRESS = item.ServicioRest;

					// A document type of zero or a blank document number sends the user to
					// registration.
					if (Settings.TipoDocumentoSettings == 0 || string.IsNullOrWhiteSpace(Settings.NumeroDocumentoSettings))
						Application.Current.MainPage = new RegisterPage();
					else
						Application.Current.MainPage = new MainPage();
				}
			}
			catch (Exception ex)
			{
				// Any failure leaves the list page showing, with the error in an alert; finally
				// still clears IsBusy.
				await DisplayAlert(Title, ex.Message, "Ok");
			}
			finally
			{
				IsBusy = false;
			}
		}

		async void FillData(string gymName = "")
		{
			try
			{
				IsBusy = true;

				if (string.IsNullOrWhiteSpace(gymName))
				{
					// The gym list is fetched from the address stored in ListaGymsSettings.
					BaseService.BASEADDRESS = Settings.ListaGymsSettings;
					var jsonGyms = await BaseService.GetAsync("v1/gym", "", true);
					var gyms = JsonConvert.DeserializeObject<List<GymViewModel>>(jsonGyms);
					// Stored in the field so the search handlers have the full set to filter.
					this.gyms = gyms;
					listView.ItemsSource = this.gyms.OrderBy(v => v.Nombre).ToList();
				}
				else
				{
					string jsonParameters = Settings.JsonGymSettings;

					if (string.IsNullOrWhiteSpace(jsonParameters))
					{
						jsonParameters = await BaseService.GetAsync("v1/gym/param", "gymName=" + gymName.ToLower(), false);
						Settings.JsonGymSettings = jsonParameters;
						Settings.NombreGymSettings = gymName.ToLower();
					}
					else
						if (Settings.NombreGymSettings != gymName.ToLower())
					{
						jsonParameters = await BaseService.GetAsync("v1/gym/param", "gymName=" + gymName.ToLower(), false);
						Settings.JsonGymSettings = jsonParameters;
						Settings.NombreGymSettings = gymName.ToLower();
					}

					var p = JsonConvert.DeserializeObject<GymParamViewModel>(jsonParameters);

					App.Parameters = p;

					Xamarin.Forms.Application.Current.Resources["Primary"] = Xamarin.Forms.Color.FromHex(p.Color);
					Xamarin.Forms.Application.Current.Resources["PrimaryDark"] = Xamarin.Forms.Color.FromHex(p.Color);
					Xamarin.Forms.Application.Current.Resources["Accent"] = Xamarin.Forms.Color.FromHex(p.Color);

					// The service address is built from the lowercased gym name, since there is no
					// list entry with a ServicioRest.
					Settings.GymServiceRestSettings = "https://" + gymName.ToLower() + ".fitnessclubs.example";

					BaseService.BASEADDRESS = "https://" + gymName.ToLower() + ".fitnessclubs.example";

					if (Settings.TipoDocumentoSettings == 0 || string.IsNullOrWhiteSpace(Settings.NumeroDocumentoSettings))
						Application.Current.MainPage = new RegisterPage();
					else
						Application.Current.MainPage = new MainPage();
				}
			}
			catch (Exception ex)
			{
				// The page stays open after the alert; on the direct-name path, its list is still
				// empty.
				await DisplayAlert(Title, ex.Message, "Ok");
			}
			finally
			{
				IsBusy = false;
			}
		}
	}
}
