/*
 * Lists the active client's body measurements, newest first, and opens the detail page for the
 * tapped row. The constructor starts FillData without awaiting it, so the list fills in once the
 * API call returns.
 */
using System;
using System.Collections.Generic;
using DTOs.Xamarin;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using System.Linq;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedidasCorporalesPage : ContentPage
    {

        public MedidasCorporalesPage()
        {
            InitializeComponent();
            listView.ItemSelected += ListView_ItemSelected;
            BindingContext = this;
            FillData();
        }

        private async void FillData()
        {
            try
            {
                IsBusy = true;
                var cliente = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;
                var result = await BaseService.GetAsync("api/v1/cliente/medidas/xamarin", "idCliente=" + cliente.Id.ToString(), false);
                // On a blank response or any exception, the method returns without setting
                // lblNoRows or listView, while finally still clears IsBusy.
                if (string.IsNullOrWhiteSpace(result))
                {
                    return;
                }
                // Rows with FechaBaja set are dropped. The list is deserialized once, but the
                // filter and sort run again for the ListView and for each Count().
                var dtoList = from t in JsonConvert.DeserializeObject<List<MedidaXamDto>>(result)
                              where t.FechaBaja == null
                              orderby t.Fecha descending
                              select t;
                listView.ItemsSource = dtoList;
                lblNoRows.IsVisible = dtoList.Count() == 0;
                listView.IsVisible = dtoList.Count() > 0;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is MedidaXamDto medida)
            {
                await Navigation.PushAsync(new MedidaCorporalPage(medida));
            }
            // Clearing the selection lets the same row be tapped again. This raises ItemSelected
            // with null, which the type check skips.
            listView.SelectedItem = null;
        }
    }
}
