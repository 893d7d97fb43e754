/*
 * Builds a banner header in code, loads muscle groups from the API into the list view, and opens
 * an encyclopedia page for the group the user taps. The constructor subscribes the selection
 * handler, then starts loading without awaiting it, so the list fills after the page has been
 * created.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElnoRa.App.Services;
using ElnoRa.Modelo;
using Newtonsoft.Json;
using System;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GrupoMuscularPage : ContentPage
    {
        public GrupoMuscularPage()
        {
            InitializeComponent();
            BindingContext = this;
            this.listView.ItemSelected += ListView_ItemSelected;
            // LlenarDatos is async void, so the constructor returns before the data arrives;
            // errors are caught inside it.
            this.LlenarDatos();

            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var seleccionado = ((ListView)sender).SelectedItem as GrupoMuscularData;
            // Clearing SelectedItem below raises this event again with no item, and this check
            // skips that call.
            if (seleccionado != null)
            {
                // Id and name are copied before the selection is cleared, so the same row can be
                // tapped again later.
                var id = seleccionado.Id;
                string nombre = seleccionado.Nombre;
                ((ListView)sender).SelectedItem = null;
                await Navigation.PushAsync(new EnciclopediaPage(id, nombre));
            }
        }

        private async void LlenarDatos()
        {
            try
            {
                this.IsBusy = true;

                StackLayout stackGS = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 300,
                    ClassId = "Enciclopedia",
                    Padding = 0,
                    Spacing = 0,
                };

                // Flags All with (0.5, 0.5, 1, 1) make the image cover the whole header, while the
                // label keeps its natural size and is centred over it.
                AbsoluteLayout gsHeader = new AbsoluteLayout()
                {
                    Children =
                    {
                        { new Image { Aspect = Aspect.AspectFill, Source = "enciclopedia.png", HorizontalOptions = LayoutOptions.FillAndExpand }, new Rectangle(0.5, 0.5, 1, 1), AbsoluteLayoutFlags.All },
                        { new Label { Text = "ENCICLOPEDIA DE EJERCICIOS", TextColor = Color.White, FontSize = 24, FontAttributes=FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Center }, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional }
                    }
                };

                stackGS.Children.Add(gsHeader);

                this.container.Spacing = 0;
                this.container.Padding = 0;
                this.container.Children.Add(stackGS);
                
                var gruposMusculares = JsonConvert.DeserializeObject<List<GrupoMuscular>>(await BaseService.GetAsync("api/v1/rutina/gruposmusculares", string.Empty, false));
                // The image file name is the group name with " y " replaced by "-", so "Pecho y
                // Espalda" gives ".../grupoMuscular/Pecho-Espalda.png".
                this.listView.ItemsSource = gruposMusculares.Select(v => new GrupoMuscularData
                {
                    Id = v.Id,
                    Nombre = v.Nombre,
                    Link = ImageSource.FromUri(new Uri(BaseService.BASEADDRESS + "/Content/image/grupoMuscular/" + v.Nombre.Replace(" y ", "-") + ".png"))
                }).ToList();                    
            }
            catch (Exception e)
            {
                // Any failure from the request, deserialization or list building is shown in an
                // alert titled with the page Title.
                await DisplayAlert(Title, e.Message, "Aceptar");
            }
            finally { this.IsBusy = false; }
        }
    }

    /// <summary>
    /// Row model for the list view items.
    /// </summary>
    public class GrupoMuscularData
    {
        public Guid Id { get; set; }
        public ImageSource Link { get; set; }
        public string Nombre { get; set; }
    }
}
