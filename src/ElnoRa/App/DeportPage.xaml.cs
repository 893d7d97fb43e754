/*
 * Shows a routine's exercises for one weekday in a list, lets the user switch days and opens a
 * modal page for a tapped row. The constructor decides the mode from the routine's client id. With
 * a non-empty id it highlights today's label, wires the seven day labels to one tap handler and
 * loads today's rows. Otherwise it hides the day toolbar and loads Monday. LlenarEjercicios is the
 * one place that turns the routine's exercises into rows, and it records the requested day in
 * diaProceso, which the selection handler passes on to the super-series page.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DTOs.Xamarin;
using System.Threading.Tasks;


namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeportPage : ContentPage
    {
        /// <summary>
        /// Routine shown by the page. It is set once in the constructor and read by every loader
        /// and handler below.
        /// </summary>
        private RutinaXamDto rutina = null;
        /// <summary>
        /// Weekday whose rows were last requested. LlenarEjercicios writes it before any other
        /// step, and ListView_ItemSelected hands it to SuperSeriePage.
        /// </summary>
        private DayOfWeek diaProceso;

        /// <summary>
        /// rutina must be non-null here, because its ClienteId is read before any null check. The
        /// null checks in LlenarEjercicios and MyTap_Tapped do not cover this path.
        /// </summary>
        public DeportPage(RutinaXamDto rutina)
        {
            InitializeComponent();
            // Bindings declared for this page resolve against the page instance itself.
            BindingContext = this;
            // Subscribed before any rows exist, so the first selection after either loading path
            // is handled.
            this.listView.ItemSelected += ListView_ItemSelected;

            this.rutina = rutina;
            // GetValueOrDefault turns a null ClienteId into Guid.Empty, so null and Guid.Empty
            // both hide the toolbar. For example, a routine with ClienteId null shows no day
            // labels and only Monday's rows.
            dayToolbar.IsVisible = ! rutina.ClienteId.GetValueOrDefault().Equals(Guid.Empty);

            // Same test as the toolbar line. Both branches build the same header, but only this
            // one highlights a day, makes the day labels tappable and loads the current weekday.
            if (!rutina.ClienteId.GetValueOrDefault().Equals(Guid.Empty))
            {
                // Sets the highlight before LlenarDatos loads rows. Both derive the day from
                // DateTime.Now.DayOfWeek, so the marked label names the day being loaded.
                SetearDia();
                // Until this runs, tapping a day label does nothing.
                SetearClick();
                // LlenarDatos is async void, so the constructor does not wait for it. Its errors
                // reach the user as an alert instead of being thrown here.
                LlenarDatos();
            }
            else
            {
                // Header 300 units tall that holds a banner image, a title and the notes link. It
                // is appended to container only after the rows are set.
                StackLayout stackHeader = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 300, ClassId = "Entrenamiento", Padding = 0, Spacing = 0 };

                AbsoluteLayout topContainerCenter = new AbsoluteLayout();
                // With AbsoluteLayoutFlags.All, the rectangle (.5, .5, 1, 1) makes the image cover
                // the whole layout, centred.
                topContainerCenter.Children.Add(new Image { Aspect = Aspect.AspectFill, Source = "entrenamiento.png", HorizontalOptions = LayoutOptions.FillAndExpand }, new Rectangle(.5, .5, 1, 1), AbsoluteLayoutFlags.All);
                // Position-proportional with AutoSize places the title at the centre at its
                // natural size. It draws over the image because it is added after it.
                topContainerCenter.Children.Add(new Label { Text = "PLAN DE ENTRENAMIENTO", TextColor = Color.White, FontSize = 24, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Center }, new Rectangle(.5, .5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);
                stackHeader.Children.Add(topContainerCenter);

                // The "Primary" color comes from the application resources; the ResourceDictionary
                // indexer throws if that key is absent.
                Label lblObservaciones = new Label { Text = "Ver Observaciones", TextColor = (Color)Application.Current.Resources["Primary"], FontSize = 20, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Center };
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += MyTap_Tapped;
                lblObservaciones.GestureRecognizers.Add(tapGestureRecognizer);
                // Vertical position .7 puts the notes link below the centred title at its natural
                // size.
                topContainerCenter.Children.Add(lblObservaciones, new Rectangle(.5, .7, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);

                stackHeader.Children.Add(topContainerCenter);

                // Without a client id there is no day selector, so Monday's rows are the only ones
                // this page shows. LlenarEjercicios contains no await, so it finishes before the
                // constructor moves on.
                LlenarEjercicios(DayOfWeek.Monday);

                // Zero spacing and padding keep the header flush with the container's edges.
                container.Spacing = 0;
                container.Padding = 0;
                container.Children.Add(stackHeader);
            }
           // Pages pushed over this one show an empty back-button title instead of this page's
           // Title.
           NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        /// <summary>
        /// A single recognizer instance is shared by all seven labels, and TapDia_Tapped tells them
        /// apart by its sender.
        /// </summary>
        private void SetearClick()
        {
            var tapRecognizerDia = new TapGestureRecognizer();
            tapRecognizerDia.Tapped += TapDia_Tapped;
            labelLU.GestureRecognizers.Add(tapRecognizerDia);
            labelMA.GestureRecognizers.Add(tapRecognizerDia);
            labelMI.GestureRecognizers.Add(tapRecognizerDia);
            labelJU.GestureRecognizers.Add(tapRecognizerDia);
            labelVI.GestureRecognizers.Add(tapRecognizerDia);
            labelSA.GestureRecognizers.Add(tapRecognizerDia);
            labelDO.GestureRecognizers.Add(tapRecognizerDia);
        }

        /// <summary>
        /// Marks the page busy, moves the highlight to the tapped label and reloads the rows for
        /// that label's weekday.
        /// </summary>
        private async void TapDia_Tapped(object sender, EventArgs e)
        {
            try
            {
                base.IsBusy = true;
                // The sender is always one of the seven day labels, since SetearClick is the only
                // place this handler is attached.
                var label = (Label)sender;
                // All seven go back to white first, so only the tapped label ends up in the
                // Primary color.
                labelLU.TextColor = Color.White;
                labelMA.TextColor = Color.White;
                labelMI.TextColor = Color.White;
                labelJU.TextColor = Color.White;
                labelVI.TextColor = Color.White;
                labelSA.TextColor = Color.White;
                labelDO.TextColor = Color.White;
                label.TextColor = (Color)Application.Current.Resources["Primary"];

                // Matches on the trimmed text, so the labels must read LU, MA, MI, JU, VI, SA or
                // DO apart from surrounding spaces. For example, " MI " loads Wednesday. Any other
                // text moves the highlight but leaves the list as it was.
                if (label.Text.Trim().Equals("LU"))
                    await LlenarEjercicios(DayOfWeek.Monday);
                else if (label.Text.Trim().Equals("MA"))
                    await LlenarEjercicios(DayOfWeek.Tuesday);
                else if (label.Text.Trim().Equals("MI"))
                    await LlenarEjercicios(DayOfWeek.Wednesday);
                else if (label.Text.Trim().Equals("JU"))
                    await LlenarEjercicios(DayOfWeek.Thursday);
                else if (label.Text.Trim().Equals("VI"))
                    await LlenarEjercicios(DayOfWeek.Friday);
                else if (label.Text.Trim().Equals("SA"))
                    await LlenarEjercicios(DayOfWeek.Saturday);
                else if (label.Text.Trim().Equals("DO"))
                    await LlenarEjercicios(DayOfWeek.Sunday);
            }
            catch (Exception ex) {
                // Loading errors appear in an alert titled with the page Title. One example is
                // UriFormatException from an exercise link that is not an absolute URI.
                await base.DisplayAlert(base.Title, ex.Message, "Aceptar");
            }
            finally {
                // Runs after success and failure alike, so a tap never leaves the busy flag set.
                base.IsBusy = false;
            }
        }

        /// <summary>
        /// Gives the current local weekday's label the Primary color and the other six white. The
        /// seven checks are independent, and normally exactly one of them matches.
        /// </summary>
        private void SetearDia()
        {
            if (DateTime.Now.DayOfWeek == DayOfWeek.Monday)
            {
                labelLU.TextColor = (Color)Application.Current.Resources["Primary"];
                labelMA.TextColor = Color.White;
                labelMI.TextColor = Color.White;
                labelJU.TextColor = Color.White;
                labelVI.TextColor = Color.White;
                labelSA.TextColor = Color.White;
                labelDO.TextColor = Color.White;
            }
            if (DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
            {
                labelLU.TextColor = Color.White;
                labelMA.TextColor = (Color)Application.Current.Resources["Primary"];
                labelMI.TextColor = Color.White;
                labelJU.TextColor = Color.White;
                labelVI.TextColor = Color.White;
                labelSA.TextColor = Color.White;
                labelDO.TextColor = Color.White;
            }
            if (DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
            {
                labelLU.TextColor = Color.White;
                labelMA.TextColor = Color.White;
                labelMI.TextColor = (Color)Application.Current.Resources["Primary"];
                labelJU.TextColor = Color.White;
                labelVI.TextColor = Color.White;
                labelSA.TextColor = Color.White;
                labelDO.TextColor = Color.White;
            }
            if (DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
            {
                labelLU.TextColor = Color.White;
                labelMA.TextColor = Color.White;
                labelMI.TextColor = Color.White;
                labelJU.TextColor = (Color)Application.Current.Resources["Primary"];
                labelVI.TextColor = Color.White;
                labelSA.TextColor = Color.White;
                labelDO.TextColor = Color.White;
            }
            if (DateTime.Now.DayOfWeek == DayOfWeek.Friday)
            {
                labelLU.TextColor = Color.White;
                labelMA.TextColor = Color.White;
                labelMI.TextColor = Color.White;
                labelJU.TextColor = Color.White;
                labelVI.TextColor = (Color)Application.Current.Resources["Primary"];
                labelSA.TextColor = Color.White;
                labelDO.TextColor = Color.White;
            }
            if (DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
            {
                labelLU.TextColor = Color.White;
                labelMA.TextColor = Color.White;
                labelMI.TextColor = Color.White;
                labelJU.TextColor = Color.White;
                labelVI.TextColor = Color.White;
                labelSA.TextColor = (Color)Application.Current.Resources["Primary"];
                labelDO.TextColor = Color.White;
            }
            if (DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
            {
                labelLU.TextColor = Color.White;
                labelMA.TextColor = Color.White;
                labelMI.TextColor = Color.White;
                labelJU.TextColor = Color.White;
                labelVI.TextColor = Color.White;
                labelSA.TextColor = Color.White;
                labelDO.TextColor = (Color)Application.Current.Resources["Primary"];
            }
        }

        /// <summary>
        /// Opens a modal page for the tapped row. Setting SelectedItem to null raises ItemSelected
        /// again; that nested call finds no EjercicioData and returns. Clearing the selection also
        /// lets the same row be tapped again later.
        /// </summary>
        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var ejercicio = sender as ListView;
            // Handles only EjercicioData rows; any other selected item is ignored.
            if (ejercicio.SelectedItem is EjercicioData x)
            {
                // Rows flagged EsSuperSerie open SuperSeriePage instead of the single-exercise
                // page.
                if (x.EsSuperSerie)
                {
                    ((ListView)sender).SelectedItem = null;
                    // The super-series page receives the row's group number, the routine's full
                    // exercise list rather than the filtered rows, and diaProceso, the day last
                    // passed to LlenarEjercicios.
                    await base.Navigation.PushModalAsync(new SuperSeriePage(x.SuperSerie,rutina.Ejercicios, diaProceso));
                }
                else
                {
                    ((ListView)sender).SelectedItem = null;
                    // Regular rows already carry the exercise's id, name, counts, link and series,
                    // so the row itself is passed.
                    await Navigation.PushModalAsync(new DeportEjercicioPage(x));
                }             
            }
        }

        /// <summary>
        /// Loader for the client path. It builds the same header as the constructor's other branch,
        /// awaits today's rows, then appends the header to container.
        /// </summary>
        private async void LlenarDatos()
        {
            try {

                // Set before building so the page reports busy for the whole load; the finally
                // block clears it.
                base.IsBusy = true;

                StackLayout stackHeader = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 300, ClassId = "Entrenamiento", Padding = 0, Spacing = 0 };

                AbsoluteLayout topContainerCenter = new AbsoluteLayout();
                topContainerCenter.Children.Add(new Image { Aspect = Aspect.AspectFill, Source = "entrenamiento.png", HorizontalOptions = LayoutOptions.FillAndExpand }, new Rectangle(.5, .5, 1, 1), AbsoluteLayoutFlags.All);
                topContainerCenter.Children.Add(new Label { Text = "PLAN DE ENTRENAMIENTO", TextColor = Color.White, FontSize = 24, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Center }, new Rectangle(.5, .5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);
                stackHeader.Children.Add(topContainerCenter);

                Label lblObservaciones = new Label { Text = "Ver Observaciones", TextColor = (Color)Application.Current.Resources["Primary"], FontSize = 20, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Center };
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += MyTap_Tapped;
                lblObservaciones.GestureRecognizers.Add(tapGestureRecognizer);
                topContainerCenter.Children.Add(lblObservaciones, new Rectangle(.5, .7, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);

                stackHeader.Children.Add(topContainerCenter);
                // Loads the current weekday. If this throws, the header below is never added and
                // control goes to the alert.
                await LlenarEjercicios(DateTime.Now.DayOfWeek);

                container.Spacing = 0;
                container.Padding = 0;
                // Appended only after the rows are set, so a failed load leaves the container
                // without the header.
                container.Children.Add(stackHeader);
            }
            catch (Exception ex) {
                // Catching here keeps exceptions inside this async void method, where no caller
                // could catch them, and reports them as an alert titled with the page Title.
                await base.DisplayAlert(base.Title, ex.Message, "Aceptar");
            }
            finally {
                // Cleared whether loading succeeded or failed.
                base.IsBusy = false;
            }
        }
               
        /// <summary>
        /// Shows the routine's notes in an alert titled with its Nombre. With a null routine or
        /// blank notes, the tap does nothing.
        /// </summary>
        private async void MyTap_Tapped(object sender, EventArgs e)
        {
            if (rutina != null && !string.IsNullOrWhiteSpace(rutina.Observaciones)) {               
                await base.DisplayAlert(rutina.Nombre, rutina.Observaciones, "Aceptar");                
            }
        }

        /// <summary>
        /// Builds the list rows for one weekday. The seven branches are identical except for the
        /// flag each filters on, Lunes through Domingo. Each branch joins two queries, one row per
        /// regular exercise and one placeholder row per super-series group. Both queries keep only
        /// exercises with a non-blank Ejercicio.Link. The method never awaits, so callers that
        /// await it see it finish synchronously.
        /// </summary>
        private async Task LlenarEjercicios(DayOfWeek dia) {

            // Stored before the null check, so diaProceso follows the requested day even when
            // nothing is loaded.
            diaProceso = dia;

            // With no routine, ItemsSource is not touched and the earlier rows stay on screen.
            if (rutina == null) return;

            // Cleared first, so a null Ejercicios list leaves the list empty instead of showing
            // the previous day.
            this.listView.ItemsSource = null;

            // Only one day branch below can match. A day with no matching exercises produces an
            // empty list, not null.
            if (rutina.Ejercicios != null) {
                // Monday, filtered on the Lunes flag. Regular rows get text of the form "label:
                // count"; for example, SeriesLabel "Series" with SeriesCount 3 gives "Series: 3".
                // Their image comes from the exercise link, which new Uri requires to be an
                // absolute URI.
                if (dia == DayOfWeek.Monday)
                { 
                    // The second query takes exercises whose nullable SuperSerie is not 0, null
                    // included, since null != 0 is true. It groups them by that value and turns
                    // each group into one "Super Serie" row with the local image. That row takes
                    // the key as SuperSerie (0 for null) and the group's smallest Orden. For
                    // example, members with Orden 4 and 2 give a row with Orden 2.
                    this.listView.ItemsSource =
                        rutina.Ejercicios.Where(v => v.SuperSerie == 0)
                        .Where(v => v.Lunes)
                        .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link))
                        .Select(v => new EjercicioData
                        {
                            EjercicioId = v.Ejercicio.Id,
                            Nombre = v.EjercicioNombre,
                            Series = v.SeriesLabel + ": " + v.SeriesCount,
                            Repeticiones = v.RepeticionesLabel + ": " + v.RepeticionesCount,
                            SuperSerie = v.SuperSerie == null ? 0 : v.SuperSerie.Value,
                            Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link)),
                            LinkString = v.Ejercicio.Link,
                            SeriesList = v.Series,
                            Orden = v.Orden,
                        }).ToList()
                        .Union(
                        rutina.Ejercicios.Where(v => v.SuperSerie != 0)
                        .Where(v => v.Lunes)
                        .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).GroupBy(v => v.SuperSerie)
                        .Select(v => new EjercicioData
                        {
                            Nombre = "Super Serie",
                            SuperSerie = v.Key == null ? 0 : v.Key.Value,
                            Link = ImageSource.FromFile("superserie.png"),
                            Orden = v.Min(b=>b.Orden)
                        }).ToList()).OrderBy(v=>v.Orden).ToList();
                }

                // Tuesday uses the same two queries as Monday, filtered on the Martes flag.
                if (dia == DayOfWeek.Tuesday)
                {
                    // Regular rows and super-series groups are merged and sorted by Orden, as for
                    // Monday.
                    this.listView.ItemsSource =
                        rutina.Ejercicios.Where(v => v.SuperSerie == 0)
                            .Where(v => v.Martes)
                            .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link))
                        .Select(v => new EjercicioData
                        {
                            EjercicioId = v.Ejercicio.Id,
                            Nombre = v.EjercicioNombre,
                            Series = v.SeriesLabel + ": " + v.SeriesCount,
                            Repeticiones = v.RepeticionesLabel + ": " + v.RepeticionesCount,
                            SuperSerie = v.SuperSerie == null ? 0 : v.SuperSerie.Value,
                            Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link)),
                            LinkString = v.Ejercicio.Link,
                            SeriesList = v.Series,
                            Orden = v.Orden,
                        }).ToList()
                        .Union(
                        rutina.Ejercicios.Where(v => v.SuperSerie != 0)
                            .Where(v => v.Martes)
                            .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).GroupBy(v => v.SuperSerie)
                        .Select(v => new EjercicioData
                        {
                            Nombre = "Super Serie",
                            SuperSerie = v.Key == null ? 0 : v.Key.Value,
                            Link = ImageSource.FromFile("superserie.png"),
                            Orden = v.Min(b => b.Orden)
                        }).ToList()).OrderBy(v => v.Orden).ToList();
                }

                // Wednesday uses the same two queries as Monday, filtered on the Miercoles flag.
                if (dia == DayOfWeek.Wednesday)
                {
                    // Same projection, grouping and Orden sort as Monday; a group's position is
                    // its smallest member Orden.
                    this.listView.ItemsSource =
                        rutina.Ejercicios.Where(v => v.SuperSerie == 0)
                            .Where(v => v.Miercoles)
                            .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link))
                            .Select(v => new EjercicioData
                            {
                                EjercicioId = v.Ejercicio.Id,
                                Nombre = v.EjercicioNombre,
                                Series = v.SeriesLabel + ": " + v.SeriesCount,
                                Repeticiones = v.RepeticionesLabel + ": " + v.RepeticionesCount,
                                SuperSerie = v.SuperSerie == null ? 0 : v.SuperSerie.Value,
                                Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link)),
                                LinkString = v.Ejercicio.Link,
                                SeriesList = v.Series,
                                Orden = v.Orden,
                            }).ToList()
                        .Union(
                        rutina.Ejercicios.Where(v => v.SuperSerie != 0)
                            .Where(v => v.Miercoles)
                            .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).GroupBy(v => v.SuperSerie)
                        .Select(v => new EjercicioData
                        {
                            Nombre = "Super Serie",
                            SuperSerie = v.Key == null ? 0 : v.Key.Value,
                            Link = ImageSource.FromFile("superserie.png"),
                            Orden = v.Min(b=>b.Orden)
                        }).ToList()).OrderBy(v => v.Orden).ToList();
                }

                // Thursday uses the same two queries as Monday, filtered on the Jueves flag.
                if (dia == DayOfWeek.Thursday)
                {
                    // Same projection, grouping and Orden sort as Monday.
                    this.listView.ItemsSource =
                        rutina.Ejercicios.Where(v => v.SuperSerie == 0)
                            .Where(v => v.Jueves)
                            .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link))
                            .Select(v => new EjercicioData
                            {
                                EjercicioId = v.Ejercicio.Id,
                                Nombre = v.EjercicioNombre,
                                Series = v.SeriesLabel + ": " + v.SeriesCount,
                                Repeticiones = v.RepeticionesLabel + ": " + v.RepeticionesCount,
                                SuperSerie = v.SuperSerie == null ? 0 : v.SuperSerie.Value,
                                Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link)),
                                LinkString = v.Ejercicio.Link,
                                SeriesList = v.Series,
                                Orden = v.Orden,
                            }).ToList()
                        .Union(
                        rutina.Ejercicios.Where(v => v.SuperSerie != 0)
                            .Where(v => v.Jueves)
                            .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).GroupBy(v => v.SuperSerie)
                        .Select(v => new EjercicioData
                        {
                            Nombre = "Super Serie",
                            SuperSerie = v.Key == null ? 0 : v.Key.Value,
                            Link = ImageSource.FromFile("superserie.png"),
                            Orden = v.Min(b=>b.Orden)
                        }).ToList()).OrderBy(v=>v.Orden).ToList();
                }

                // Friday uses the same two queries as Monday, filtered on the Viernes flag.
                if (dia == DayOfWeek.Friday)
                {
                    // Same projection, grouping and Orden sort as Monday.
                    this.listView.ItemsSource =
                        rutina.Ejercicios.Where(v => v.SuperSerie == 0)
                            .Where(v => v.Viernes)
                            .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link))
                            .Select(v => new EjercicioData
                            {
                                EjercicioId = v.Ejercicio.Id,
                                Nombre = v.EjercicioNombre,
                                Series = v.SeriesLabel + ": " + v.SeriesCount,
                                Repeticiones = v.RepeticionesLabel + ": " + v.RepeticionesCount,
                                SuperSerie = v.SuperSerie == null ? 0 : v.SuperSerie.Value,
                                Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link)),
                                LinkString = v.Ejercicio.Link,
                                SeriesList = v.Series,
                                Orden = v.Orden,
                            }).ToList()
                        .Union(
                        rutina.Ejercicios.Where(v => v.SuperSerie != 0)
                            .Where(v => v.Viernes)
                            .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).GroupBy(v => v.SuperSerie)
                        .Select(v => new EjercicioData
                        {
                            Nombre = "Super Serie",
                            SuperSerie = v.Key == null ? 0 : v.Key.Value,
                            Link = ImageSource.FromFile("superserie.png"),
                            Orden = v.Min(b=>b.Orden)
                        }).ToList()).OrderBy(v => v.Orden).ToList();
                }

                // Saturday uses the same two queries as Monday, filtered on the Sabado flag.
                if (dia == DayOfWeek.Saturday)
                {
                    // Same projection, grouping and Orden sort as Monday.
                    this.listView.ItemsSource =
                        rutina.Ejercicios.Where(v => v.SuperSerie == 0)
                            .Where(v => v.Sabado)
                            .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link))
                            .Select(v => new EjercicioData
                            {
                                EjercicioId = v.Ejercicio.Id,
                                Nombre = v.EjercicioNombre,
                                Series = v.SeriesLabel + ": " + v.SeriesCount,
                                Repeticiones = v.RepeticionesLabel + ": " + v.RepeticionesCount,
                                SuperSerie = v.SuperSerie == null ? 0 : v.SuperSerie.Value,
                                Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link)),
                                LinkString = v.Ejercicio.Link,
                                SeriesList = v.Series,
                                Orden = v.Orden,
                            }).ToList()
                        .Union(
                        rutina.Ejercicios.Where(v => v.SuperSerie != 0)
                            .Where(v => v.Sabado)
                            .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).GroupBy(v => v.SuperSerie)
                        .Select(v => new EjercicioData
                        {
                            Nombre = "Super Serie",
                            SuperSerie = v.Key == null ? 0 : v.Key.Value,
                            Link = ImageSource.FromFile("superserie.png"),
                            Orden = v.Min(b=>b.Orden)
                        }).ToList()).OrderBy(v => v.Orden).ToList(); 
                }
                // Sunday uses the same two queries as Monday, filtered on the Domingo flag.
                if (dia == DayOfWeek.Sunday)
                {
                    // Same projection, grouping and Orden sort as Monday. An exercise whose link
                    // does not form an absolute URI makes new Uri throw here, as on every other
                    // day.
                    this.listView.ItemsSource =
                        rutina.Ejercicios.Where(v => v.SuperSerie == 0)
                            .Where(v => v.Domingo)
                            .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link))
                            .Select(v => new EjercicioData
                            {
                                EjercicioId = v.Ejercicio.Id,
                                Nombre = v.EjercicioNombre,
                                Series = v.SeriesLabel + ": " + v.SeriesCount,
                                Repeticiones = v.RepeticionesLabel + ": " + v.RepeticionesCount,
                                SuperSerie = v.SuperSerie == null ? 0 : v.SuperSerie.Value,
                                Link = ImageSource.FromUri(new Uri(v.Ejercicio.Link)),
                                LinkString = v.Ejercicio.Link,
                                SeriesList = v.Series,
                                Orden = v.Orden,
                            }).ToList()
                        .Union(
                        rutina.Ejercicios.Where(v => v.SuperSerie != 0)
                            .Where(v => v.Domingo)
                            .Where(v => !string.IsNullOrWhiteSpace(v.Ejercicio.Link)).GroupBy(v => v.SuperSerie)
                        .Select(v => new EjercicioData
                        {
                            Nombre = "Super Serie",
                            SuperSerie = v.Key == null ? 0 : v.Key.Value,
                            Link = ImageSource.FromFile("superserie.png"),
                            Orden = v.Min(b=>b.Orden)
                        }).ToList()).OrderBy(v => v.Orden).ToList();
                }
            } 
        }
    }
}
