/*
 * Shows the logged-in member's payment history as a list, newest payment first, and opens a detail
 * alert when a row is tapped. The constructor wires the back button and starts loading.
 * LlenarDatos fetches the member record, then that member's payments. The member record is kept in
 * a field so the selection handler can find each payment's due date by Id. Any error while loading
 * is shown as an alert, and IsBusy is cleared afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DTOs.Xamarin;
using Newtonsoft.Json;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using ElnoRa.Web.DTOs.Abonos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HistorialPagosPage : ContentPage
	{
	    // The member's payments carry each one's due date, which the payment list lacks.
	    ClienteXamDto cliente;

	    public HistorialPagosPage()
	    {
	        InitializeComponent();

	        // The back button is visible only on iOS, where it closes this modal page.
	        VolverButton.IsVisible = Device.RuntimePlatform.Equals(Device.iOS);
            VolverButton.Clicked += async (sender, e) =>
            {
                await Navigation.PopModalAsync();
            };

	        BindingContext = this;

	        // LlenarDatos is async void, so the constructor does not wait for it and the list
	        // fills in after construction.
	        LlenarDatos();

	        NavigationPage.SetBackButtonTitle(this, string.Empty);
	    }

	    private async void LlenarDatos()
	    {
	        try
	        {
                IsBusy = true;

                // Requires the session to hold a ClienteXamDto under the active-user key;
                // otherwise the Id access throws and the catch shows the message.
                var clienteId = (Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto).Id;
                var clienteResponse = await BaseService.GetAsync(
                    "api/v1/cliente/xamarin",
                    "id=" + clienteId,
                    false
                );
                cliente = JsonConvert.DeserializeObject<ClienteXamDto>(clienteResponse);

	            var response = await BaseService.GetAsync(
	                string.Format("api/v1/pago/{0}", cliente.Id),
	                string.Empty,
	                false
	            );
	            var pagos = JsonConvert.DeserializeObject<List<PagoIndexDto>>(response);
                
                // Subscribing only after cliente has loaded means the handler can rely on that
                // field.
                pagosListView.ItemSelected += PagosListView_ItemSelected;
	            // Setting the source to null first forces the list to rebind even if a list was
	            // already set.
	            pagosListView.ItemsSource = null;
	            pagosListView.ItemsSource = pagos.OrderByDescending(v => v.FechaPago).ToList();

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

	    private async void PagosListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
	    {
            var pago =  e.SelectedItem as PagoIndexDto;
            if(pago != null)
            {
                // Clearing the selection lets the same row be tapped again; the resulting
                // null-item event is skipped by the check above.
                pagosListView.SelectedItem = null;
                var sb = new StringBuilder();
                sb.AppendLine("Abono: " + pago.Abono);
                sb.AppendLine("Pago: " + pago.FechaPago.ToString("dd/MM/yyyy"));
                // If no member payment has this Id or its due date is null, the line ends right
                // after the label.
                sb.AppendLine("Vencimiento: " + cliente.Pagos.FirstOrDefault(v => v.Id == pago.Id)?.ProximoVencimiento?.ToString("dd/MM/yyyy"));
                await DisplayAlert("Detalle de Pago", sb.ToString(), "Aceptar");
            }
	    }
	}
}
