/*
 * Shows a seven-day strip of dates and, for the chosen day, a list of the signed-in client's
 * activities and classes that can be booked or cancelled, built from GET calls to the app's
 * service. fechaRef is the state everything shares. LlenarFechas lays the strip out from it, the
 * arrow taps shift it by a day, and a day tap resets it to that slot's date before LlenarDatos
 * loads that date's rows into lista. OnAppearing redraws the strip and selects today when today is
 * in it. Row taps push Turno1Page, and two row handlers post or delete a reservation and reload
 * the list.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System.Linq;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using ElnoRa.App.DTOs;
using ElnoRa.Modelo;

using DTOs.Xamarin;


namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TurnosPage : ContentPage
    {
        /// <summary>
        /// Rows bound to TurnosListView; LlenarDatos rebuilds it on every load, with activity rows
        /// first and that day's class rows after them.
        /// </summary>
        IList<ActividadData> lista = new List<ActividadData>();
        /// <summary>
        /// First date of the strip and the day whose classes LlenarDatos asks for; it starts with
        /// the current time of day, and a day tap replaces it with that slot's date at midnight.
        /// </summary>
        DateTime fechaRef = DateTime.Now;

        /// <summary>
        /// The page last created, which Turno1Page refreshes after a booking or a cancel.
        /// </summary>
        public static TurnosPage myTurnosPage;

        public TurnosPage()
        {
            InitializeComponent();
            myTurnosPage = this;

            this.gridToolbar.BackgroundColor = Color.FromHex("#333333");
            // Makes the page its own binding source, so its properties such as IsBusy can be
            // bound.
            this.BindingContext = this;
            this.TurnosListView.ItemSelected += TurnosListView_ItemSelected;

            // Pages pushed on top of this one show a back button without a title.
            NavigationPage.SetBackButtonTitle(this, string.Empty);

            // The strip's recognizers are added once, so each tap moves or loads a single day.
            var tapAnt = new TapGestureRecognizer();
            tapAnt.Tapped += TapAnt_Tapped;
            this.labelAnt.GestureRecognizers.Add(tapAnt);

            var tapDia = new TapGestureRecognizer();
            tapDia.Tapped += TapDia_Tapped;
            // One recognizer serves all seven day slots; TapDia_Tapped tells them apart by the
            // sender it receives.
            this.stkLU.GestureRecognizers.Add(tapDia);
            this.stkMA.GestureRecognizers.Add(tapDia);
            this.stkMI.GestureRecognizers.Add(tapDia);
            this.stkJU.GestureRecognizers.Add(tapDia);
            this.stkVI.GestureRecognizers.Add(tapDia);
            this.stkSA.GestureRecognizers.Add(tapDia);
            this.stkDO.GestureRecognizers.Add(tapDia);

            var tapAde = new TapGestureRecognizer();
            tapAde.Tapped += TapAde_Tapped;
            this.labelAde.GestureRecognizers.Add(tapAde);
        }

        /// <summary>
        /// Clearing the selection lets the same row be tapped again; it also raises this event a
        /// second time with a null item, which the type test below ignores.
        /// </summary>
        async void TurnosListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            (sender as ListView).SelectedItem = null;

            // Only rows whose class start has not passed open Turno1Page, which gets the row and
            // the current fechaRef.
            if (e.SelectedItem is ActividadData && !(e.SelectedItem as ActividadData).EstaFinalizada)
                await Navigation.PushModalAsync(new Turno1Page(e.SelectedItem as ActividadData, fechaRef));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The strip is laid out first so the ClassId checks in LlenarToolbar compare against
            // the dates now shown.
            LlenarFechas();
            LlenarToolbar(DateTime.Now);
        }

        /// <summary>
        /// When no slot matches fecha, nothing is selected and the list keeps the rows it already
        /// had.
        /// </summary>
        public async void LlenarToolbar(DateTime fecha)
        {
            // A day is highlighted, and its classes loaded, only when fecha falls inside the seven
            // shown dates. The strip starts at fechaRef, so the LU..DO names are positions in the
            // strip and not fixed weekdays.
            if (this.stkLU.Children[1].ClassId == fecha.Date.ToString("yyyyMMdd"))
                MarcarSeleccionado(this.stkLU);

            if (this.stkMA.Children[1].ClassId == fecha.Date.ToString("yyyyMMdd"))
                MarcarSeleccionado(this.stkMA);

            if (this.stkMI.Children[1].ClassId == fecha.Date.ToString("yyyyMMdd"))
                MarcarSeleccionado(this.stkMI);

            if (this.stkJU.Children[1].ClassId == fecha.Date.ToString("yyyyMMdd"))
                MarcarSeleccionado(this.stkJU);

            if (this.stkVI.Children[1].ClassId == fecha.Date.ToString("yyyyMMdd"))
                MarcarSeleccionado(this.stkVI);

            if (this.stkSA.Children[1].ClassId == fecha.Date.ToString("yyyyMMdd"))
                MarcarSeleccionado(this.stkSA);

            if (this.stkDO.Children[1].ClassId == fecha.Date.ToString("yyyyMMdd"))
                MarcarSeleccionado(this.stkDO);
        }

        async void TapAnt_Tapped(object sender, EventArgs e)
        {
            try
            {
                this.IsBusy = true;

                // Moves the strip one day back; only the labels are rewritten, and no classes are
                // loaded until a day is tapped.
                this.fechaRef = this.fechaRef.AddDays(-1);
                LlenarFechas();
            }
            catch (Exception ex)
            {
                await DisplayAlert(this.Title, ex.Message, "Aceptar");
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        async void TapAde_Tapped(object sender, EventArgs e)
        {
            try
            {
                this.IsBusy = true;

                // Same as TapAnt_Tapped, but one day forward.
                this.fechaRef = this.fechaRef.AddDays(1);
                LlenarFechas();
            }
            catch (Exception ex)
            {
                await DisplayAlert(this.Title, ex.Message, "Aceptar");
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Writes seven consecutive days starting at fechaRef: a short day name, a dd-MM caption,
        /// and in the date label's ClassId a yyyyMMdd key that LlenarToolbar compares and
        /// MarcarSeleccionado parses back.
        /// </summary>
        async void LlenarFechas()
        {
            DateTime fecha = this.fechaRef;

            this.labelLU.Text = GetDayName(fecha);
            this.labelLUFecha.Text = fecha.ToString("dd-MM");
            // Year is padded to four digits and month and day to two, so day 5 of month 3 becomes
            // 05 and 03 and the key always has eight characters at fixed offsets.
            this.labelLUFecha.ClassId = fecha.Year.ToString("0000") + fecha.Month.ToString("00") + fecha.Day.ToString("00");

            // AddDays rolls over month and year ends, so consecutive slots always hold valid
            // consecutive dates.
            fecha = fecha.AddDays(1);

            this.labelMA.Text = GetDayName(fecha);
            this.labelMAFecha.Text = fecha.ToString("dd-MM");
            this.labelMAFecha.ClassId = fecha.Year.ToString("0000") + fecha.Month.ToString("00") + fecha.Day.ToString("00");

            fecha = fecha.AddDays(1);

            this.labelMI.Text = GetDayName(fecha);
            this.labelMIFecha.Text = fecha.ToString("dd-MM");
            this.labelMIFecha.ClassId = fecha.Year.ToString("0000") + fecha.Month.ToString("00") + fecha.Day.ToString("00");

            fecha = fecha.AddDays(1);

            this.labelJU.Text = GetDayName(fecha);
            this.labelJUFecha.Text = fecha.ToString("dd-MM");
            this.labelJUFecha.ClassId = fecha.Year.ToString("0000") + fecha.Month.ToString("00") + fecha.Day.ToString("00");

            fecha = fecha.AddDays(1);

            this.labelVI.Text = GetDayName(fecha);
            this.labelVIFecha.Text = fecha.ToString("dd-MM");
            this.labelVIFecha.ClassId = fecha.Year.ToString("0000") + fecha.Month.ToString("00") + fecha.Day.ToString("00");

            fecha = fecha.AddDays(1);

            this.labelSA.Text = GetDayName(fecha);
            this.labelSAFecha.Text = fecha.ToString("dd-MM");
            this.labelSAFecha.ClassId = fecha.Year.ToString("0000") + fecha.Month.ToString("00") + fecha.Day.ToString("00");

            fecha = fecha.AddDays(1);

            this.labelDO.Text = GetDayName(fecha);
            this.labelDOFecha.Text = fecha.ToString("dd-MM");
            this.labelDOFecha.ClassId = fecha.Year.ToString("0000") + fecha.Month.ToString("00") + fecha.Day.ToString("00");
        }

        /// <summary>
        /// Maps the weekday to the three-letter Spanish abbreviation shown above each date.
        /// </summary>
        string GetDayName(DateTime fecha)
        {
            switch (fecha.DayOfWeek)
            {
                case System.DayOfWeek.Monday:
                    return "Lun";

                case System.DayOfWeek.Tuesday:
                    return "Mar";

                case System.DayOfWeek.Wednesday:
                    return "Mie";

                case System.DayOfWeek.Thursday:
                    return "Jue";

                case System.DayOfWeek.Friday:
                    return "Vie";

                case System.DayOfWeek.Saturday:
                    return "Sab";

                case System.DayOfWeek.Sunday:
                    return "Dom";
            }

            return "";
        }

        /// <summary>
        /// The sender is the tapped slot's StackLayout, which MarcarSeleccionado casts and reads.
        /// </summary>
        async void TapDia_Tapped(object sender, EventArgs e)
        {
            MarcarSeleccionado(sender);
        }

        async void MarcarSeleccionado(object sender)
        {
            // A day is already loading (the overlay blocks taps meanwhile), as when Turno1Page
            // refreshes the list and the page appears again at once; two loads would mix rows.
            if (this.IsBusy)
                return;
            try
            {
                this.IsBusy = true;

                var stk = (StackLayout)sender;

                // All fourteen strip labels go back to white before the chosen slot is painted
                // with the Primary resource color, so one slot is highlighted at a time.
                this.labelLU.TextColor = Color.White;
                this.labelLUFecha.TextColor = Color.White;
                this.labelMA.TextColor = Color.White;
                this.labelMAFecha.TextColor = Color.White;
                this.labelMI.TextColor = Color.White;
                this.labelMIFecha.TextColor = Color.White;
                this.labelJU.TextColor = Color.White;
                this.labelJUFecha.TextColor = Color.White;
                this.labelVI.TextColor = Color.White;
                this.labelVIFecha.TextColor = Color.White;
                this.labelSA.TextColor = Color.White;
                this.labelSAFecha.TextColor = Color.White;
                this.labelDO.TextColor = Color.White;
                this.labelDOFecha.TextColor = Color.White;

                // Child 0 is the day name and child 1 the date label carrying the yyyyMMdd
                // ClassId.
                var txt = (Label)stk.Children[0];
                var fecha = (Label)stk.Children[1];

                txt.TextColor = (Color)Application.Current.Resources["Primary"];
                fecha.TextColor = (Color)Application.Current.Resources["Primary"];

                // Offsets 0 to 4, 4 to 6 and 6 to 8 of the key give year, month and day; fechaRef
                // becomes that date at midnight, which LlenarDatos sends to the server and later
                // strip layouts start from.
                this.fechaRef = new DateTime(Convert.ToInt32(fecha.ClassId.Substring(0, 4)), Convert.ToInt32(fecha.ClassId.Substring(4, 2)), Convert.ToInt32(fecha.ClassId.Substring(6, 2)));

                // LlenarDatos reports its own errors; IsBusy stays set until it has finished.
                await LlenarDatos(false);
            }
            catch (Exception ex)
            {
                await DisplayAlert(this.Title, ex.Message, "Aceptar");
            }
            finally
            {
                this.IsBusy = false;
            }
        }


        /// <summary>
        /// Rebuilds the header and the rows for fechaRef. It fetches the client, draws the module
        /// banner, fetches that day's classes, then merges activity rows and class rows. Any
        /// exception along the way ends in an alert and leaves whatever was added up to that point.
        /// </summary>
        async Task LlenarDatos(bool soloMisTurnos = false)
        {
            try
            {
                this.IsBusy = true;

                lista.Clear();
                this.containerImage.Children.Clear();

                // The signed-in client is read from Session and fetched again, so reservations and
                // counts are current.
                var response = await BaseService.GetAsync("api/v1/cliente/xamarin", "id=" + (Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto).Id, false);

                var cliente = Newtonsoft.Json.JsonConvert.DeserializeObject<ClienteXamDto>(response);

                // Single throws unless exactly one module name contains Turnos; the catch below
                // shows that as an alert.
                ModuloXamDto turnosModulo = cliente.Modulos.Single(_ => _.Nombre.Contains("Turnos"));

                StackLayout stkTurnos = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 300,
                    ClassId = turnosModulo.Nombre,
                    Padding = 0,
                    Spacing = 0
                };

                var abs = new AbsoluteLayout();

                abs.Children.Add(new Image()
                {
                    Aspect = Aspect.AspectFill,
                    Source = turnosModulo.Imagen,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                },
                    new Rectangle(.5, .5, 1, 1),
                    AbsoluteLayoutFlags.All);

                abs.Children.Add(new Label()
                {
                    Text = "Turnos y Cronograma",
                    TextColor = Color.White,
                    FontSize = 24,
                    HorizontalOptions = LayoutOptions.Center,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center
                },
                    new Rectangle(.5, .5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize),
                    AbsoluteLayoutFlags.PositionProportional);

                // Puts the heading on its own line and each comma-separated item on another, so a
                // legend like Turnos Disponibles: A, B ends up as three lines.
                turnosDisponiblesLeyenda = cliente.TurnosDisponiblesLeyenda.Replace("Turnos Disponibles:", "Turnos Disponibles:\n").Replace(",", "\n");

                var lblTurnosDisponibles = new Label()
                {
                    Text = "Ver Turnos Disponibles",
                    TextColor = (Color)Application.Current.Resources["Primary"],
                    FontSize = 20,
                    HorizontalOptions = LayoutOptions.Center,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                var tapTurnoDisponibles = new TapGestureRecognizer();
                // Tapping the label shows the legend kept in turnosDisponiblesLeyenda.
                tapTurnoDisponibles.Tapped += MyTap_Tapped;
                lblTurnosDisponibles.GestureRecognizers.Add(tapTurnoDisponibles);

                abs.Children.Add(lblTurnosDisponibles,
                    new Rectangle(.5, .7, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize),
                    AbsoluteLayoutFlags.PositionProportional);

                stkTurnos.Children.Add(abs);

                this.containerImage.Spacing = 0;
                this.containerImage.Padding = 0;
                this.containerImage.Children.Add(stkTurnos);

                // Classes are requested for the day of fechaRef, keyed the same yyyyMMdd way as
                // the strip.
                var response2 = await BaseService.GetAsync("api/v1/clase", "fecha=" + this.fechaRef.ToString("yyyyMMdd"), false);

                var aux = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ClaseDto>>(response2);

                foreach (AbonoXamDto abono in cliente.Abonos)
                {
                    // Activities of Tipo 0 that are not dropped get a fixed all-day row with no
                    // ClaseId; the professor shows as Sin Profesor Asignado, the single name, or
                    // Varios when there are two or more.
                    foreach (ActividadXamDto act in abono.Actividades.Where(_ => _.Tipo == 0 && _.FechaBaja == null))
                    {
                        lista.Add(new ActividadData()
                        {
                            ClaseId = string.Empty,
                            Nombre = act.Nombre,
                            Datos = "",
                            Horario = "08:00hs a 22:00hs",
                            Profesor = act.Profesores.Any() ? (act.Profesores.Count > 1 ? "Varios" : act.Profesores.First().NombreCompleto) : "Sin Profesor Asignado",
                            Estado = "CLASE SIN TURNO"
                        });
                    }
                }

                List<SedeXamDto> listaSedes = new List<SedeXamDto>();
                // The client's own sede comes first, then every sede of every abono; .Value throws
                // when the client has no SedeId.
                listaSedes.Add(new SedeXamDto()
                {
                    Id = cliente.SedeId.Value
                });

                foreach (AbonoXamDto abono in cliente.Abonos)
                {
                    foreach (SedeXamDto s in abono.Sedes)
                    {
                        listaSedes.Add(s);
                    }
                }

                // A class is kept only when its activity is not dropped, it runs in one of these
                // sedes and its activity belongs to one of the client's abonos. A class at 18:00
                // with Duracion 45 shows 18:00 hs a 18:45hs. It is RESERVADO, with that
                // reservation's Id, when the client holds one for it, and EstaFinalizada once its
                // start time is past.
                var list2 = aux
                .Where(v =>
                    v.Actividad.FechaBaja == null &&
                    listaSedes.Any(x => x.Id == v.SedeId) &&
                    cliente.Abonos.Any(a => a.Actividades.Any(ac => ac.Id == v.ActividadId)))
                .Select(x =>
                new ActividadData()
                {
                    ClaseId = x.Id.ToString(),
                    Nombre = x.Actividad.Nombre,
                    Datos = "Sede: " + x.Sede.Nombre + " - Sala: " + x.Sala.Nombre,
                    Horario = x.Fecha.ToString("HH:mm") + " hs a " + x.Fecha.AddMinutes(x.Duracion).ToString("HH:mm") + "hs",
                    Profesor = x.Profesor.NombreCompleto,
                    Estado = cliente.Reservas.Any(v => v.ClaseId.Equals(x.Id)) ? "RESERVADO" : "RESERVAR",
                    ReservaId = cliente.Reservas.Any(v => v.ClaseId.Equals(x.Id)) ? cliente.Reservas.Single(v => v.ClaseId.Equals(x.Id)).Id.ToString() : string.Empty,
                    Lugar = x.Sede.Nombre + ", " + x.Sala.Nombre,
                    EstaFinalizada = x.Fecha < DateTime.Now,
                    Capacidad = x.Capacidad,
                    TiempoMaximoCancelacion = x.MinutosCancelacion ?? 0,
                    CntReservas = x.CantidadOcupada,
                    Fecha = x.Fecha
                }).ToList();

                // Union keeps the activity rows before the class rows and drops any row equal to
                // an earlier one under ActividadData's equality.
                this.lista = lista.Union(list2).ToList();

                // Clearing ItemsSource first makes the ListView drop the old rows before the new
                // list is bound.
                this.TurnosListView.ItemsSource = null;
                this.TurnosListView.ItemsSource = lista;
            }
            catch (Exception ex)
            {
                await DisplayAlert(this.Title, ex.Message, "Aceptar");
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Set during each LlenarDatos; it stays empty until a load reaches that step.
        /// </summary>
        string turnosDisponiblesLeyenda = string.Empty;

        async void MyTap_Tapped(object sender, EventArgs e)
        {
            await DisplayAlert(this.Title, turnosDisponiblesLeyenda, "Aceptar");
        }

        /// <summary>
        /// Books the class of a row whose image ClassId reads RESERVAR, reading the class Guid as
        /// text from the row's second child; rows in other states do nothing.
        /// </summary>
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                this.IsBusy = true;

                if (((Image)((StackLayout)sender).Children[0]).ClassId.Trim().Equals("RESERVAR"))
                {
                    ClienteXamDto c = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;
                    // The client is fetched again so the check on remaining classes uses the
                    // server's current count.
                    var response = await BaseService.GetAsync("api/v1/cliente/xamarin", "id=" + c.Id.ToString(), false);

                    ClienteXamDto c2 = Newtonsoft.Json.JsonConvert.DeserializeObject<ClienteXamDto>(response);

                    if (c2.TurnosDisponibles <= 0)
                    {
                        await DisplayAlert(this.Title, "No tienes más Clases Disponibles para realizar Reservas", "Aceptar");
                        // Returning here still runs the finally, so IsBusy is cleared.
                        return;
                    }

                    Guid idClase = new Guid(((Label)((StackLayout)sender).Children[1]).Text.Trim());
                    try
                    {
                        var obj = new Reserva()
                        {
                            ClaseId = idClase,
                            ClienteId = c2.Id,
                            EstadoReserva = EstadoReserva.Activa
                        };

                        // Errors from the post are not shown; the reload below runs either way, so
                        // the row reflects whatever the server now holds.
                        await BaseService.PostAsync("api/v1/reserva", Newtonsoft.Json.JsonConvert.SerializeObject(obj));
                    }
                    catch (Exception)
                    {
                    }

                    await LlenarDatos();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert(this.Title, ex.Message, "Aceptar");
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Removes a reservation by sending the Guid text from the row's second label as the id to
        /// the reservation delete endpoint, then reloads the list whatever the outcome.
        /// </summary>
        async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            Guid idClase = new Guid(((Label)((StackLayout)sender).Children[1]).Text.Trim());
            try
            {
                await BaseService.DeleteAsync("api/v1/reserva", "id=" + idClase.ToString());
            }
            catch (Exception)
            {
            }

            await LlenarDatos();
        }
    }
}
