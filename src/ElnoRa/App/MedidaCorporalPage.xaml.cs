/*
 * Shows one stored body measurement for the client kept in Session under
 * Constantes.UsuarioActivoKey, with figures derived from it. The constructor fills the labels in
 * one pass: raw measures first, then IMC and its band, then age, which feeds the basal metabolism
 * and body fat figures. Comparing the client's SexoId with a fixed Guid picks the male or female
 * constants for both formulas.
 */
using DTOs.Xamarin;
using ElnoRa.App.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedidaCorporalPage : ContentPage
    {
        public MedidaCorporalPage(MedidaXamDto medida)
        {
            InitializeComponent();
            var cliente = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;
            lblTitulo.Text = "Medidas tomadas el dia " + medida.FechaString;
            bool isMale = false;
            // isMale is true only on an exact match with this Guid, and any other value uses the
            // female terms.
            if (cliente.SexoId == Guid.Parse("52436BEA-3DD9-E712-BF48-340286300989"))
            {
                isMale = true;
            }
            else
            {
                isMale = false;
            }
            lblAltura.Text = "Altura: " + medida.Altura.ToString() + " cm";
            lblCadera.Text = "Cadera: " + medida.Cadera.ToString() + " cm";
            lblCintura.Text = "Cintura: " + medida.Cintura.ToString() + " cm";
            lblCUello.Text = "Cuello: " + medida.Cuello.ToString() + " cm";
            lblPeso.Text = "Peso: " + medida.Peso.ToString() + " kg";
            // Height is in cm, so it is divided by 100 to give metres. For 70 kg and 175 cm, 70 /
            // (1.75 × 1.75) ≈ 22.86, which falls in the Normal band. A height of 0 makes this
            // division throw.
            var imc = medida.Peso / ((medida.Altura / 100) * (medida.Altura / 100));
            lblIMC.Text = "IMC: " + imc.ToString("N2");
            lblIGCDesc.Text = "";
            // Each upper bound is inclusive, so exactly 18.5 is Bajo peso and exactly 24.9 is
            // Normal.
            if (imc <= Convert.ToDecimal(18.5))
            {
                lblIGCDesc.Text = "(Bajo peso)";
            }
            else if (imc > Convert.ToDecimal(18.5) && imc <= Convert.ToDecimal(24.9))
            {
                lblIGCDesc.Text = "(Normal)";
            }
            else if (imc > Convert.ToDecimal(24.9) && imc <= Convert.ToDecimal(29.9))
            {
                lblIGCDesc.Text = "(Sobrepeso)";
            }
            else
            {
                lblIGCDesc.Text = "(Obeso)";
            }
            // Age in whole years: one less until this year's birthday has come.
            var edad = DateTime.Today.Year - cliente.FechaNacimiento.Year;
            if (cliente.FechaNacimiento.Date > DateTime.Today.AddYears(-edad)) edad--;
            // Mifflin-St Jeor: 10 × kg + 6.25 × cm − 5 × age, plus 5 for a male or minus 161 for a female.
            decimal metabolismoBasal = (10 * medida.Peso) + (new decimal(6.25) * medida.Altura) - (5 * edad) + (isMale ? 5 : -161);
            lblMB.Text = "Metabolismo Basal: " + metabolismoBasal.ToString("N2");
            // For IMC 22.86, age 30 and a male: 27.43 + 6.9 − 10.8 − 5.4 = 18.13.
            decimal indiceGrasaCorporal = (new decimal(1.20) * imc) + (new decimal(0.23) * edad) - (new decimal(10.8) * (isMale ? 1 : 0)) - (new decimal(5.4));
            lblIGC.Text = "Indice Grasa Corporal: " + indiceGrasaCorporal.ToString("N2") + "%";
            lblObs.Text = "Observaciones: " + medida.Observaciones;
            // The back button appears only on iOS, and tapping it pops this page.
            VolverButton.IsVisible = Device.RuntimePlatform.Equals(Device.iOS);
            VolverButton.Clicked += async (sender, e) =>
            {
                await Navigation.PopAsync();
            };
        }
    }
}
