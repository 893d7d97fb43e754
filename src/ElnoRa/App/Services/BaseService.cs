/*
 * Sends JSON and multipart requests to the gym REST service through static helpers that return the
 * response body as a string. All helpers read the shared static BASEADDRESS, and constructing any
 * BaseService overwrites it with the address saved in Settings, so an instance must be built
 * before requests go to the configured server. Each call creates and disposes its own HttpClient,
 * sends a cache-control header, and calls EnsureSuccessStatusCode. A non-success status therefore
 * surfaces as an exception.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Plugin.Connectivity;
using ElnoRa.App.Helpers;
using System.Net.Http.Headers;

namespace ElnoRa.App.Services
{
    public class BaseService
    {
        #region Fields
        /// <summary>
        /// This field is public, static and mutable: one address is shared by every caller, and the
        /// last BaseService constructed decides it.
        /// </summary>
        public static string BASEADDRESS = "http://gym.example/";
        #endregion

        #region Constructor
        /// <summary>
        /// Only this constructor copies the saved address, while the static methods use BASEADDRESS
        /// as it stands at call time.
        /// </summary>
        public BaseService()
        {
            BASEADDRESS = Settings.GymServiceRestSettings;
        }                           
        #endregion

        /// <summary>
        /// Posts a JSON string to methodUri relative to BASEADDRESS, with no query string.
        /// </summary>
        public static async Task<string> PostAsync(string methodUri, string param)
        {
            using (var httpClient = new HttpClient())
            {
                HttpResponseMessage response = null;

                try
                {                    
                    // Setting BaseAddress inside the try means a malformed address throws while
                    // response is still null, so the catch rethrows it unchanged.
                    httpClient.BaseAddress = new Uri(BASEADDRESS);

                    httpClient.DefaultRequestHeaders.Add("Cache-Control", "no-cache");

                    var content = new StringContent(param, Encoding.UTF8, "application/json");

                    response = await httpClient.PostAsync(methodUri, content);

                    // A 4xx or 5xx status throws HttpRequestException here and hands control to
                    // the catch below.
                    response.EnsureSuccessStatusCode();

                    // A missing body or a null read result becomes an empty string, so callers get
                    // text or an exception and never null.
                    if (response.Content == null)
                        return string.Empty;
                    else if (response.Content.ReadAsStringAsync().Result == null)
                        return string.Empty;

                    return response.Content.ReadAsStringAsync().Result;
                }
                catch (Exception)
                {
                    // When the server did reply, its body text replaces the HTTP error, so the
                    // caller sees the server's own message and loses the status code.
                    if (response == null || response.Content == null)
                        throw;
                    throw new Exception(response.Content.ReadAsStringAsync().Result);
                }
            }
        }

        /// <summary>
        /// Fetches methodUri with param appended after a question mark; with the default empty
        /// param, "clientes" becomes the request "clientes?".
        /// </summary>
        public static async Task<string> GetAsync(string methodUri, string param = "", bool cached = false)
        {
            using (var httpClient = new HttpClient())
            {
                try
                {

                    HttpResponseMessage response = null;

                    httpClient.BaseAddress = new Uri(BASEADDRESS);

                    // The timeout is 15 minutes, far above HttpClient's default of 100 seconds, so
                    // slow responses are waited on much longer.
                    httpClient.Timeout = new TimeSpan(0, 15, 0);

                    // With cached left false, the client asks the server and any proxies not to
                    // use a cached copy. Passing true sends no cache header at all.
                    if (!cached)
                        httpClient.DefaultRequestHeaders.Add("Cache-Control", "no-cache, no-store, max-age=0, must-revalidate");


                    // param is inserted raw, so callers must pass an already encoded query such as
                    // "id=5&tipo=2".
                    response = await httpClient.GetAsync(string.Format("{0}?{1}", methodUri, param));

                    response.EnsureSuccessStatusCode();

                    if (response.Content == null)
                        return string.Empty;
                    else if (response.Content.ReadAsStringAsync().Result == null)
                        return string.Empty;

                    return response.Content.ReadAsStringAsync().Result;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Sends a JSON string with PUT. isGet is not read by this method.
        /// </summary>
        public static async Task<string> PutAsync(string methodUri, string param, bool isGet = false)
        {
            using (var httpClient = new HttpClient())
            {
                try
                {
                    httpClient.BaseAddress = new Uri(BASEADDRESS);

                    httpClient.DefaultRequestHeaders.Add("Cache-Control", "no-cache, no-store, max-age=0, must-revalidate");

                    var content = new StringContent(param, Encoding.UTF8, "application/json");

                    var response = await httpClient.PutAsync(methodUri, content);

                    response.EnsureSuccessStatusCode();

                    // Unlike PostAsync and GetAsync, there is no null check on the body before it
                    // is read.
                    return response.Content.ReadAsStringAsync().Result;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Sends a DELETE with param placed in the query string, because the request carries no
        /// body.
        /// </summary>
        public static async Task<string> DeleteAsync(string methodUri, string param)
        {
            using (var httpClient = new HttpClient())
            {
                try
                {
                    httpClient.BaseAddress = new Uri(BASEADDRESS);
                    httpClient.DefaultRequestHeaders.Add("Cache-Control", "no-cache, no-store, max-age=0, must-revalidate");

                    var response = await httpClient.DeleteAsync(string.Format("{0}?{1}", methodUri, param));

                    response.EnsureSuccessStatusCode();

                    return response.Content.ReadAsStringAsync().Result;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Uploads a file as a multipart form with param in the query string. The form holds one
        /// part carrying the raw image bytes.
        /// </summary>
        public static async Task<string> CallRest(string methodUri, string param, byte[] imagen, string filename)
        {
            using (var httpClient = new HttpClient())
            {
                try
                {
                    httpClient.BaseAddress = new Uri(BASEADDRESS);
                    httpClient.DefaultRequestHeaders.Add("Cache-Control", "no-cache, no-store, max-age=0, must-revalidate");

                    MultipartFormDataContent form = new MultipartFormDataContent();
                    ByteArrayContent content = new ByteArrayContent(imagen);
                    // The single part is labelled multipart/form-data and marked as an attachment
                    // with the given filename, which the server can use to name the file.
                    content.Headers.ContentType = MediaTypeHeaderValue.Parse("multipart/form-data");
                    content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
                    {
                        FileName = filename
                    };
                    // The part is added without a form field name, so the server must accept an
                    // unnamed part.
                    form.Add(content);

                    var response = await httpClient.PostAsync(string.Format("{0}?{1}", methodUri, param), form);

                    response.EnsureSuccessStatusCode();

                    return response.Content.ReadAsStringAsync().Result;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }   
    }

}
