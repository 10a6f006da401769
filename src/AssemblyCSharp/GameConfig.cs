/*
 * Configuration class in the AssemblyCSharp namespace: the server address setting (APP_SERVER).
 */
using System;
using UnityEngine;
namespace AssemblyCSharp
{
    public class GameConfig
    {
        /// <summary>
        /// The server address setting (APP_SERVER, e.g. http://127.0.0.1:8082): it replaces the
        /// scheme, host and port of url, path and query kept. Without it url stays as written.
        /// </summary>
        public static string ServerUrl(string url)
        {
            string server = Environment.GetEnvironmentVariable("APP_SERVER");
            if (string.IsNullOrEmpty(server))
            {
                return url;
            }
            return server.TrimEnd('/') + new Uri(url).PathAndQuery;
        }
    }
}
