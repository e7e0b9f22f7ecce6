/*
 * Starts a real ServerController on a free local port. Checks that a file round-trips byte for
 * byte, that a missing file gets 404, and that an empty URL is logged rather than thrown.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace FileServer.Tests;

public class ServerControllerTests
{
    [Fact]
    public void ServesFilesOfTheWorkingFolderAtTheIniUrl()
    {
        var port = FreePort();
        IniFile.WriteValue("Server", "Url", "http://localhost:" + port);
        // Zero, 255 and CR/LF bytes show the body is returned unchanged, not altered as text.
        var bytes = new byte[] { 0, 1, 2, 255, 10, 13 };
        File.WriteAllBytes("served.bin", bytes);

        new ServerController().Start();

        // With no proxy, the request goes straight to localhost.
        var client = new WebClient { Proxy = null };
        Assert.Equal(bytes, client.DownloadData("http://localhost:" + port + "/served.bin"));
        var error = Assert.Throws<WebException>(() => client.DownloadData("http://localhost:" + port + "/missing.bin"));
        Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)error.Response).StatusCode);
    }

    [Fact]
    public void AFailedStartIsLoggedInsteadOfThrown()
    {
        var logPath = "Logs/" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
        // The log is deleted first, so the assertion only sees this run's entry.
        File.Delete(logPath);
        IniFile.WriteValue("Server", "Url", "");

        new ServerController().Start();

        Assert.Contains("ServerController.Start", File.ReadAllText(logPath));
    }

    private static int FreePort()
    {
        // Binding to port 0 lets the OS pick a free port, which is released again for the server.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
