/*
 * Serves files from the app's caches directory over HTTP on a fixed port at a given address. Start
 * creates the one shared HttpListener on a pool thread and arms the first asynchronous receive.
 * Each completed receive arms the next one before it handles its own request, so requests keep
 * being accepted. The last URL segment of a request is parsed as a query string, and its first
 * value names the file to stream back. Stop closes and clears the shared listener, which ends the
 * receive chain.
 */
using Foundation;
using Shared;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace com.renveto.on
{
    public class Server
    {
        /// <summary>
        /// Used in the listener prefix when Start runs, so a change only affects listeners created
        /// afterwards.
        /// </summary>
        public static int Port = 22222;
        /// <summary>
        /// Shared by Start, Stop and the receive callback. Null means no server is running, and
        /// while it is set any further Start does nothing.
        /// </summary>
        static HttpListener listener = null;

        internal static void Start(IPAddress ipAddress)
        {
            // Started on a pool thread so Start returns at once; a failure is logged and leaves no
            // listener, so a later Start tries again.
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    if (listener == null)
                    {
                        listener = new HttpListener();
                        listener.AuthenticationSchemes = AuthenticationSchemes.Anonymous;
                        listener.Prefixes.Add(string.Format("http://{0}:{1}/", ipAddress.ToString(), Port));
                        listener.Start();
                        beginGetContext(listener);
                        RENVETOUtils.WriteLine("音乐服务启动成功!");
                    }
                }
                catch (Exception ex)
                {
                    RENVETOUtils.WriteLine("音乐服务启动失败!" + ex.Message);
                    listener = null;
                }
            });
        }

        /// <summary>
        /// Errors from Close are swallowed, so the field is always reset and the receive chain
        /// stops at its next check.
        /// </summary>
        internal static void Stop()
        {
            if (listener != null)
            {
                try
                {
                    listener.Close();
                }
                catch
                {

                }
            }
            listener = null;
            RENVETOUtils.WriteLine("音乐服务停止!");
        }

        /// <summary>
        /// 获取缓存地址 
        /// </summary>
        private static string getCachePath()//获取缓存
        {

            // First user caches directory, with tilde expanded. Every served file has to sit under
            // it.
            string[] cachePaths = NSSearchPath.GetDirectories(NSSearchPathDirectory.CachesDirectory, NSSearchPathDomain.User, true);
            if (cachePaths == null)
            {
                // Empty result makes paths relative to the working directory in handleRequest.
                return "";
            }
            else if (cachePaths.Length == 0)
            {
                return "";
            }
            else
            {
                return cachePaths[0];
            }
        }

        /// <summary>
        /// Arms one receive at a time. If arming throws, it sleeps 1 ms and calls itself again,
        /// until it succeeds or the listener is null or no longer listening.
        /// </summary>
        private static void beginGetContext(HttpListener listerner)
        {
            try
            {
                if (listerner == null || !listerner.IsListening)
                {
                    return;
                }
                listerner.BeginGetContext(new AsyncCallback(getContextCallBack), null);
            }
            catch
            {
                System.Threading.Thread.Sleep(1);
                beginGetContext(listerner);
            }
        }

        private static void getContextCallBack(IAsyncResult ar)
        {
            // The next receive is armed before EndGetContext, so a new request can be accepted
            // while this one streams. A failure on this request just returns.
            beginGetContext(listener);
            try
            {
                HttpListenerContext context = listener.EndGetContext(ar);
                handleRequest(context);
            }
            catch
            {
                return;
            }
        }

        //Http监听到客户端请求处理
        private static void handleRequest(HttpListenerContext httpListenerContext)
        {
            HttpListenerResponse httpListenerResponse = null;
            try
            {
                httpListenerResponse = httpListenerContext.Response;
                httpListenerResponse.StatusCode = 200;//设置返回给客服端http状态代码
                httpListenerResponse.ContentEncoding = System.Text.Encoding.UTF8;

                // Only the last path segment is parsed. For example, /x/a=song.mp3 gives key a
                // with value song.mp3, and collection[0] takes the first value whatever its key.
                var collection = HttpUtility.ParseQueryString(System.IO.Path.GetFileName(httpListenerContext.Request.RawUrl));
                if (collection.Count > 0)
                {
                    // Both paths are normalized by GetFullPath. The file is streamed only if its
                    // full path starts with the cache root and the file exists; otherwise the
                    // response is an empty 200.
                    string basePath = System.IO.Path.GetFullPath(getCachePath() + "/");
                    string filePath = System.IO.Path.GetFullPath(getCachePath() + "/" + collection[0]);
                    if (filePath.StartsWith(basePath, StringComparison.Ordinal) && System.IO.File.Exists(filePath))
                    {
                        FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                        try
                        {
                            // Copies in 1024-byte chunks until Read returns 0 at end of file.
                            while (fileStream.CanRead)
                            {
                                //大块儿
                                byte[] buff = new byte[1024];
                                int r = fileStream.Read(buff, 0, buff.Length);
                                if (r == 0) break;
                                httpListenerResponse.OutputStream.Write(buff, 0, r);
                            }
                        }
                        finally
                        {
                            fileStream.Close();
                        }
                    }
                }
                httpListenerResponse.OutputStream.Flush();
            }
            catch
            {
            }
            finally
            {
                // Each close is tried on its own, so one failure does not skip the rest; the
                // response itself is closed last.
                try
                {
                    httpListenerContext.Request.InputStream.Close();
                }
                catch
                {

                }
                try
                {
                    httpListenerResponse.OutputStream.Close();
                }
                catch
                {

                }
                try
                {
                    httpListenerResponse.Close();
                }
                catch
                {

                }
            }
        }
    }
}
