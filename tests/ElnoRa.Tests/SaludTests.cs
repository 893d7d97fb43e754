/*
 * Checks the health screens: the diet list and a diet's page, the body measurement list and one
 * measurement's values, the BMI bands and the weight chart. Dates are built from today by Dia, so
 * the seeded day offsets (10, -25, -5, -45, -90, -20) match the printed text on any day the tests
 * run. The band test bypasses the app's navigation: it pushes a MedidaCorporalPage onto the modal
 * stack through Telefono.Hacer, which returns the screen that results.
 */
using System;
using DTOs.Xamarin;
using ElnoRa.App;
using Xamarin.Forms;
using Xunit;

namespace ElnoRa.Tests
{
    public class SaludTests : AppEnMarcha
    {
        /// <summary>
        /// Formats today plus a day offset as dd/MM/yyyy, the form these screens print.
        /// </summary>
        static string Dia(int dias) => DateTime.Today.AddDays(dias).ToString("dd/MM/yyyy");

        [Fact]
        public void Dietas_ActivasPorVencimientoYUnaAbreSuHtml()
        {
            Ingresar(Martin);
            var lista = Hacer("tap Dietas");
            Assert.Contains("Dieta Hipocalórica | Vence el " + Dia(10), lista);
            Assert.Contains("Dieta de Adaptación | Vencio el " + Dia(-25), lista);
            // The active diet, due in 10 days, is listed before the one that expired 25 days ago,
            // and the withdrawn one is not listed.
            Assert.True(lista.IndexOf("Dieta Hipocalórica") < lista.IndexOf("Dieta de Adaptación"), lista);
            Assert.DoesNotContain("Dada de Baja", lista);

            var dieta = Hacer("tap Dieta Hipocalórica");
            // The diet opens as HTML content, printed after a "Web:" prefix.
            Assert.Contains("Web: Dieta Hipocalórica Desayuno: yogur con avena y fruta.", dieta);

            Hacer("back");
            Hacer("back");
            // Two backs reach the home page, and the Nutricion tile lists the same diets.
            Assert.Contains("Dieta de Adaptación | Vencio el", Hacer("tap Nutricion"));
        }

        [Fact]
        public void Dietas_SinDietasMuestraElAviso()
        {
            Ingresar("test", "123456");
            var lista = Hacer("tap Dietas");
            Assert.Contains("No se han Encontrado Dietas Asignadas", lista);
            // "Venc" matches both Vence and Vencio, so not a single due line is printed.
            Assert.DoesNotContain("Venc", lista);
        }

        [Fact]
        public void MedidasCorporales_ActivasRecientesPrimeroYUnaMuestraSusValores()
        {
            Ingresar(Martin);
            Hacer("menu");
            var lista = Hacer("tap Medidas Corporales");
            // Records are listed newest first, 5, then 45, then 90 days back, and the record from
            // 20 days back is not listed.
            Assert.True(lista.IndexOf(Dia(-5)) < lista.IndexOf(Dia(-45)) && lista.IndexOf(Dia(-45)) < lista.IndexOf(Dia(-90)), lista);
            Assert.DoesNotContain(Dia(-20), lista);

            var medida = Hacer("tap " + Dia(-5));
            // The BMI works out as 70 / 1.75² = 70 / 3.0625 = 22.86, which falls in the Normal
            // band.
            foreach (var linea in new[] { "Altura: 175 cm", "Cadera: 96 cm", "Cintura: 84 cm", "Cuello: 38 cm", "Peso: 70 kg",
                "IMC: 22.86", "(Normal)", "Metabolismo Basal: 1,648.75", "Indice Grasa Corporal: 18.13%" })
                Assert.Contains(linea, medida);
        }

        [Fact]
        public void MedidaCorporal_BandasDeImcEnSusBordes()
        {
            Ingresar(Martin);
            // At 100 cm the BMI is the weight itself.
            foreach (var (peso, banda) in new[] { (18.5m, "(Bajo peso)"), (18.51m, "(Normal)"), (24.9m, "(Normal)"),
                (24.91m, "(Sobrepeso)"), (29.9m, "(Sobrepeso)"), (29.91m, "(Obeso)") })
            {
                // Each weight gets its own modal page, which is checked and then closed with back.
                // The bands change just above 18.5, 24.9 and 29.9, so each of those limits belongs
                // to the lower band.
                var pagina = Telefono.Hacer(() => Application.Current.MainPage.Navigation.PushModalAsync(
                    new MedidaCorporalPage(new MedidaXamDto { Altura = 100, Peso = peso })));
                // N2 prints 18.5 as 18.50, and the band follows on the next line.
                Assert.Contains($"IMC: {peso:N2}{Environment.NewLine}{banda}", pagina);
                Hacer("back");
            }
        }

        [Fact]
        public void Progreso_MuestraElGraficoDePeso()
        {
            Ingresar(Martin);
            var progreso = Hacer("tap Progreso");
            Assert.Contains("Seguimiento de Peso", progreso);
            // The chart is checked through its entries as printed, label then value, in order.
            Assert.Contains("Grafico: Inicial 110 kg, Septiembre 95 kg, Octubre 83 kg, Noviembre 92 kg", progreso);
        }
    }
}
