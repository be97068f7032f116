// Stands in for the band firmware server: HTTP on 127.0.0.1 answering verifyFirmware, getLatestFirmware
// and getFirmwareCrc for the blank firmware image it holds (zeros, its version in the first 8 bytes).
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine.StandIn.Android;

namespace UnityEngine.StandIn.Servers
{
    public static class FirmwareServer
    {
        const int ImageSize = 72000;
        public static long LatestVersion = 1400000000;
        public static bool CorruptImage;
        static HttpListener listener;

        public static string Start()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start(listener);
            return url;
        }

        public static void Stop() { listener.Close(); }

        static byte[] Image()
        {
            byte[] image = new byte[ImageSize];
            BitConverter.GetBytes(LatestVersion).CopyTo(image, 0);
            return image;
        }

        static void Serve(object state)
        {
            HttpListener l = (HttpListener)state;
            while (true)
            {
                HttpListenerContext c;
                try { c = l.GetContext(); }
                catch (Exception) { return; }
                string[] p = c.Request.Url.AbsolutePath.Trim('/').Split('/');
                byte[] image = Image(), body;
                string crc = Hex.Le(Hex.Crc16(image), 2), latest = (LatestVersion * 1000).ToString();
                if (p[0] == "verifyFirmware" && p.Length == 3)
                    body = Encoding.UTF8.GetBytes("{\"errorCode\":0,\"yourVersion\":" + p[2] + ",\"currentVersion\":" + latest + ",\"crc16\":\"" + crc + "\",\"needUpdate\":" + (long.Parse(p[2]) < LatestVersion * 1000 ? "true" : "false") + "}");
                else if (p[0] == "getFirmwareCrc" && p.Length == 3)
                    body = Encoding.UTF8.GetBytes("{\"crc\":\"" + (p[2] == latest ? crc : string.Empty) + "\"}");
                else if (p[0] == "getLatestFirmware")
                {
                    if (CorruptImage) image[ImageSize / 2] ^= 0xFF;
                    body = image;
                }
                else
                {
                    c.Response.StatusCode = 404;
                    body = new byte[0];
                }
                c.Response.ContentLength64 = body.Length;
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
        }
    }
}
