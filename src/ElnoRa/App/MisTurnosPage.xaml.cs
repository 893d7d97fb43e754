/*
 * Shows the signed-in client's reservations. The page reloads the client from the API by the
 * session's user id, then builds a header banner from the client's single "Turnos" module and
 * lists reservations that have a date, newest first. Both constructors start this load, and any
 * failure during it is shown to the user as an alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Plugin.Messaging;
using Plugin.Connectivity;

using DTOs.Xamarin;
using Newtonsoft.Json;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using DTOs;

namespace ElnoRa.App
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MisTurnosPage : ContentPage
    {              
        IList<ActividadData> lista = new List<ActividadData>();

        DateTime fechaRef = DateTime.Now;
        string turnosDisponiblesLeyenda = string.Empty;
        public MisTurnosPage()
		{
			InitializeComponent();
            BindingContext = this;

            // The load runs without being awaited, so the constructor returns while the request is
            // still pending; errors are handled inside the method.
            LlenarDatos(soloMisTurnos: true);

            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

		public MisTurnosPage(bool modal = false)
		{
			InitializeComponent ();
			// The back button appears only on iOS when the page is shown modally, and it closes
			// the modal page.
			VolverButton.IsVisible = Device.RuntimePlatform.Equals (Device.iOS) && modal;
			VolverButton.Clicked += async (object sender, EventArgs e) => {
				await Navigation.PopModalAsync();
			};
			BindingContext = this;

			LlenarDatos(soloMisTurnos:true);

			NavigationPage.SetBackButtonTitle (this, string.Empty);
		}

        async Task LlenarDatos(bool soloMisTurnos = false)
        {
            try
            {
                IsBusy = true;

                lista.Clear();
                // The banner container is cleared first so a reload replaces the header instead of
                // adding a second one.
                containerImage.Children.Clear();

				var usuarioActivo = Session.Get (Constantes.UsuarioActivoKey) as ClienteXamDto;

				// The reservations come from this fresh API copy of the client, not from the
				// session object.
				var serviceResult = await BaseService.GetAsync("api/v1/cliente/xamarin", $"id={usuarioActivo.Id.ToString()}", false);

				var usuario = JsonConvert.DeserializeObject<ClienteXamDto>(serviceResult);

				// Single throws if no module name contains "Turnos", or if more than one does; the
				// catch turns that into an alert.
				var modulo = usuario.Modulos.Single (v => v.Nombre.Contains ("Turnos"));

				var stack = new StackLayout {
					HorizontalOptions=LayoutOptions.FillAndExpand,
					HeightRequest=300,
					ClassId=modulo.Nombre,
					Padding = 0,
					Spacing=0
				};

				// With AbsoluteLayoutFlags.All, the image is centred and fills the whole
				// container; the label is centred and sized to fit its text.
				var container = new AbsoluteLayout{
					Children = {
						{
							new Image {
								Source=modulo.Imagen,
								Aspect=Aspect.AspectFill,
								HorizontalOptions=LayoutOptions.FillAndExpand
							},
							new Rectangle(0.5, 0.5, 1, 1),
							AbsoluteLayoutFlags.All
						},
						{
							new Label {
								Text="Mis Reservas",
								TextColor=Color.White,
								FontSize=24,
								FontAttributes=FontAttributes.Bold,
								HorizontalTextAlignment=TextAlignment.Center,
								HorizontalOptions=LayoutOptions.Center
							},
							new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize),
							AbsoluteLayoutFlags.PositionProportional
						}
					}
				};

				stack.Children.Add (container);

				containerImage.Spacing = 0;
				containerImage.Padding = 0;
				containerImage.Children.Add (stack);

                TurnosListView.ItemsSource = null;                
				// Reservations without a FechaReserva are dropped. For example, dates on the 3rd,
				// the 10th and none are listed as the 10th, then the 3rd.
				TurnosListView.ItemsSource = usuario.Reservas
					.Where(v => v.FechaReserva!=null)
					.OrderByDescending(v => v.FechaReserva)
					.ToList();
            }
            catch (Exception ex)
            {
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
            finally
            {
                // IsBusy is reset on both the success and the failure path.
                IsBusy = false;
            }
        }

        async void MyTap_Tapped(object sender, EventArgs e)
        {
            // Shows the availability legend in an alert titled with the page title.
            await DisplayAlert(Title, turnosDisponiblesLeyenda, "Aceptar");
        }
    }
}
