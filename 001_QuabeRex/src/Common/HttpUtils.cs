/*
 * Talks to a device's built-in web server over HTTP, using synchronous calls on one shared client.
 * Get reports failure by logging it and returning null, while the Post overloads let exceptions
 * reach the caller. PostFile wraps two posts to the upload endpoint, logs any failure and reports
 * it through its return value. Send and ReadBody are used for every post, and ReadBody turns each
 * response body into bytes.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace Dornerix.Common
{
    /// <summary>
    /// 与设备网页服务的 HTTP 交互（同步调用）
    /// </summary>
    public static class HttpUtils
    {
        /// <summary>
        /// One client is reused by every call; a request still running after 30 seconds is
        /// cancelled with an exception.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>
        /// GET 请求，返回响应文本；请求失败时返回 null
        /// </summary>
        public static string Get(string url)
        {
            try
            {
                // Send blocks the calling thread until the response arrives or the timeout fires.
                using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, url)))
                {
                    // A non-success status throws here and lands in the catch, so it also yields
                    // null.
                    response.EnsureSuccessStatusCode();
                    return Encoding.UTF8.GetString(ReadBody(response));
                }
            }
            catch (Exception ex)
            {
                NLogHelper.Instance.Error(ex, "GET " + url);
                return null;
            }
        }

        /// <summary>
        /// POST 字节数据，返回响应文本；请求失败时抛出异常
        /// </summary>
        public static string Post(string url, byte[] data, string referer)
        {
            return Encoding.UTF8.GetString(Send(url, data, referer));
        }

        /// <summary>
        /// POST 文本（UTF-8），返回响应文本；请求失败时抛出异常
        /// </summary>
        public static string Post(string url, string data, string referer)
        {
            // Null text is sent as an empty body.
            return Post(url, Encoding.UTF8.GetBytes(data ?? ""), referer);
        }

        /// <summary>
        /// 把本地文件上传到设备（与升级包相同的 upload 接口：整份内容在偏移 0 处发送，
        /// 再以文件长度为偏移发送空内容结束上传）。response 为设备最后的应答，失败时为空数组
        /// </summary>
        public static bool PostFile(string ip, string path, string fileName, out byte[] response)
        {
            string referer = "http://" + ip + "/dev_info.html";
            try
            {
                byte[] data = File.ReadAllBytes(path);
                // Escaping keeps spaces and symbols in the name valid inside the query, e.g. "a
                // b.bin" becomes "a%20b.bin".
                string name = Uri.EscapeDataString(fileName);
                // The device's reply to this content post is not kept; only the reply to the
                // closing post is returned.
                Send(string.Format("http://{0}/upload?offset={1}&name={2}", ip, 0, name), data, referer);
                response = Send(string.Format("http://{0}/upload?offset={1}&name={2}", ip, data.Length, name), new byte[0], referer);
                return true;
            }
            catch (Exception ex)
            {
                NLogHelper.Instance.Error(ex, "PostFile " + ip);
                response = new byte[0];
                return false;
            }
        }

        private static byte[] Send(string url, byte[] data, string referer)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
            request.Content = new ByteArrayContent(data);
            // Without a referer the header is left out, rather than built from an empty string.
            if (!string.IsNullOrEmpty(referer))
                request.Headers.Referrer = new Uri(referer);
            using (HttpResponseMessage response = client.Send(request))
            {
                response.EnsureSuccessStatusCode();
                return ReadBody(response);
            }
        }

        private static byte[] ReadBody(HttpResponseMessage response)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                response.Content.ReadAsStream().CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
