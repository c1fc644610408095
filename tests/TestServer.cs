using System;
using System.IO;

// The web API stand-in for the tests: the sample data set served on a free loopback port, with MyGlobal's API
// addresses (static fields of NetDefine.cs) pointed at it, so that no test reaches the names in NetDefine.cs.
public static class TestServer
{
    // The sample data set (stubs/server/data), copied beside the build.
    public static readonly string DataDir = Path.Combine(Path.GetDirectoryName(typeof(TestServer).Assembly.Location), "server-data");

    public static ApiServer Start()
    {
        // The prefs and data folder must exist before the server starts.
        TestHost.Init();
        // Port 0 lets the server pick a free port. Its Root then replaces MyGlobal's API
        // addresses.
        ApiServer server = ApiServer.Start(0, DataDir);
        WebApi.PointMyGlobalAt(server.Root);
        return server;
    }
}
