/*
 * Posts form-encoded fields to one portal endpoint and returns the response body as text; the base
 * address comes from the PORTAL_URL environment variable, with a built-in default.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace DalviTro.Services
{
    public class ClassRestHTTP
    {
        /// <summary>
        /// One client is shared by every instance, so making a new ClassRestHTTP for each request
        /// does not create a new client.
        /// </summary>
        static readonly HttpClient client = new HttpClient();

        public static string Portal = (Environment.GetEnvironmentVariable("PORTAL_URL") ?? "https://portal.example:8085").TrimEnd('/');

        /// <summary>
        /// Computed once when the type initialises, so assigning Portal later does not change URL.
        /// </summary>
        public static string URL = Portal + "/PortalAppAPI/AppAPI.php";

        public async Task<string> GetConnect(Dictionary<string, string> post)
        {
            // The status code is not checked, so an error body comes back like any other reply.
            var response = await client.PostAsync(URL, new FormUrlEncodedContent(post));
            return await response.Content.ReadAsStringAsync();
        }
    }
}
