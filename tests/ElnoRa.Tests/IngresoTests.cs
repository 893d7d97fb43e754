/*
 * Covers the way from a cold start to the home page: the gym list and its search filter, the
 * sign-in form, the rejection messages, and the session kept across a restart. Encender starts the
 * phone again on the same settings file, which is why a saved session survives the restart.
 */
using Xunit;

namespace ElnoRa.Tests
{
    public class IngresoTests : AppEnMarcha
    {
        [Fact]
        public void ElegirGimnasio_ListaOrdenadaFiltraYAbreElRegistro()
        {
            var lista = Encender();
            // Gyms are listed alphabetically, so Alfa Gym comes before Zeta Fitness.
            Assert.True(lista.IndexOf("Alfa Gym") < lista.IndexOf("Zeta Fitness"), lista);

            // The search matches regardless of case: "ZETA" finds Zeta Fitness.
            var filtrada = Hacer("type SearchBar ZETA");
            Assert.Contains("Zeta Fitness", filtrada);
            Assert.DoesNotContain("Alfa Gym", filtrada);

            var registro = Hacer("tap Zeta Fitness");
            Assert.Contains("== Registro de Usuario ==", registro);
        }

        [Fact]
        public void Ingresar_AbreElInicioYUnReinicioLoRecuerda()
        {
            var inicio = Ingresar(Martin);
            Assert.Contains("== Inicio ==", inicio);
            Assert.Contains("Enciclopedia de Ejercicios", inicio);

            // The restart keeps the settings file, so tapping the same gym skips the sign-in form
            // and the menu still shows Martin's name.
            Encender();
            var otraVez = Hacer("tap Zeta Fitness");
            Assert.Contains("== Inicio ==", otraVez);
            Assert.Contains("Martín Gómez", Hacer("menu"));
        }

        [Fact]
        public void Ingresar_RechazaClaveDistintaYDocumentoDesconocido_YAceptaElUsuarioDeDemostracion()
        {
            // A wrong password for a known document gives one message, and an unknown document
            // gives another.
            Assert.Contains("Usuario o Clave Incorrectas", Ingresar(Martin, "12345678"));

            Hacer("type Usuario 11111111");
            Hacer("type Clave 11111111");
            Assert.Contains("Los Datos Ingresados Son Incorrectos", Hacer("tap Ingresar"));

            // The login test/123456 is accepted alongside document numbers and signs in as Usuario
            // Demo.
            Hacer("type Usuario test");
            Hacer("type Clave 123456");
            Assert.Contains("== Inicio ==", Hacer("tap Ingresar"));
            Assert.Contains("Usuario Demo", Hacer("menu"));
        }
    }
}
