// Stand-in for the phone platform (Android) and its renderer. It starts Xamarin.Forms with no
// renderer, creates the real App, prints the visible screen as text and relays a user's taps and
// typing. Tests drive the app through this same class.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using Microcharts.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ElnoRa.Host
{
    /// <summary>
    /// Runs the app on a single loop thread that plays the phone's main thread. It registers
    /// platform services, hooks alert and action-sheet messages, and creates the app. Each command
    /// runs on that loop, then the host waits until no queued work and no HTTP request remain. It
    /// then raises Appearing and Disappearing for the pages now shown and prints the screen as
    /// text. The printout numbers the tappable and typable items, and later commands address them
    /// by that number or by their text.
    /// </summary>
    public class Telefono
    {
        readonly string directorio;
        readonly TextWriter salida;
        readonly StringBuilder registro = new StringBuilder();
        readonly List<Accionable> acciones = new List<Accionable>();
        Bucle bucle;
        Application app;
        Page mainAnterior;
        List<Page> cadenaAnterior = new List<Page>();
        ActionSheetArguments hojaAbierta;

        public bool Apagado { get; private set; }

        /// <param name="direccionDirectorio">Address of the gym directory; it goes into the app's
        /// settings before the app starts.</param>
        public Telefono(string direccionDirectorio, TextWriter salida)
        {
            directorio = direccionDirectorio;
            this.salida = salida;
        }

        /// <summary>
        /// Starts the platform and the app, as a phone does when the user opens it.
        /// </summary>
        public string Encender()
        {
            ObservadorHttp.Iniciar();
            bucle = new Bucle { AlFallar = e => Escribir("[error] " + e.Message) };
            return Hacer(() =>
            {
                Device.PlatformServices = new Plataforma(bucle, Escribir, () => Apagado = true);
                Device.Info = new InfoPantalla();
                Device.SetIdiom(TargetIdiom.Phone);
                // An empty resource dictionary means no system styles are supplied, whereas
                // Xamarin.Forms on Android fills this with the platform's built-in styles.
                DependencyService.RegisterSingleton<ISystemResourcesProvider>(new RecursosSistema());
                DependencyService.RegisterSingleton<IToast>(new Toast(Escribir));
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (pagina, a) =>
                {
                    // Every alert is answered at once with false, as if cancel were tapped, unlike
                    // a phone, where the alert stays open until the user picks a button.
                    Escribir($"[alerta] {a.Title}: {a.Message} ({a.Cancel ?? a.Accept})");
                    a.SetResult(false);
                });
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (pagina, a) => hojaAbierta = a);
                // A new process starts with the app's memory empty.
                Session.Clear();
                if (!string.IsNullOrWhiteSpace(directorio))
                    Settings.ListaGymsSettings = directorio;
                app = new ElnoRa.App.App();
            });
        }

        public void Apagar()
        {
            Apagado = true;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            bucle?.Terminar();
        }

        /// <summary>
        /// Runs a user's command and returns what the screen showed meanwhile and after it.
        /// </summary>
        public string Ejecutar(string linea)
        {
            var partes = linea.Trim().Split(new[] { ' ' }, 2);
            var resto = partes.Length > 1 ? partes[1].Trim() : string.Empty;
            switch (partes[0].ToLowerInvariant())
            {
                case "tap":
                    return Hacer(() => Buscar(resto, a => a.Tocar != null)?.Tocar());
                case "type":
                    return Hacer(() => Teclear(resto));
                case "choose":
                    return Hacer(() => Elegir(resto));
                case "back":
                    return Hacer(Atras);
                case "menu":
                    return Hacer(() =>
                    {
                        if (Raiz() is MasterDetailPage menu)
                            menu.IsPresented = !menu.IsPresented;
                    });
                case "show":
                    return Hacer(() => { });
                default:
                    return Hacer(() => Escribir("[?] comandos: tap, type, choose, back, menu, show"));
            }
        }

        /// <summary>
        /// Runs an action on the main thread, waits until the app is idle, prints the screen and
        /// returns all that was printed.
        /// </summary>
        public string Hacer(Action accion)
        {
            lock (registro)
                registro.Clear();
            bucle.Invocar(accion);
            EsperarReposo();
            bucle.Invocar(Mostrar);
            lock (registro)
                return registro.ToString();
        }

        void Escribir(string texto)
        {
            lock (registro)
                registro.AppendLine(texto);
            salida.WriteLine(texto);
            salida.Flush();
        }

        void EsperarReposo()
        {
            var limite = DateTime.UtcNow.AddSeconds(30);
            while (DateTime.UtcNow < limite)
            {
                int quietos = 0;
                while (quietos < 4 && DateTime.UtcNow < limite)
                {
                    Thread.Sleep(15);
                    quietos = bucle.Ocioso && ObservadorHttp.EnCurso == 0 ? quietos + 1 : 0;
                }
                var cambio = false;
                bucle.Invocar(() => cambio = Sincronizar());
                if (!cambio)
                    return;
            }
            Escribir("[host] la app no quedo en reposo");
        }

        #region Lo que haria el renderer

        Page Raiz()
        {
            var modales = app.MainPage.Navigation.ModalStack;
            return modales.Count > 0 ? modales[modales.Count - 1] : app.MainPage;
        }

        static Page Hoja(Page pagina, bool conMenu)
        {
            switch (pagina)
            {
                case MasterDetailPage menu:
                    return conMenu && menu.IsPresented ? menu.Master : Hoja(menu.Detail, conMenu);
                case NavigationPage navegacion:
                    return navegacion.CurrentPage == null ? pagina : Hoja(navegacion.CurrentPage, conMenu);
                case TabbedPage pestanas:
                    return pestanas.CurrentPage == null ? pagina : Hoja(pestanas.CurrentPage, conMenu);
                default:
                    return pagina;
            }
        }

        /// <summary>
        /// The pages shown, from the top of the modal stack (or the main page) down to the leaf.
        /// </summary>
        List<Page> Cadena()
        {
            var cadena = new List<Page>();
            for (Page p = Raiz(); p != null;)
            {
                cadena.Add(p);
                var hoja = Hoja(p, false);
                p = p switch
                {
                    MasterDetailPage m => m.Detail,
                    NavigationPage n => n.CurrentPage,
                    TabbedPage t => t.CurrentPage,
                    _ => null
                };
                if (hoja == cadena[cadena.Count - 1])
                    break;
            }
            return cadena;
        }

        static IEnumerable<Page> Descendientes(Page pagina)
        {
            yield return pagina;
            foreach (var hija in ((IElementController)pagina).LogicalChildren.OfType<Page>())
                foreach (var p in Descendientes(hija))
                    yield return p;
        }

        /// <summary>
        /// Marks the pages shown as rendered and sends Appearing and Disappearing as they change.
        /// Returns whether anything changed.
        /// </summary>
        bool Sincronizar()
        {
            var cambio = false;
            if (app.MainPage != mainAnterior)
            {
                // A new main page replaces the whole screen, modal pages included.
                mainAnterior = app.MainPage;
                for (var i = app.MainPage.Navigation.ModalStack.Count; i > 0; i--)
                    app.MainPage.Navigation.PopModalAsync(false);
                cambio = true;
            }
            foreach (var pagina in Descendientes(app.MainPage).Concat(app.MainPage.Navigation.ModalStack.SelectMany(Descendientes)))
            {
                if (!((IVisualElementController)pagina).IsPlatformEnabled)
                {
                    ((IVisualElementController)pagina).IsPlatformEnabled = true;
                    cambio = true;
                }
            }
            var cadena = Cadena();
            foreach (var pagina in cadenaAnterior.Except(cadena).Reverse())
            {
                pagina.SendDisappearing();
                cambio = true;
            }
            foreach (var pagina in cadena.Except(cadenaAnterior))
            {
                pagina.SendAppearing();
                cambio = true;
            }
            cadenaAnterior = cadena;
            return cambio;
        }

        void Atras()
        {
            // As on Android, back dismisses an open action sheet, which then answers null.
            if (hojaAbierta != null)
            {
                Elegir(null);
                return;
            }
            var raiz = Raiz();
            if (raiz.SendBackButtonPressed())
                return;
            if (app.MainPage.Navigation.ModalStack.Count > 0)
                raiz.Navigation.PopModalAsync();
            else
                Escribir("[host] la app queda en segundo plano");
        }

        void Elegir(string boton)
        {
            var hoja = hojaAbierta;
            if (hoja == null)
            {
                Escribir("[?] no hay opciones abiertas");
                return;
            }
            hojaAbierta = null;
            hoja.SetResult(boton);
        }

        #endregion

        #region Pantalla de texto

        class Accionable
        {
            public string Texto;
            public Action Tocar;
            public Action<string> Teclear;
        }

        void Accion(StringBuilder sb, string sangria, string texto, Action tocar, Action<string> teclear = null)
        {
            acciones.Add(new Accionable { Texto = texto, Tocar = tocar, Teclear = teclear });
            sb.AppendLine($"{sangria}[{acciones.Count}] {texto}");
        }

        Accionable Buscar(string texto, Func<Accionable, bool> sirve)
        {
            var candidatas = acciones.Where(sirve).ToList();
            Accionable elegida = null;
            if (int.TryParse(texto, out var numero) && numero >= 1 && numero <= acciones.Count && sirve(acciones[numero - 1]))
                elegida = acciones[numero - 1];
            elegida ??= candidatas.FirstOrDefault(a => Limpio(a.Texto).Equals(texto, StringComparison.OrdinalIgnoreCase))
                ?? candidatas.FirstOrDefault(a => Limpio(a.Texto).StartsWith(texto, StringComparison.OrdinalIgnoreCase))
                ?? candidatas.FirstOrDefault(a => a.Texto.IndexOf(texto, StringComparison.OrdinalIgnoreCase) >= 0);
            if (elegida == null)
                Escribir($"[?] no hay nada que responda a \"{texto}\"");
            return elegida;
        }

        static string Limpio(string texto) => texto.Trim('(', ')', '[', ']', ' ');

        void Teclear(string orden)
        {
            // "type <number or text> <words>": a number names the field; else the field whose text
            // begins the order.
            var partes = orden.Split(new[] { ' ' }, 2);
            if (int.TryParse(partes[0], out _))
            {
                Buscar(partes[0], a => a.Teclear != null)?.Teclear(partes.Length > 1 ? partes[1] : string.Empty);
                return;
            }
            var campo = acciones.Where(a => a.Teclear != null)
                .Select(a => (a, nombre: Limpio(a.Texto).Split(':')[0].Trim()))
                .Where(c => c.nombre.Length > 0 && orden.StartsWith(c.nombre + " ", StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(c => c.nombre.Length)
                .FirstOrDefault();
            if (campo.a == null)
                Escribir($"[?] no hay campo que responda a \"{orden}\"");
            else
                campo.a.Teclear(orden.Substring(campo.nombre.Length + 1));
        }

        void Mostrar()
        {
            acciones.Clear();
            var sb = new StringBuilder();
            if (hojaAbierta != null)
            {
                var hoja = hojaAbierta;
                sb.AppendLine($"[opciones] {hoja.Title}");
                foreach (var boton in (hoja.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { hoja.Destruction, hoja.Cancel }).Where(b => b != null))
                    sb.AppendLine($"  (choose {boton})");
                Escribir(sb.ToString().TrimEnd());
                return;
            }
            var cadena = Cadena();
            var hojaVisible = Hoja(Raiz(), true);
            sb.AppendLine($"== {hojaVisible.Title ?? cadena.Select(p => p.Title).LastOrDefault(t => !string.IsNullOrEmpty(t))} ==");
            foreach (var item in cadena.Concat(new[] { hojaVisible }).Distinct().SelectMany(p => p.ToolbarItems))
                Accion(sb, "", $"(menu {item.Text ?? (item.IconImageSource as FileImageSource)?.File})", () => ((IMenuItemController)item).Activate());
            foreach (var pestanas in cadena.OfType<TabbedPage>())
                foreach (var pestana in pestanas.Children)
                    Accion(sb, "", $"(pestana {(string.IsNullOrEmpty(pestana.Title) ? pestana.GetType().Name : pestana.Title)})", () => pestanas.CurrentPage = pestana);
            Recorrer(hojaVisible, sb, "", false);
            Escribir(sb.ToString().TrimEnd());
        }

        static TapGestureRecognizer Toque(View vista) =>
            vista.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();

        static List<string> Textos(Element elemento)
        {
            var textos = new List<string>();
            void Juntar(Element e)
            {
                if (e is VisualElement v && !v.IsVisible)
                    return;
                switch (e)
                {
                    case Label l when !string.IsNullOrWhiteSpace(l.Text ?? l.FormattedText?.ToString()):
                        textos.Add((l.Text ?? l.FormattedText.ToString()).Trim());
                        return;
                    case Button b:
                        textos.Add(b.Text);
                        return;
                    case Image i when !string.IsNullOrEmpty(i.ClassId):
                        textos.Add($"(imagen {i.ClassId} {(i.Source as FileImageSource)?.File})".Replace(" )", ")"));
                        return;
                }
                foreach (var hijo in ((IElementController)e).LogicalChildren)
                    Juntar(hijo);
            }
            Juntar(elemento);
            return textos;
        }

        void Recorrer(Element elemento, StringBuilder sb, string sangria, bool soloAcciones)
        {
            if (elemento is VisualElement visual && !visual.IsVisible)
                return;
            switch (elemento)
            {
                case Entry _:
                case Editor _:
                case SearchBar _:
                    var entrada = (InputView)elemento;
                    var escrito = entrada is Entry e && e.IsPassword ? new string('*', entrada.Text?.Length ?? 0) : entrada.Text;
                    Accion(sb, sangria, $"[{entrada.Placeholder ?? entrada.GetType().Name}: {escrito}]", null, t => entrada.Text = t);
                    return;
                case Button boton:
                    Accion(sb, sangria, $"({boton.Text})", () => boton.SendClicked());
                    return;
                case ListView lista:
                    var filas = lista.TemplatedItems;
                    for (var i = 0; i < filas.Count; i++)
                    {
                        var celda = filas[i];
                        var indice = i;
                        var texto = celda is ViewCell vc ? string.Join(" | ", Textos(vc.View)) : (celda as TextCell)?.Text;
                        Accion(sb, sangria + "  ", texto, () => lista.NotifyRowTapped(indice, celda));
                        if (celda is ViewCell conVista)
                            Recorrer(conVista.View, sb, sangria + "    ", true);
                    }
                    return;
                case View vista when Toque(vista) != null:
                    var textos = Textos(vista);
                    Accion(sb, sangria, textos.Count > 0 ? string.Join(" ", textos) : $"({vista.GetType().Name})", () => Toque(vista).SendTapped(vista));
                    return;
            }
            if (!soloAcciones)
            {
                switch (elemento)
                {
                    case Label etiqueta when !string.IsNullOrWhiteSpace(etiqueta.Text ?? etiqueta.FormattedText?.ToString()):
                        sb.AppendLine(sangria + (etiqueta.Text ?? etiqueta.FormattedText.ToString()).Trim());
                        return;
                    case Picker selector:
                        sb.AppendLine($"{sangria}{selector.Title}: {selector.SelectedItem}");
                        return;
                    case DatePicker fecha:
                        sb.AppendLine(sangria + fecha.Date.ToString(fecha.Format));
                        return;
                    case Image imagen when !string.IsNullOrEmpty(imagen.ClassId):
                        sb.AppendLine($"{sangria}(imagen {imagen.ClassId})");
                        return;
                    case WebView web:
                        sb.AppendLine(sangria + "Web: " + TextoWeb(web.Source));
                        return;
                    case ChartView grafico:
                        sb.AppendLine(sangria + "Grafico: " + string.Join(", ", grafico.Chart?.Entries?.Select(v => $"{v.Label} {v.ValueLabel}") ?? Enumerable.Empty<string>()));
                        return;
                }
            }
            foreach (var hijo in ((IElementController)elemento).LogicalChildren)
                Recorrer(hijo, sb, sangria, soloAcciones);
        }

        static string TextoWeb(WebViewSource fuente)
        {
            if (fuente is UrlWebViewSource url)
                return url.Url;
            var html = (fuente as HtmlWebViewSource)?.Html ?? string.Empty;
            html = Regex.Replace(html, "<(style|head)[^>]*>.*?</\\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            html = Regex.Replace(html, "<iframe[^>]*src='([^']*)'[^>]*>", " video $1 ", RegexOptions.IgnoreCase);
            html = Regex.Replace(html, "<[^>]+>", " ");
            return Regex.Replace(System.Net.WebUtility.HtmlDecode(html), "\\s+", " ").Trim();
        }

        #endregion
    }

    /// <summary>
    /// The phone's main thread: one loop that runs posted work in order. It is also the
    /// SynchronizationContext, so the app's awaits resume on it as on a phone.
    /// </summary>
    class Bucle : SynchronizationContext
    {
        readonly BlockingCollection<Action> cola = new BlockingCollection<Action>();
        readonly Thread hilo;
        int pendientes;

        public Action<Exception> AlFallar;

        public Bucle()
        {
            hilo = new Thread(Correr) { IsBackground = true, Name = "principal" };
            hilo.Start();
        }

        public bool EsPrincipal => Thread.CurrentThread == hilo;
        public bool Ocioso => Volatile.Read(ref pendientes) == 0;

        public override void Post(SendOrPostCallback d, object state) => Encolar(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (EsPrincipal)
                d(state);
            else
                Invocar(() => d(state));
        }

        public override SynchronizationContext CreateCopy() => this;

        public void Encolar(Action accion)
        {
            Interlocked.Increment(ref pendientes);
            if (!cola.TryAdd(accion))
                Interlocked.Decrement(ref pendientes);
        }

        public void Invocar(Action accion)
        {
            if (EsPrincipal)
            {
                accion();
                return;
            }
            using var hecho = new ManualResetEventSlim();
            ExceptionDispatchInfo error = null;
            Encolar(() =>
            {
                try { accion(); }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                finally { hecho.Set(); }
            });
            hecho.Wait();
            error?.Throw();
        }

        public void Terminar() => cola.CompleteAdding();

        void Correr()
        {
            SetSynchronizationContext(this);
            // The phone's number and date formats do not follow the machine the host runs on.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            foreach (var accion in cola.GetConsumingEnumerable())
            {
                try { accion(); }
                catch (Exception e) { AlFallar?.Invoke(e); }
                finally { Interlocked.Decrement(ref pendientes); }
            }
        }
    }

    /// <summary>
    /// Counts the app's HTTP requests in flight, answers read included, so the host knows when the
    /// app is idle.
    /// </summary>
    class ObservadorHttp : EventListener
    {
        static ObservadorHttp instancia;
        static int enCurso;

        public static int EnCurso => Volatile.Read(ref enCurso);

        public static void Iniciar() => instancia ??= new ObservadorHttp();

        protected override void OnEventSourceCreated(EventSource fuente)
        {
            if (fuente.Name == "System.Net.Http")
                EnableEvents(fuente, EventLevel.Informational);
        }

        protected override void OnEventWritten(EventWrittenEventArgs evento)
        {
            if (evento.EventName == "RequestStart")
                Interlocked.Increment(ref enCurso);
            else if (evento.EventName == "RequestStop")
                Interlocked.Decrement(ref enCurso);
        }
    }

    class Plataforma : IPlatformServices
    {
        readonly Bucle bucle;
        readonly Action<string> escribir;
        readonly Action salir;

        public Plataforma(Bucle bucle, Action<string> escribir, Action salir)
        {
            this.bucle = bucle;
            this.escribir = escribir;
            this.salir = salir;
        }

        public bool IsInvokeRequired => !bucle.EsPrincipal;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// Always light, unlike Android, which reports the system's dark or light setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => bucle.Encolar(action);

        public Ticker CreateTicker() => new Reloj();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 14,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            NamedSize.Title => 24,
            _ => 14
        };

        /// <summary>
        /// Every name gives Color.Default here, whereas Xamarin.Forms on Android looks the name up
        /// among Android's system colors.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using var cliente = new HttpClient();
            return new MemoryStream(await cliente.GetByteArrayAsync(uri, cancellationToken));
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new Almacen();

        /// <summary>
        /// The URI is only printed; on Android, Xamarin.Forms starts an intent that opens it in
        /// another app.
        /// </summary>
        public void OpenUriAction(Uri uri) => escribir($"[abre] {uri}");

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer reloj = null;
            reloj = new Timer(_ => bucle.Encolar(() =>
            {
                if (callback())
                    reloj.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    reloj.Dispose();
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Quitting only sets the phone's Apagado flag, so Program's loop stops reading commands;
        /// the app is not torn down as Android would finish its activity.
        /// </summary>
        public void QuitApplication() => salir();

        /// <summary>
        /// Every view measures as zero by zero, unlike the Android renderer, which measures the
        /// native view, so layout sizes seen by the app are not real.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(0, 0));
    }

    /// <summary>
    /// Animations have no frames to draw here.
    /// </summary>
    class Reloj : Ticker
    {
        /// <summary>
        /// The ticker never starts, so no animation frame is ever driven, unlike Android, where the
        /// ticker fires on each display frame.
        /// </summary>
        protected override void EnableTimer() { }
        protected override void DisableTimer() { }
    }

    /// <summary>
    /// The app's own storage, in a folder under the machine's temporary directory.
    /// </summary>
    class Almacen : IIsolatedStorageFile
    {
        /// <summary>
        /// A single folder under the temporary directory is shared by every run and every app on
        /// the machine, unlike Android's per-app private storage, which is removed when the app is
        /// uninstalled.
        /// </summary>
        static readonly string raiz = Path.Combine(Path.GetTempPath(), "ElnoRa.Host");

        static string Ruta(string path) => Path.Combine(raiz, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Ruta(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Ruta(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Ruta(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Ruta(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Ruta(path), mode, access, share));
    }

    class InfoPantalla : DeviceInfo
    {
        /// <summary>
        /// Fixed figures for a 1080 by 1920 screen at a scale of 3, whereas on Android these come
        /// from the device's display.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    class RecursosSistema : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// The platform's toast: printed on the screen.
    /// </summary>
    class Toast : IToast
    {
        readonly Action<string> escribir;

        public Toast(Action<string> escribir) => this.escribir = escribir;

        public void Long(string message) => escribir($"[toast] {message}");
        public void Short(string message) => escribir($"[toast] {message}");
    }
}
