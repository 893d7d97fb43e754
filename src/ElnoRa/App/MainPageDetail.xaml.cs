/*
 * Builds the home screen as a vertical list of image tiles and routes taps on those tiles to
 * feature pages. LlenarDatos starts from the constructor without being awaited. It fetches
 * modules, document types, the person and the client from the API, stores the client in Session
 * under UsuarioActivoKey, and adds one tile per module that is both billable and selectable,
 * followed by a fixed encyclopedia tile. Every tile shares one tap recognizer, so Tap_Tapped reads
 * the tapped tile's ClassId and the client from Session to choose between an alert, the surveys
 * modal or a pushed page. A connectivity subscription shows an offline modal while the device has
 * no connection.
 */
using DTOs.Xamarin;
using Newtonsoft.Json;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using ElnoRa.Modelo;
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Connectivity;

using Plugin.Connectivity.Abstractions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPageDetail : ContentPage
    {
        public MainPageDetail()
        {
            InitializeComponent();
            this.BindingContext = this;
            // Fire-and-forget call: the constructor returns while the requests are still running,
            // and LlenarDatos reports its own errors through alerts.
            LlenarDatos();
            CrossConnectivity.Current.ConnectivityChanged += Current_ConnectivityChanged;
            // Covers a page created while already offline, since ConnectivityChanged only fires on
            // a later change of state.
            if (!CrossConnectivity.Current.IsConnected)
            {
                Navigation.PushModalAsync(new NoConnectPage());
            }
        }

        /// <summary>
        /// Evento que se ejecuta si perdemos la conectividad de la web
        /// </summary>
        private void Current_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (!e.IsConnected)
            {
                // Pushes the offline page on top of whatever modal is already showing.
                Navigation.PushModalAsync(new NoConnectPage());
            }
            else
            {
                // Reconnecting pops the offline page pushed on disconnect, and no other modal.
                if (Navigation.ModalStack.LastOrDefault() is NoConnectPage)
                    Navigation.PopModalAsync(true);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Llenado de datos
        /// </summary>
        async void LlenarDatos()
        {
            try
            {            
                // Set before the first request and cleared in finally, so the busy state ends
                // whether loading succeeds or throws.
                IsBusy = true;
                string parametro = string.Empty;
                // Buscamos los datos en la Base de Datos
                var resulM = await BaseService.GetAsync("api/v1/modulo", parametro);
                var modulos = JsonConvert.DeserializeObject<List<Modulo>>(resulM);
                //Recuperamos el tipo de documento
                var resulT = await BaseService.GetAsync("api/v1/tipodocumento", "");
                var tiposDocs = JsonConvert.DeserializeObject<List<TipoDocumento>>(resulT);

                // Buscamos el cliente asociado
                string parametros = string.Format("tipoDocumento={0}&numeroDocumento={1}",
                            tiposDocs[Settings.TipoDocumentoSettings].Id.ToString().ToUpper(),
                            Settings.NumeroDocumentoSettings);
                // Settings.TipoDocumentoSettings is used as an index into the document types in
                // the order the API returned them. For example, index 1 picks the second type,
                // whose upper-cased Id goes into tipoDocumento together with the stored document
                // number.
                var resulP = await BaseService.GetAsync("api/v1/persona/xamarin", parametros);
                var per = JsonConvert.DeserializeObject<PersonaXamDto>(resulP);
                // The person's Id from the previous response selects the client, so this request
                // depends on the person lookup having returned a person.
                resulP = await BaseService.GetAsync("api/v1/cliente/xamarin", string.Format("id={0}", per.Id));
                var cliente = JsonConvert.DeserializeObject<ClienteXamDto>(resulP);
                //Guardamos el Usuario Activo por su identidad
                Session.Add(Constantes.UsuarioActivoKey, cliente);

                // One recognizer is attached to every tile, and Tap_Tapped tells the tiles apart
                // by the sender's ClassId. That is why each ClassId must match the names compared
                // there.
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += Tap_Tapped;

                ImageSource fuente = null;
                StackLayout boton = null;
                AbsoluteLayout al = null;
                foreach (var mod in modulos)
                {
                    // Modules lacking either flag get no tile at all.
                    if (mod.EsFacturable && mod.EsSeleccionable)
                    {
                        // An Imagen containing turno in any case uses turnos.png, and one
                        // containing dietas uses dietas.png. Otherwise the lower-cased name
                        // becomes the file, e.g. Nombre Progreso gives progreso.png. The string
                        // converts implicitly to an ImageSource.
                        if (mod.Imagen.ToLower().Contains("turno"))
                        {
                            fuente = "turnos.png";
                        }
                        else if (mod.Imagen.ToLower().Contains("dietas"))
                        {
                            fuente = "dietas.png";
                        }
                        else
                        {
                            fuente = mod.Nombre.ToLower() + ".png";
                        }
                        // ClassId carries the module name exactly as received, including case and
                        // accents, and Tap_Tapped matches on it.
                        boton = new StackLayout
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            HeightRequest = 200,
                            ClassId = mod.Nombre,
                            Padding = 0,
                            Spacing = 0
                        };

                        // The image covers the whole layout through proportional bounds (0.5, 0.5,
                        // 1, 1), while the label is auto-sized and centred over it.
                        al = new AbsoluteLayout
                        {
                            Children = {
                                {
                                    new Image {Aspect = Aspect.Fill, Source = fuente, HeightRequest = 200,
                                              HorizontalOptions = LayoutOptions.FillAndExpand,
                                              VerticalOptions = LayoutOptions.FillAndExpand },
                                    new Rectangle (0.5, 0.5, 1, 1),
                                    AbsoluteLayoutFlags.All
                                },
                                {
                                    new Label {
                                        Text = mod.Nombre, TextColor = Color.White, FontSize = 24,
                                        FontAttributes = FontAttributes.Bold,
                                        HorizontalOptions = LayoutOptions.Center,
                                        HorizontalTextAlignment = TextAlignment.Center
                                    },
                                    new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize),
                                    AbsoluteLayoutFlags.PositionProportional
                                }
                            }
                        };
                        boton.GestureRecognizers.Add(tapGestureRecognizer);
                        boton.Children.Add(al);
                        container.Spacing = 0;
                        container.Padding = 0;
                        container.Children.Add(boton);
                    }
                }
                // Fixed tile placed after the module tiles; its ClassId Enciclopedia leads to the
                // muscle group page in Tap_Tapped.
                fuente = "enciclopedia.png";
                boton = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 200,
                    ClassId = "Enciclopedia",
                    Padding = 0,
                    Spacing = 0
                };

                al = new AbsoluteLayout
                {
                    Children = {
                        {
                            new Image {Aspect = Aspect.AspectFill, Source = fuente, HeightRequest = 200,
                                      HorizontalOptions = LayoutOptions.FillAndExpand,
                                      VerticalOptions = LayoutOptions.FillAndExpand },
                            new Rectangle (0.5, 0.5, 1, 1),
                            AbsoluteLayoutFlags.All
                        },
                        {
                            new Label {
                                Text = "Enciclopedia de Ejercicios", TextColor = Color.White, FontSize = 24,
                                FontAttributes = FontAttributes.Bold,
                                HorizontalOptions = LayoutOptions.Center,
                                HorizontalTextAlignment = TextAlignment.Center
                            },
                            new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize),
                            AbsoluteLayoutFlags.PositionProportional
                        }
                    }
                };
                boton.GestureRecognizers.Add(tapGestureRecognizer);
                boton.Children.Add(al);
                container.Children.Add(boton);
            }
            catch (Exception e)
            {
                // Any failure in the chain lands here, whether from a request, a deserialisation
                // or the document type index. Tiles added before the failure stay on screen.
                // Messages containing this text get the outdated-data message, and every other
                // message is shown as it is.
                if (e.Message.Contains("404)"))
                {
                    await DisplayAlert(Title, "Los datos estan desactualizados. Desinstala la App y volve a instalarla para que se refresquen los datos con las actualizaciones de tu Gimnasio.", "Aceptar");
                }
                else
                {
                    await DisplayAlert(Title, e.Message, "Aceptar");
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Bindeo de los botones con los eventos
        /// </summary>
        private async void Tap_Tapped(object sender, EventArgs e)
        {
            // The shared recognizer is attached only to StackLayout tiles, so the cast normally
            // succeeds and any other sender is ignored.
            var taped = sender as StackLayout;
            // The client comes from the Session entry written by LlenarDatos, so taps rely on that
            // load having reached the Session.Add step.
            if (taped != null)
            {
                //Se recupera el objeto en Memoria
                var usuario = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;
                //Si el estado del Cliente es Inhabilitado
                if (usuario.Estado.Equals("Inhabilitado"))
                {
                    // An Inhabilitado state blocks every tile, before any survey request is made.
                    await DisplayAlert(Title, "Tienes que Abonar la Cuota de tu Gimnasio para Poder Acceder a los Módulos", "Aceptar");
                }
                else
                {
                    //Recupero el Cliente y se fija si tiene encuestas pendientes
                    List<EncuestaXamarin> encuesta;
                    try
                    {
                        // Pending surveys are fetched again on every tap; a failure shows its
                        // message and returns without navigating.
                        var resultEnc = await BaseService.GetAsync("api/v1/cliente/encuesta", "id=" + usuario.Id.ToString());
                        encuesta = JsonConvert.DeserializeObject<List<EncuestaXamarin>>(resultEnc);
                    }
                    catch (Exception ex)
                    {
                        await DisplayAlert(Title, ex.Message, "Aceptar");
                        return;
                    }
                    // Any pending survey takes priority over the tapped tile, so the user gets the
                    // survey prompt instead of the module, even for the encyclopedia tile.
                    if (encuesta.Any())
                    {
                        var action = await DisplayActionSheet(Title, "Tenes Encuestas Sin Responder", "Cancelar", "Ir a Encuestas");
                        // The action sheet returns the text of the chosen button, or null when it is
                        // dismissed, so this compares against the cancel text.
                        if (action != null && !action.Equals("Cancelar"))
                        {
                            await Navigation.PushModalAsync(new EncuestasPage());
                        }
                    }
                    else if (taped.ClassId == "Turnos")
                    {
                        // The tile opens only if the client's Modulos has an entry with this exact
                        // name, and a null result means the module is not active for the client.
                        // Two entries with the same name would make SingleOrDefault throw.
                        if (usuario.Modulos.SingleOrDefault(u => u.Nombre.Equals(taped.ClassId)) == null)
                        {
                            await DisplayAlert(Title, "No tenés este Módulo Activo. Pedíselo a tu Gimnasio.", "Aceptar");
                        }
                        else
                        {
                            await Navigation.PushAsync(new TurnosPage());
                        }
                    }
                    else if (taped.ClassId == "Entrenamiento")
                    {
                        if (usuario.Modulos.SingleOrDefault(u => u.Nombre.Equals(taped.ClassId)) == null)
                        {
                            await DisplayAlert(Title, "No tenés este Módulo Activo. Pedíselo a tu Gimnasio.", "Aceptar");
                        }
                        else
                        {
                            await Navigation.PushAsync(new RutinasListPage());
                        }
                    }
                    else if (taped.ClassId == "Nutricion")
                    {
                        if (usuario.Modulos.SingleOrDefault(u => u.Nombre.Equals(taped.ClassId)) == null)
                        {
                            await DisplayAlert(Title, "No tenés este Módulo Activo. Pedíselo a tu Gimnasio.", "Aceptar");
                        }
                        else
                        {
                            await Navigation.PushAsync(new Dietas());
                        }
                    }
                    else if (taped.ClassId == "Progreso")
                    {
                        // From here on no membership check is made, so having the tile is enough
                        // to open the page.
                        await Navigation.PushAsync(new DashboardPage());
                    }
                    else if (taped.ClassId == "Enciclopedia")
                    {
                        await Navigation.PushAsync(new GrupoMuscularPage());
                    }
                    else if (taped.ClassId == "Mis Encuestas")
                    {
                        await DisplayAlert(Title, "No hay encuestas actualmente", "Aceptar");
                    }
                    else if (taped.ClassId == "Mis Turnos")
                    {
                        await Navigation.PushAsync(new MisTurnosPage());
                    }
                    else if (taped.ClassId == "Dietas")
                    {
                        // Nutricion and Dietas both open the Dietas page, but only Nutricion
                        // checks membership. A ClassId matching none of these branches does
                        // nothing.
                        await Navigation.PushAsync(new Dietas());
                    }
                }
            }
        }
    }
}
