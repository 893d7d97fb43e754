/*
 * Holds one exercise's data for display binding. ImagenLink passes Link through unless its text
 * contains "youtube", in which case GetThumbnailsUrl extracts the video id and returns its
 * thumbnail URL. The remaining computed properties turn SuperSerie and TiempoEval into boolean
 * flags for the view.
 */
using DTOs.Xamarin;
using FFImageLoading.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace ElnoRa.App
{
    public class EjercicioData
    {
        public ImageSource Link { get; set; }
        public String LinkString { get; set; }
        public ImageSource ImagenLink
        {
            get
            {
                // A null Link makes this getter throw, since ToString is called on it first.
                if (Link.ToString().Contains("youtube"))
                {
                    return ImageSource.FromUri(new Uri(GetThumbnailsUrl(Link.ToString())));
                }
                else
                {
                    return Link;
                }
            }
        }
        public string Nombre { get; set; }
        public Guid EjercicioId { get; set; }
        public string Series { get; set; }
        public string Repeticiones { get; set; }
        public string Tiempo { get; set; }
        public int TiempoEval { get; set; }
        public int Orden { get; set; }
        public IList<RutinaEjercicioSerieXamDto> SeriesList { get; set; }
        public int SuperSerie { get; set; }
        /// <summary>
        /// SuperSerie above zero marks a super-series; a negative value makes both this and
        /// NoEsSuperSerie false.
        /// </summary>
        public bool EsSuperSerie
        {
            get
            {
                return SuperSerie > 0;
            }
        }
        public bool NoEsSuperSerie
        {
            get
            {
                return SuperSerie == 0;
            }
        }
        /// <summary>
        /// Any TiempoEval at or below zero counts as not timed, and NoEsPorTiempo is always the
        /// negation of this.
        /// </summary>
        public bool EsPorTiempo
        {
            get
            {
                return TiempoEval > 0;
            }
        }
        public bool NoEsPorTiempo
        {
            get
            {
                return !EsPorTiempo;
            }
        }

        /// <summary>
        /// Returns an empty string for empty input, otherwise a thumbnail URL built from the id
        /// found after "v=", "v/" or "embed/".
        /// </summary>
        private String GetThumbnailsUrl(String url)
        {
            String strImageURL = "";

            // A null url passes this check and then throws at ToLower.
            if (url != "")
            {
                if (url.ToLower().Contains("embed/") == false)
                {
                    string strVideoId = url;

                    if (url.Contains("?"))
                    {
                        // The video id is taken after the last "v=", so "watch?v=abc&t=5&s=1" becomes
                        // "abc&t=5&s=1" and is then cut at the first "&" to "abc".
                        strVideoId = strVideoId.Substring(strVideoId.LastIndexOf("v=") + 2);

                        if (strVideoId.Contains("&"))
                        {
                            strVideoId = strVideoId.Substring(0, strVideoId.IndexOf("&"));
                        }
                    }
                    else
                    {
                        // Links without "?" take the text after the last "v/", so ".../v/abc"
                        // gives "abc".
                        strVideoId = strVideoId.Substring(strVideoId.LastIndexOf("v/") + 2);
                    }

                    // Builds the path of the video's first thumbnail from its id.
                    strImageURL = "http://img.youtube.com/vi/" + strVideoId + "/0.jpg";
                }
                else
                {
                    // For embed links, the id is what follows the last "embed/", up to any query
                    // string.
                    String[] parts = url.Split(new[] { "embed/" }, StringSplitOptions.None);
                    // For example ".../embed/abc?rel=0" leaves a last part "abc?rel=0", which is
                    // cut at "?" to "abc".
                    String cod = parts[parts.Length - 1].Split('?')[0];

                    strImageURL = "http://img.youtube.com/vi/" + cod + "/0.jpg";
                }
            }
            return strImageURL;
        }
    }
}
