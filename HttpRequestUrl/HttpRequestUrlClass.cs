/*
 * Fetches a URL with a blocking GET and returns the whole response body as one string.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace HttpRequestUrl
{
    public class HttpRequestUrlClass
    {
        /// <summary>
        /// GET
        /// </summary>
        /// <param name="url">指定的地址</param>
       
        /// <returns>响应对象</returns>
        public string MakeWebRequestGET(String url)
        {
            string recvStr = "";
            try
            {
                // A malformed or unsupported URL throws here and ends up in the catch.
                WebRequest request = WebRequest.Create(url);
                using WebResponse response = request.GetResponse();

                using StreamReader reader = new StreamReader(response.GetResponseStream());
                recvStr = reader.ReadToEnd();

                reader.Close();
                response.Close();
            }
            catch (Exception e)
            {
                // Any failure, including a non-success HTTP status, returns the trimmed exception
                // message in place of a body.
                recvStr = e.Message.Trim();
            }
            return recvStr;
        }
    }
}
