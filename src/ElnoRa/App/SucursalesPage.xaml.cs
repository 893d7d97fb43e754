/*
 * Fetches the signed-in client and the branch list from the API, marks which branches the client
 * may use, and shows them in a list that opens a branch's detail page modally when tapped. The
 * constructor starts the load without awaiting it, and IsBusy stays true until both requests and
 * the marking finish. SucursalDto holds each branch's data plus the two access flags the page
 * fills in.
 */
using DTOs.Xamarin;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;


namespace ElnoRa.App
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class SucursalesPage : ContentPage
	{
        public SucursalesPage()
		{
			InitializeComponent ();

			BindingContext = this;
		    
            // LlenarDatos is async void, so the constructor returns before data arrives; its own
            // catch turns any failure into an alert.
            LlenarDatos();

		    NavigationPage.SetBackButtonTitle(this, string.Empty);

		}

	    private async void LlenarDatos()
	    {
	        try
	        {
	            IsBusy = true;

	            // The session must hold the active client: if it is missing, usuario.Id throws and
	            // the user sees the exception message.
	            var usuario = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;

                var response = await BaseService.GetAsync("api/v1/cliente/xamarin", "id=" + usuario.Id);

	            var cliente =
	                JsonConvert.DeserializeObject<ClienteXamDto>(response);

                var  response2 = await BaseService.GetAsync("api/v1/sede");

                var sucursales = JsonConvert.DeserializeObject<List<SucursalDto>>(response2);

	            // A branch is accessible when it is the client's home branch or belongs to any of
	            // the client's subscriptions; e.g. home branch A plus one subscription covering B
	            // and C gives access to A, B and C only.
	            foreach (var item in sucursales)
	            {
	                item.NoTieneAcceso = true;
	                if (cliente.SedeId == item.Id)
	                {
	                    item.TieneAcceso = true;
                        item.NoTieneAcceso = false;
                        continue;
                    }
                    
                    if (cliente.Abonos.Any(v=>v.Sedes.Any(x=>x.Id.Equals(item.Id))))
	                {
	                    item.TieneAcceso = true;
                        item.NoTieneAcceso = false;
                        continue;
                    }

	            }

	            // The selection handler is attached only after a successful load, so a failed load
	            // leaves the list without tap handling.
	            sucursalesListView.ItemSelected += SucursalesListView_ItemSelected;
                sucursalesListView.ItemsSource = null;
                sucursalesListView.ItemsSource = sucursales;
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

	    private async void SucursalesListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
	    {
	        var sucursal = e.SelectedItem as SucursalDto;
	        if (sucursal != null)
	        {
	            // Clearing the selection lets the same row be tapped again; the resulting null
	            // selection is ignored by the check above.
	            sucursalesListView.SelectedItem = null;

	            await Navigation.PushModalAsync(new SucursalPage(sucursal));
	        }
	    }
	}


    public class SucursalDto
    {
        public Guid Id { get; set; }

        public string Nombre { get; set; }

        public string Telefono { get; set; }

        public string Direccion { get; set; }

        public string Localidad { get; set; }

        public string Email { get; set; }

        public string HorarioLunes { get; set; }

        public string HorarioMartes { get; set; }

        public string HorarioMiercoles { get; set; }

        public string HorarioJueves { get; set; }

        public string HorarioViernes { get; set; }

        public string HorarioSabado { get; set; }

        public string HorarioDomingo { get; set; }

        public bool EsFranquicia { get; set; }

        public decimal? DatoFormula1 { get; set; }

        public decimal? DatoFormula2 { get; set; }

        public decimal? DatoFormula3 { get; set; }

        /// <summary>
        /// The page keeps TieneAcceso and NoTieneAcceso as opposites for every branch it lists.
        /// </summary>
        public bool TieneAcceso { get; set; }

        public bool NoTieneAcceso { get; set; }
    }
}
