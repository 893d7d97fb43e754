/*
 * Shows one exercise: its series list sorted by Series, plus a web view that renders the exercise
 * link as a full-size background image or, when the link mentions "youtube", as an embedded
 * iframe. The data-taking constructor chains to the parameterless one, so controls and handlers
 * exist before LlenarInfo fills them. The close button pops the modal page, and the navigate
 * button pushes a VideoPage for the exercise id.
 */
using System;
using System.Linq;
using DTOs.Xamarin;
using Xamarin.Forms;

namespace ElnoRa.App
{
	public partial class DeportEjercicioPage : ContentPage
	{
		/// <summary>
		/// Set only by the second constructor, then read by LlenarInfo and the navigate handler.
		/// </summary>
		private EjercicioData data;

		public DeportEjercicioPage()
		{
			InitializeComponent();

			btnCerrar.Clicked += BtnCerrar_Clicked;
			// The close button is visible only on iOS and hidden on every other platform.
			btnCerrar.IsVisible = Device.RuntimePlatform.Equals(Device.iOS);
			btnNavegar.Clicked += btnNavegar_Clicked; 

			this.BindingContext = this;
		}
		/// <summary>
		/// ": this()" runs InitializeComponent first, so listView and gif are not null when
		/// LlenarInfo uses them.
		/// </summary>
		public DeportEjercicioPage(EjercicioData datos) : this()
		{
			data = datos;
			LlenarInfo();
		}

		private void LlenarInfo()
		{
			// Ascending by Series, copied into a list so the view gets a fixed collection.
			listView.ItemsSource = data.SeriesList.OrderBy(v => v.Series)
										.ToList();
			// Contains is case-sensitive, so a link with "YouTube" but not "youtube" takes the
			// image branch.
			if(!data.LinkString.Contains("youtube"))
			{
				var page = new HtmlWebViewSource();
			page.Html = @"<html>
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
                                        max-width: 360px; 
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
			
			// The link replaces the {link} marker inside the CSS url(), making it the background
			// image.
			page.Html = page.Html.Replace("{link}",data.LinkString);
			gif.Source = page;
			}
			else
			{
				var pageVideo = new HtmlWebViewSource();
			// The link is concatenated straight into the iframe src.
			pageVideo.Html = @"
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
                        <iframe class='youtube-player' src='" + data.LinkString + "' frameborder='0'></iframe></body></html>";
			gif.Source = pageVideo;
			}
		}

		async void BtnCerrar_Clicked(object sender, EventArgs e)
		{
			await Navigation.PopModalAsync();
		}

		async void btnNavegar_Clicked(object sender, EventArgs e)
		{
			// The id is turned into a string because VideoPage is built from a string.
			var idEjercicio = data.EjercicioId.ToString();
			await Navigation.PushModalAsync(new VideoPage(idEjercicio));
		}
	}
}
