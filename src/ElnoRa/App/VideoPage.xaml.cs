/*
 * Shows the details of one exercise fetched by id. The id constructor first runs the parameterless
 * one to build the controls, then starts an async load. The load calls the service, deserializes
 * an Ejercicio, picks one of two HTML templates for the web view depending on whether the link
 * mentions youtube, and fills the section labels. Failures end in an alert, and the busy flag is
 * cleared either way. On iOS a close button pops the page from the modal stack.
 */
using System;
using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

using ElnoRa.Modelo;
using ElnoRa.App.Services;

namespace ElnoRa.App
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VideoPage : ContentPage
	{
        /// <summary>
        /// Builds the XAML controls and wires the close button; the id overload relies on this
        /// running first so the labels and web view exist before data is written to them.
        /// </summary>
        public VideoPage()
        {
            InitializeComponent();

            this.btnCerrar.Clicked += BtnCerrar_Clicked;
            // The close button is shown only when the runtime platform is iOS; on other platforms
            // it stays wired but hidden.
            this.btnCerrar.IsVisible = Device.RuntimePlatform.Equals(Device.iOS);
            // Binding the page to itself makes bindings in the XAML resolve against this page's
            // own properties.
            this.BindingContext = this;
        }

        public VideoPage(string id)
            : this()
        {
            // LlenarDatos is async void, so the constructor returns before the data arrives; the
            // page first appears empty and is filled in once the request completes.
            LlenarDatos(id);
        }

        private async void LlenarDatos(string id)
        {
            try
            {
                this.IsBusy = true;
                // The query text is "id=" followed by the id as given, so an id of "7" sends
                // "id=7".
                string response = await BaseService.GetAsync("api/v1/ejercicio", "id=" + id, false);
                Ejercicio ejercicio = JsonConvert.DeserializeObject<Ejercicio>(response);

                this.Title = "Ejercicio " + ejercicio.Nombre;

                // Contains is case-sensitive, so a link spelled "YouTube" takes the image branch;
                // a null Link throws here and ends in the alert below.
                if (!ejercicio.Link.Contains("youtube"))
                {
                    HtmlWebViewSource htmlSource = new HtmlWebViewSource();
                    // Shows the link as a CSS background image stretched over a black box capped
                    // at 350 by 310 pixels; the {link} placeholder is filled in on the next step.
                    htmlSource.Html = @"<html>
                                <head>
                                    <style>
                                    html, body {
                                        margin: 0;
                                        padding: 0;
                                        height: 100%;
                                    }
                                    #background {
                                        background: #000000 url('{link}') no-repeat center center;
                                        background-size: 100% 100%;
                                        width: 100%;
                                        height: 100%;
                                        max-width: 350px; 
                                        max-height: 310px;
                                    }
                                    </style>
                                    <meta name='viewport' content='width=device-width, initial-scale=1.0, maximum-scale=1.0, user-scalable=no'/>
                                </head>
                                <body>
                                    <div id='background'>
                                    </div>
                                </body>
                                </html>";
                    htmlSource.Html = htmlSource.Html.Replace("{link}", ejercicio.Link);
                    this.gif.Source = htmlSource;
                }
                else
                {
                    HtmlWebViewSource htmlSource = new HtmlWebViewSource();
                    // Puts the link straight into the src of an iframe that is absolutely
                    // positioned to cover the whole web view.
                    htmlSource.Html = @"
                        <html>
                        <head>
                        <style>
                        .youtube-player{
                          position: absolute;
                          top: 0;
                          left: 0;
                          width: 100%;
                          height: 100%;
                        }
                        </style>
                        </head>
                        <body>
                        <iframe class='youtube-player' src='" + ejercicio.Link + "' frameborder='0'></iframe>" +
                        "</body></html>";
                    this.gif.Source = htmlSource;
                }

                this.MusculosPrincipalesLabel.Text = ejercicio.MusculosPrincipales;
                // Each section shows its body and title labels only when its text has
                // non-whitespace content, so an empty section disappears entirely instead of
                // leaving a bare heading.
                this.MusculosPrincipalesLabel.IsVisible = !string.IsNullOrWhiteSpace(ejercicio.MusculosPrincipales);
                this.MusculosPrincipalesTitleLabel.IsVisible = this.MusculosPrincipalesLabel.IsVisible;
                this.MusculosSecundariosLabel.Text = ejercicio.MusculosSecundarios;
                this.MusculosSecundariosLabel.IsVisible = !string.IsNullOrWhiteSpace(ejercicio.MusculosSecundarios);
                this.MusculosSecundariosTitleLabel.IsVisible = !string.IsNullOrWhiteSpace(ejercicio.MusculosSecundarios);
                this.MusculosAntagonistasLabel.Text = ejercicio.MusculosAntagonistas;
                this.MusculosAntagonistasLabel.IsVisible = !string.IsNullOrWhiteSpace(ejercicio.MusculosAntagonistas);
                this.MusculosAntagonistasTitleLabel.IsVisible = !string.IsNullOrWhiteSpace(ejercicio.MusculosAntagonistas);
                this.EjecucionLabel.Text = ejercicio.Ejecucion;
                this.EjecucionLabel.IsVisible = !string.IsNullOrWhiteSpace(ejercicio.Ejecucion);
                this.EjecucionTitleLabel.IsVisible = !string.IsNullOrWhiteSpace(ejercicio.Ejecucion);
                this.ErroresFrecuentesLabel.Text = ejercicio.ErroresFrecuentes;
                this.ErroresFrecuentesLabel.IsVisible = !string.IsNullOrWhiteSpace(ejercicio.ErroresFrecuentes);
                this.ErroresFrecuentesTitleLabel.IsVisible = !string.IsNullOrWhiteSpace(ejercicio.ErroresFrecuentes);
            }
            catch (Exception ex)
            {
                // If the failure came before the title was set, the alert uses whatever title the
                // page already had.
                await DisplayAlert(this.Title, ex.Message, "Aceptar");
            }
            finally
            {
                // Clears the busy flag on both success and failure, after the alert has been
                // dismissed.
                this.IsBusy = false;
            }
        }

        private async void BtnCerrar_Clicked(object sender, EventArgs e)
        {
            // Removes the top page of the modal stack, so this only closes this page when it was
            // pushed modally.
            await this.Navigation.PopModalAsync();
        }
	}
}
