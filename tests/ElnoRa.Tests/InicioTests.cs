/*
 * Checks the home page and the side menu: which module tiles are listed, and what happens to a
 * disabled member, to a member without a module and to one with a pending survey. It also covers
 * how screens react once the gym server is stopped, how signing out clears the session, and which
 * notifications reach the tray. The seed makes Martin enabled, Carlos disabled and Lucia owe a
 * survey, while the demo login lacks Nutricion. Tiles are printed with numbers in order, so the
 * joined block checks both their order and that no other tile sits between them.
 */
using System;
using System.Linq;
using Plugin.Notifications;
using Xunit;

namespace ElnoRa.Tests
{
    public class InicioTests : AppEnMarcha
    {
        /// <summary>
        /// The message checked when a disabled member opens a tile or a menu entry.
        /// </summary>
        const string Inhabilitado = "Tienes que Abonar la Cuota de tu Gimnasio para Poder Acceder a los Módulos";

        [Fact]
        public void Inicio_MuestraLosModulosFacturablesYSeleccionablesYAbreElElegido()
        {
            var inicio = Ingresar(Martin);
            // "Tienda" (not selectable) and "Promociones" (not billable) follow "Dietas" in the seed.
            Assert.Contains(string.Join(Environment.NewLine, "[3] Turnos", "[4] Entrenamiento", "[5] Nutricion",
                "[6] Progreso", "[7] Dietas", "[8] Mis Turnos", "[9] Enciclopedia de Ejercicios"), inicio);

            // Nutricion and Mis Turnos show that tiles open their pages, and back returns home
            // between the two.
            Assert.Contains("Dieta Hipocalórica", Hacer("tap Nutricion"));
            Hacer("back");
            Assert.Contains("Mis Reservas", Hacer("tap Mis Turnos"));
        }

        [Fact]
        public void Inhabilitado_NoEntraAModulosNiAlMenu_PeroCierraSesion()
        {
            // Carlos is blocked both at a tile and at a menu entry, yet Cerrar Sesion still takes
            // him to the sign-in form.
            Ingresar(Carlos);
            Assert.Contains(Inhabilitado, Hacer("tap Turnos"));
            Hacer("menu");
            Assert.Contains(Inhabilitado, Hacer("tap Sucursales"));
            Assert.Contains("== Registro de Usuario ==", Hacer("tap Cerrar Sesion"));
        }

        [Fact]
        public void Inicio_RechazaElModuloQueElSocioNoTiene()
        {
            // The demo member lacks Nutricion: the app says so and stays on Inicio.
            Ingresar("test", "123456");
            var respuesta = Hacer("tap Nutricion");
            Assert.Contains("No tenés este Módulo Activo. Pedíselo a tu Gimnasio.", respuesta);
            Assert.Contains("== Inicio ==", respuesta);
        }

        [Fact]
        public void EncuestaPendiente_DesdeElInicioYElMenuOfreceIrALasEncuestas()
        {
            Ingresar(Lucia);
            // With a survey pending, the Turnos tile offers a choice instead of opening, and
            // Cancelar returns home.
            Assert.Contains("(choose Ir a Encuestas)", Hacer("tap Turnos"));
            Assert.Contains("Enciclopedia de Ejercicios", Hacer("choose Cancelar"));
            Hacer("tap Turnos");
            // Tapping Turnos again and backing out, and opening Medidas Corporales from the menu
            // and backing out, must produce no [error] line. Sucursales then offers the survey
            // choice again.
            Assert.DoesNotContain("[error]", Hacer("back"));
            Hacer("menu");
            Hacer("tap Medidas Corporales");
            Assert.DoesNotContain("[error]", Hacer("back"));
            Assert.Contains("(choose Ir a Encuestas)", Hacer("tap Sucursales"));
            var encuestas = Hacer("choose Ir a Encuestas");
            Assert.Contains("== Mis Encuestas ==", encuestas);
            Assert.Contains("Laura Pérez", encuestas);
        }

        [Fact]
        public void SinServidor_LosMosaicosElMenuYElCarnetAvisanSinCerrarLaApp()
        {
            Ingresar(Martin);
            ApagarServidor();
            var pantallas = Hacer("tap Turnos") + Hacer("menu") + Hacer("tap Mis Turnos") + Hacer("tap carnet.png");
            Assert.DoesNotContain("[error]", pantallas);
            // Across the four actions made with the server stopped, exactly three [alerta] lines
            // appear and no [error]. Split on the marker gives one more piece than there are
            // matches, so four pieces mean three alerts.
            Assert.Equal(3, pantallas.Split("[alerta]").Length - 1);
        }

        [Fact]
        public void SinServidor_ElMenuDeUnReinicioYLaBusquedaDeGimnasiosAvisanSinCerrarLaApp()
        {
            Ingresar(Martin);
            // Ingresar saves the session and Encender restarts with the server still up. The
            // server stops just before the gym tap, so the saved-session path to Inicio must give
            // two alerts instead of failing.
            Encender();
            ApagarServidor();
            var inicio = Hacer("tap Zeta Fitness");
            Assert.DoesNotContain("[error]", inicio);
            Assert.Equal(2, inicio.Split("[alerta]").Length - 1);

            // A fresh start with no server alerts on the gym list, and typing in the search box
            // still raises no error.
            Assert.Contains("[alerta]", Encender());
            Assert.DoesNotContain("[error]", Hacer("type SearchBar zeta"));
        }

        [Fact]
        public void Menu_MuestraElNombreAbreSusSeccionesYCerrarSesionBorraLosDatos()
        {
            Ingresar(Martin);
            Assert.Contains("Martín Gómez", Hacer("menu"));
            Assert.Contains("Sede Sur | Tienes Acceso", Hacer("tap Sucursales"));
            Hacer("menu");
            Assert.Contains("== Registro de Usuario ==", Hacer("tap Cerrar Sesion"));

            // After Cerrar Sesion, a restart and the same gym tap lead to the sign-in form, so the
            // saved session was cleared.
            Encender();
            Assert.Contains("== Registro de Usuario ==", Hacer("tap Zeta Fitness"));
        }

        [Fact]
        public void Alertas_AvisanLaEncuestaPendienteYCadaAbonoPorVencerSinRepetirIds()
        {
            // The tray is a static list shared by every test in the run, so it is emptied before
            // each count.
            var bandeja = CrossNotifications.Current.Enviadas;
            bandeja.Clear();
            Ingresar(Lucia);
            // Lucia's sign-in sends exactly one notification, for her pending survey.
            Assert.Equal("Encuesta Pendiente", Assert.Single(bandeja).Title);

            bandeja.Clear();
            Hacer("menu");
            Hacer("tap Cerrar Sesion");
            Hacer("type Usuario " + Martin);
            Hacer("type Clave " + Martin);
            Hacer("tap Ingresar");
            // Martin's two plans, due in 20 and in 3 days, give one notification each in that
            // order, and the two carry distinct ids.
            Assert.Equal(new[] { "Pack Funcional y Spinning, vence en 20 días", "Musculacion Libre, vence en 3 días" }, bandeja.Select(n => n.Message));
            Assert.All(bandeja, n => Assert.Equal("Proximo Vencimiento de Abono", n.Title));
            Assert.Equal(2, bandeja.Select(n => n.Id).Distinct().Count());
        }

        [Fact]
        public void Encuestas_CadaEstrellaPuntuaSuFilaYGuardarLasDejaDePedir()
        {
            Ingresar(Lucia);
            Hacer("tap Turnos");
            Hacer("choose Ir a Encuestas");
            var puntuada = Hacer("tap 5"); // the first row's third star
            // Three stars selects images 1 to 3 and leaves image 4 plain, and the next row stays
            // unscored.
            Assert.Contains("Laura Pérez | (imagen 1 estrellaselec.png) | (imagen 2 estrellaselec.png) | (imagen 3 estrellaselec.png) | (imagen 4 estrella.png)", puntuada);
            Assert.Contains("Diego Romero | (imagen 1 estrella.png)", puntuada);
            // Guardar returns to the home page.
            Assert.Contains("Enciclopedia de Ejercicios", Hacer("tap Guardar"));

            Hacer("tap Turnos");
            var pendiente = Hacer("choose Ir a Encuestas");
            // After saving, Laura's survey no longer appears among the pending ones. Scoring and
            // saving the remaining one lifts the block, so Turnos opens and Mis Encuestas reports
            // no surveys.
            Assert.DoesNotContain("Laura Pérez", pendiente);
            Hacer("tap 3");
            Hacer("tap Guardar");

            Assert.Contains("== Turnos ==", Hacer("tap Turnos"));
            Hacer("menu");
            Assert.Contains("No hay encuestas actualmente", Hacer("tap Mis Encuestas"));
        }
    }
}
