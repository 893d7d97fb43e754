/*
 * Loads the active client's routines into a list and opens a detail page for the one tapped. The
 * constructor starts the load without awaiting it; the load fetches JSON for the session client,
 * keeps rows with no FechaBaja, newest FechaHasta first, and shows the list or the empty label.
 */
using DTOs.Xamarin;
using Newtonsoft.Json;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace ElnoRa.App
{
    public partial class RutinasListPage : ContentPage
    {
        public RutinasListPage()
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

                // When no ClienteXamDto is stored, cliente is null and the next line throws, which
                // ends in the alert.
                ClienteXamDto cliente = ElnoRa.App.Helpers.Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;

                string json = await BaseService.GetAsync("api/v1/cliente/rutina/xamarin", "idCliente=" + cliente.Id.ToString());

                if (string.IsNullOrWhiteSpace(json))
                {
                    return;
                }

                IEnumerable<RutinaXamDto> data = JsonConvert.DeserializeObject<List<RutinaXamDto>>(json).Where(v => !v.FechaBaja.HasValue).OrderByDescending(v => v.FechaHasta);
                listView.ItemsSource = data;

                // Each Count() re-runs the deferred filter and sort.
                lblNoRows.IsVisible = data.Count() == 0;
                listView.IsVisible = data.Count() > 0;
            }
            catch (Exception ex)
            {
                await DisplayAlert(Title, ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            RutinaXamDto dto = e.SelectedItem as RutinaXamDto;
            if (dto != null)
            {
                await Navigation.PushAsync(new DeportPage(dto));
            }
            // Clearing lets the same row be tapped again; the resulting null-selection event is
            // skipped by the check above.
            listView.SelectedItem = null;
        }
    }
}
