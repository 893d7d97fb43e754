/*
 * Checks screens off the main path: branches and the phone call, news, teacher messages, the
 * profile, the offline page, the appointment request and the tabbed page. Abrir pushes a page
 * straight onto the detail stack of the MasterDetailPage through Telefono.Hacer and returns the
 * screen that results. Side effects are checked through static plugin objects: the dialer keeps
 * its last number, and connectivity stays as last simulated for the rest of the run.
 */
using System;
using ElnoRa.App;
using Plugin.Connectivity;
using Plugin.Messaging;
using Xamarin.Forms;
using Xunit;

namespace ElnoRa.Tests
{
    public class VariosTests : AppEnMarcha
    {
        /// <summary>Opens a page this version's navigation does not reach, on the home page's stack.</summary>
        string Abrir(Func<Page> pagina, bool modal = false) => Telefono.Hacer(() =>
        {
            // The cast fails unless the main page is a MasterDetailPage, so Abrir is called only
            // after Ingresar.
            var navegacion = ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation;
            if (modal) navegacion.PushModalAsync(pagina()); else navegacion.PushAsync(pagina());
        });

        [Fact]
        public void Sucursales_MarcanElAccesoYUnaMuestraSusDatosYLlama()
        {
            Ingresar(Martin);
            Hacer("menu");
            var lista = Hacer("tap Sucursales");
            Assert.Contains("Sede Centro | Tienes Acceso", lista);
            Assert.Contains("Sede Sur | Tienes Acceso", lista);
            // Access is per branch: Centro and Sur are open to Martin, Norte is not.
            Assert.Contains("Sede Norte | Sin Acceso", lista);

            var sede = Hacer("tap Sede Norte");
            Assert.Contains("No tienes acceso a esta sede", sede);
            // Dropping carriage returns lets the day and its hours be matched as two lines on any
            // platform.
            Assert.Contains("Sabado\nCerrado", sede.Replace("\r", ""));
            Assert.Contains("Ruta Norte 88", sede);
            Assert.Contains("norte@gimnasio.example", sede);

            Hacer("tap Llamar");
            // The dialer keeps the last number it was given, so the Llamar button is checked
            // without making a call.
            Assert.Equal("01145550303", CrossMessaging.Current.PhoneDialer.UltimoNumero);
        }

        [Fact]
        public void Noticias_LaListaVaDeLaMasNuevaYUnaMuestraSuHtml()
        {
            Ingresar(Martin);
            var lista = Hacer("tap chat.png");
            // News is listed newest first, and a news item opens as HTML content.
            Assert.True(lista.IndexOf("Spinning nocturno") < lista.IndexOf("Clase abierta de Yoga"), lista);
            Assert.Contains("Web: Clase abierta de Yoga Traé a un amigo", Hacer("tap Clase abierta de Yoga"));
        }

        [Fact]
        public void Mensajes_ProfesoresConSuActividad_HistorialEnOrden_EnviaYAvisaElNoLeido()
        {
            Ingresar(Martin);
            var profesores = Abrir(() => new ProfesoresPage());
            // Each teacher shows an activity, or a fallback line when none is assigned.
            Assert.Contains("Laura Pérez | Profesor de Funcional...", profesores);
            Assert.Contains("Sofía Martínez | Profesor sin Actividad Asignada", profesores);

            var chat = Hacer("tap Laura Pérez");
            Assert.Contains("(menu nuevo.png)", chat);
            // The chat history runs oldest first.
            Assert.True(chat.IndexOf("Perfecto, gracias.") < chat.IndexOf("Te dejé cargada la rutina nueva"), chat);

            Hacer("type Entry Nos vemos el jueves");
            Hacer("tap Enviar");
            // A second Enviar with nothing typed gets the empty-message warning.
            Assert.Contains("El mensaje está vacío", Hacer("tap Enviar"));
            Hacer("back");
            var otraVez = Hacer("tap Laura Pérez");
            // The sent message is kept and shows last when the chat reopens.
            Assert.True(otraVez.IndexOf("Te dejé cargada la rutina nueva") < otraVez.IndexOf("Nos vemos el jueves"), otraVez);

            Hacer("back");
            Hacer("back");
            Hacer("tap nuevo.png");
            // After opening the chat through nuevo.png and going back, the menu entry is chat.png
            // again.
            Assert.Contains("(menu chat.png)", Hacer("back"));
        }

        [Fact]
        public void MiPerfil_MuestraLosDatosDelSocioConDni()
        {
            Ingresar(Martin);
            var perfil = Abrir(() => new MyProfilePage(), true);
            // The profile comes filled with the member's name, document type, document number and
            // phone.
            Assert.Contains("[Ingrese el Nombre: Martín]", perfil);
            Assert.Contains("Seleccione Tipo de Documento: DNI", perfil);
            Assert.Contains("[Ingrese el Nro Documento: 30111222]", perfil);
            Assert.Contains("[Ingrese el Teléfono: 01145551234]", perfil);
        }

        [Fact]
        public void SinConexion_ElInicioMuestraNoConnectYAlVolverLaCierra()
        {
            Ingresar(Martin);
            string sinRed, conRed;
            // Connectivity is a static object, so the finally sets it back to connected even if
            // the first call throws; otherwise later tests would run offline.
            try { sinRed = Telefono.Hacer(() => CrossConnectivity.Current.Simular(false)); }
            finally { conRed = Telefono.Hacer(() => CrossConnectivity.Current.Simular(true)); }
            // Offline, the home page shows an image instead of its tiles, and back online the
            // tiles return.
            Assert.Contains("(Image)", sinRed);
            Assert.DoesNotContain("Enciclopedia de Ejercicios", sinRed);
            Assert.Contains("Enciclopedia de Ejercicios", conRed);

            Abrir(() => new NoConnectPage(), true);
            // Tapping the offline page's image closes it and returns home.
            Assert.Contains("Enciclopedia de Ejercicios", Hacer("tap (Image)"));
        }

        [Fact]
        public void PedidoDeTurno_GuardarAvisaYCierra_YLasPestanasMuestranProgresoRutinasYDietas()
        {
            Ingresar(Martin);
            Abrir(() => new TurnoPage(), true);
            var guardado = Hacer("tap Guardar");
            // Saving shows a toast and closes the modal page, returning to the home page.
            Assert.Contains("[toast] Los datos se guardaron correctamente", guardado);
            Assert.Contains("Enciclopedia de Ejercicios", guardado);

            // The tabbed page opens on its weight-progress tab, and the other tabs are tapped by
            // their page names.
            var pestanas = Abrir(() => new MainTabbedPage());
            Assert.Contains("Seguimiento de Peso", pestanas);
            Assert.Contains("Rutina de Hipertrofia", Hacer("tap pestana RutinasListPage"));
            Assert.Contains("Dieta Hipocalórica", Hacer("tap pestana Dietas"));
        }
    }
}
