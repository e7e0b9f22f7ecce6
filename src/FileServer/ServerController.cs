/*
 * Serves files from the working directory over HTTP. Start reads the URL prefix from the INI file
 * and opens the shared listener field. A background thread runs Listen, which hands each accepted
 * request to the thread pool for Answer. Errors are written through Loghelper instead of being
 * thrown.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace FileServer;

/// <summary>
///     文件服务：按请求路径返回工作目录下的文件
/// </summary>
public class ServerController
{
    private HttpListener listener;
    private Loghelper loghelper = new();

    /// <summary>
    ///     在INI文件[Server] Url的地址上启动服务，立即返回
    /// </summary>
    public void Start()
    {
        // No URL set, or a port already taken, is logged and the window still opens.
        try
        {
            listener = new HttpListener();
            listener.Prefixes.Add(IniFile.ReadUrlWithEnd("Server", "Url"));
            listener.Start();
            // The thread is a background thread, so it does not keep the process alive after the
            // window closes.
            new Thread(Listen) { IsBackground = true }.Start();
        }
        catch (Exception ex)
        {
            loghelper.Log(ex);
        }
    }

    private void Listen()
    {
        while (listener.IsListening)
        {
            var context = listener.GetContext();
            // Each request is handled on the pool, so reading one large file does not hold up
            // accepting the next request.
            ThreadPool.QueueUserWorkItem(_ => Answer(context));
        }
    }

    /// <summary>
    ///     返回请求路径对应的文件，没有则返回404
    /// </summary>
    private void Answer(HttpListenerContext context)
    {
        var response = context.Response;
        try
        {
            // The trailing separator stops the prefix check below from matching a sibling folder
            // such as root plus "2".
            var root = Path.GetFullPath(".") + Path.DirectorySeparatorChar;
            // GetFullPath collapses ".." segments, so "/a/../b.txt" becomes root + "b.txt", and
            // "/../x" points outside root.
            var path = Path.GetFullPath(root + Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/'));
            if (path.StartsWith(root) && File.Exists(path))
            {
                var bytes = File.ReadAllBytes(path);
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            else
            {
                response.StatusCode = 404;
            }
        }
        catch (Exception ex)
        {
            loghelper.Log(ex);
        }
        finally
        {
            // Closing in finally means every request gets an answer, even after an exception;
            // otherwise the client would wait.
            response.Close();
        }
    }
}
