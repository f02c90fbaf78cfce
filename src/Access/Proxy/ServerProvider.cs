/*
 * Opens the server data file and fills every client cache from it. Connect must run before any
 * cache lookup or Read call. Each call replaces Server and reloads all five caches.
 */
using System;
using System.IO;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.ServerStandIn;

namespace PELDEBEX.Client.Access.Proxy
{
    public static class ServerProvider
    {
        public static CrmServer Server { get; private set; }

        public static void Connect(string dataFile)
        {
            if (string.IsNullOrEmpty(dataFile))
            {
                // A null or empty path falls back to sample-data.xml in the program's base
                // directory.
                dataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-data.xml");
            }
            Server = new CrmServer(dataFile, Global.Global.LoginUserId);
            ContactDB.Load(Server);
            CompanyDB.Load(Server);
            ProjectDB.Load(Server);
            CategoryDB.Load(Server);
            UserDB.Load(Server);
        }
    }
}
