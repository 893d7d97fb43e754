/*
 * Shows a header image with the muscle-group name, then a list of that group's exercises, each
 * with a picture loaded from its link. Each constructor stores the group fields, builds the page
 * and starts LlenarDatos. LlenarDatos is async void, so construction finishes before the exercise
 * download does, and any errors are reported through an alert. Selecting a row opens VideoPage
 * modally for that exercise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ElnoRa.App.Services;
using ElnoRa.Modelo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnciclopediaPage : ContentPage
    {
        private Guid grupoMuscularId;
        private string grupoMuscularName;
        /// <summary>
        /// With this constructor grupoMuscularId stays Guid.Empty, so only exercises whose
        /// GrupoMuscularId is Guid.Empty pass the filter, and the header label text is null.
        /// </summary>
        public EnciclopediaPage()
        {
            InitializeComponent();
            BindingContext = this;
            listView.ItemSelected += ListView_ItemSelected;
            LlenarDatos();
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        public EnciclopediaPage(Guid grupoMuscularId, string grupoMuscularName)
        {
            // The fields must be set before LlenarDatos runs, because the header label and the
            // exercise filter read them.
            this.grupoMuscularId = grupoMuscularId;
            this.grupoMuscularName = grupoMuscularName;
            InitializeComponent();
            BindingContext = this;
            listView.ItemSelected += ListView_ItemSelected;
            LlenarDatos();
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var selectedEnciclopediaItem = ((ListView)sender).SelectedItem as EnciclopediaData;

            // Setting SelectedItem to null fires ItemSelected again with no item, which this check
            // skips. Clearing it also lets the user tap the same row again later.
            if (selectedEnciclopediaItem != null)
            {
                var id = selectedEnciclopediaItem.EjercicioId.ToString();
                ((ListView)sender).SelectedItem = null;
                await Navigation.PushModalAsync(new VideoPage(id));
            }
        }

        private async void LlenarDatos()
        {
            try
            {
                // IsBusy is reset in the finally block, so it clears on success and on failure.
                IsBusy = true;

                var header = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 300,
                    ClassId = "Enciclopedia",
                    Padding = 0,
                    Spacing = 0,
                    Children =
                {
                    new AbsoluteLayout
                    {
                        Children =
                        {
                            {
                                new Image
                                {
                                    Aspect = Aspect.AspectFill,
                                    Source = "enciclopedia.png",
                                    HorizontalOptions = LayoutOptions.FillAndExpand
                                },
                                new Rectangle(0.5, 0.5, 1, 1),
                                AbsoluteLayoutFlags.All
                            },
                            {
                                new Label
                                {
                                    Text = grupoMuscularName,
                                    TextColor = Color.White,
                                    FontSize = 24,
                                    FontAttributes = FontAttributes.Bold,
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    HorizontalOptions=LayoutOptions.Center
                                },
                                new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize),
                                AbsoluteLayoutFlags.PositionProportional
                            }
                        }
                    }
                }
                };

                container.Spacing = 0;
                container.Padding = 0;
                // The header is added before the download starts, so it stays on screen even when
                // loading fails.
                container.Children.Add(header);

                // Only exercises that have a non-blank Link and belong to this group are kept. A
                // failed request or bad JSON lands in the outer catch.
                var ejercicios = JsonConvert.DeserializeObject<List<Ejercicio>>(await BaseService.GetAsync("api/v1/ejercicio", string.Empty, false)).Where(v => !string.IsNullOrWhiteSpace(v.Link) && v.GrupoMuscularId.Equals(grupoMuscularId)).ToList();
                var data = new List<EnciclopediaData>();

                foreach (var v in ejercicios)
                {
                    // Each exercise is wrapped on its own, because new Uri throws on a link that
                    // is not a valid absolute URI. For example, three exercises where one link is
                    // "abc" give two rows.
                    try
                    {
                        data.Add(new EnciclopediaData
                        {
                            EjercicioId = v.Id,
                            Nombre = v.Nombre,
                            Link = ImageSource.FromUri(new Uri(v.Link))
                        });
                    }
                    catch { }
                }

                // ItemsSource is assigned only after every row is built. If an exception is thrown
                // earlier, the list stays empty.
                listView.ItemsSource = data;
            }
            catch (Exception ex)
            {
                // The page's Title is used as the title of the alert.
                await DisplayAlert(Title, ex.Message, "Aceptar");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }

    /// <summary>
    /// One list row: the exercise id used for navigation, its name and an image source built from
    /// its link.
    /// </summary>
    public class EnciclopediaData
    {
        public ImageSource Link { get; set; }
        public string Nombre { get; set; }
        public Guid EjercicioId { get; set; }
    }
}
