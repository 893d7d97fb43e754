/*
 * Drives the class booking screens: the day strip, the class list for a day, booking and
 * cancelling, the reservations list, the member card and the payment history. Dia gives a
 * day-strip label and Fecha the date the card prints, both offset from today so that the seeded
 * classes and plans line up. Tests tap a class by its time and then RESERVAR or ANULAR. Fila
 * isolates one class row so its status text is checked per class.
 */
using System;
using System.Linq;
using Xunit;

namespace ElnoRa.Tests
{
    public class TurnosTests : AppEnMarcha
    {
        /// <summary>
        /// Day-strip label in dd-MM form; Dia(1) is tomorrow's entry.
        /// </summary>
        static string Dia(int dias) => DateTime.Today.AddDays(dias).ToString("dd-MM");

        /// <summary>
        /// The dd/MM/yyyy form used for plan due dates and payment dates.
        /// </summary>
        static string Fecha(int dias) => DateTime.Today.AddDays(dias).ToString("dd/MM/yyyy");

        /// <summary>The last printed row of the class that starts at hora ("HH:mm").</summary>
        static string Fila(string pantalla, string hora) =>
            pantalla.Split('\n').Last(l => l.Contains("] " + hora + " hs"));

        /// <summary>Signs in, opens the Turnos tile and picks tomorrow in the day strip.</summary>
        string TurnosDeManana(string usuario, string clave = null)
        {
            Ingresar(usuario, clave);
            Hacer("tap Turnos");
            return Hacer("tap " + Dia(1));
        }

        [Fact]
        public void Turnos_ReservarYAnularUnaClaseDeMananaCambianLaListaYLosTurnos()
        {
            Ingresar(Martin);
            Hacer("tap Turnos");
            Hacer("tap -");
            // Yesterday's entry is tapped after "-", and yesterday's 23:00 class reads Clase
            // Finalizada.
            Assert.Contains("Clase Finalizada", Fila(Hacer("tap " + Dia(-1)), "23:00"));

            var lista = Hacer("tap " + Dia(1));
            // LastIndexOf requires the last Musculacion mention to come before the last 06:00 row
            // in tomorrow's list.
            Assert.True(lista.LastIndexOf("Musculacion") < lista.LastIndexOf("06:00 hs"), lista);
            Assert.Contains("Con disponibilidad", Fila(lista, "18:00"));

            Assert.Contains("(RESERVAR)", Hacer("tap 18:00 hs"));
            Assert.Contains("Clase Reservada", Fila(Hacer("tap RESERVAR"), "18:00"));
            // Booking turns the 18:00 row to Clase Reservada and lowers the Funcional count from 7
            // to 6, and cancelling restores both.
            Assert.Contains("Funcional 6", Hacer("tap Ver Turnos Disponibles"));

            Hacer("tap 18:00 hs");
            Assert.Contains("Con disponibilidad", Fila(Hacer("tap ANULAR"), "18:00"));
            Assert.Contains("Funcional 7", Hacer("tap Ver Turnos Disponibles"));

            Hacer("tap 18:00 hs");
            Hacer("tap RESERVAR");
            Hacer("tap 18:00 hs");
            ApagarServidor();
            // With the server stopped, ANULAR gives an alert and the page still offers ANULAR, so
            // the booking is not shown as cancelled.
            var sinServidor = Hacer("tap ANULAR");
            Assert.Contains("[alerta]", sinServidor);
            Assert.Contains("(ANULAR)", sinServidor);
        }

        [Fact]
        public void Turnos_RechazaLaClaseLlenaConElMensajeDelServidorYAnularDentroDelPlazo()
        {
            // The 07:00 class is full: its row reads Sin disponibilidad, and booking shows the
            // server's message.
            Assert.Contains("Sin disponibilidad", Fila(TurnosDeManana(Martin), "07:00"));
            Hacer("tap 07:00 hs");
            Assert.Contains("La clase no tiene lugares disponibles", Hacer("tap RESERVAR"));

            Hacer("tap 08:00 hs");
            Hacer("tap RESERVAR");
            Hacer("tap 08:00 hs");
            // The 08:00 class is past its cancel deadline, so cancelling is refused and the row
            // stays Clase Reservada after VOLVER.
            Assert.Contains("dentro del tiempo límite", Hacer("tap ANULAR"));
            Hacer("tap VOLVER");
            Assert.Contains("Clase Reservada", Fila(Hacer("tap " + Dia(1)), "08:00"));
        }

        [Fact]
        public void Turnos_SinTurnosDisponiblesNoReserva()
        {
            // The demo member has no classes left, so booking is refused although the 09:00 class
            // still has room.
            TurnosDeManana("test", "123456");
            Hacer("tap 09:00 hs");
            Assert.Contains("No tienes más Clases Disponibles", Hacer("tap RESERVAR"));
            Hacer("tap VOLVER");
            Assert.Contains("Con disponibilidad", Fila(Hacer("tap " + Dia(1)), "09:00"));
        }

        [Fact]
        public void MisTurnos_DesdeElMenuYDesdeElCarnet_LaMasNuevaPrimero()
        {
            Ingresar(Martin);
            Hacer("menu");
            var desdeMenu = Hacer("tap Mis Turnos");
            // Newest first: Spinning comes before Funcional, both in the menu's Mis Turnos and in
            // the card's Mis Reservas.
            Assert.True(desdeMenu.IndexOf("| Spinning") < desdeMenu.IndexOf("| Funcional"), desdeMenu);

            Hacer("tap carnet.png");
            var desdeCarnet = Hacer("tap Mis Reservas");
            Assert.Contains("Mis Reservas", desdeCarnet);
            Assert.True(desdeCarnet.IndexOf("| Spinning") < desdeCarnet.IndexOf("| Funcional"), desdeCarnet);
        }

        [Fact]
        public void Carnet_MuestraElSocioSusAbonosPagosYSusActividades()
        {
            Ingresar(Martin);
            var carnet = Hacer("tap carnet.png");
            Assert.Contains("Martín Gómez", carnet);
            // The card shows the member's name, DNI, enabled status and each plan with its due
            // date 20 and 3 days ahead.
            Assert.Contains("DNI 30111222", carnet);
            Assert.Contains("Habilitado", carnet);
            Assert.Contains("Pack Funcional y Spinning (+) | Vence el " + Fecha(20), carnet);
            Assert.Contains("Musculacion Libre (+) | Vence el " + Fecha(3), carnet);

            var n = Environment.NewLine;
            // Tapping a plan lists its activities one per line.
            Assert.Contains("Actividades" + n + "Funcional" + n + "Spinning" + n, Hacer("tap Pack Funcional"));
        }

        [Fact]
        public void HistorialDePagos_ElMasNuevoPrimeroYSuDetalle()
        {
            Ingresar(Martin);
            Hacer("tap carnet.png");
            Hacer("tap Ver historial de pagos");
            // "tap 1" opens the newest payment: paid 10 days ago, due in 20.
            var detalle = Hacer("tap 1");
            Assert.Contains("Abono: Pack Funcional y Spinning", detalle);
            Assert.Contains("Pago: " + Fecha(-10), detalle);
            Assert.Contains("Vencimiento: " + Fecha(20), detalle);
        }
    }
}
