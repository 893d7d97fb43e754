/*
 * Loads the signed-in client's diets from the service, keeps those without FechaBaja, lists them
 * by latest FechaHasta and opens DietaPage for a tapped one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElnoRa.App.DTOs;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using DTOs.Xamarin;
using Newtonsoft.Json;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Dietas : ContentPage
    {
        public Dietas()
        {
            InitializeComponent();

            listView.ItemSelected += this.ListView_ItemSelected;
            this.BindingContext = this;

            // FillData is async void, so the constructor returns before data arrives; its own
            // catch handles failures.
            FillData();

        }
        private async void FillData()
        {
            try
            {
                this.IsBusy = true;

                // A missing or mistyped session value gives null here, so reading Id throws and
                // the catch shows the alert.
                ClienteXamDto entidadAutenticada = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;

                string respuesta = await BaseService.GetAsync("api/v1/cliente/dieta/xamarin", "idCliente=" + entidadAutenticada.Id, false);
                if (string.IsNullOrWhiteSpace(respuesta))
                    return;

                // The query is lazy, so each Count below reruns it.
                var listaDietas = JsonConvert.DeserializeObject<List<DietaXamDto>>(respuesta).Where(v => v.FechaBaja == null).OrderByDescending(f => f.FechaHasta);

                listView.ItemsSource = listaDietas;
                lblNoRows.IsVisible = listaDietas.Count() == 0;
                listView.IsVisible = listaDietas.Count() > 0;
                
            }
            catch (Exception ex)
            {
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
            finally
            {
                this.IsBusy = false;
            }
        }
        async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as DietaXamDto;
            if (item != null)
                await Navigation.PushAsync(new DietaPage(item));

            // Clearing the selection lets the same row be tapped again; the null-selection event
            // this raises is skipped by the check above.
            listView.SelectedItem = null;
        }
    }
}
