/*
 * Reports whether a URL answers with an HTTP status below 400. GetStatusCode sends the request
 * with a 15-second timeout and takes the status from the response, or from the error response
 * carried by a WebException. When there is no response at all, for example after a timeout or a
 * name-lookup failure, the result is treated as 400, so CheckExists returns false.
 */
namespace every_back.ixmeren.xml {
    /// <summary>
    /// intのStatusCodeが400未満であれば存在と判断されます。
    /// 厳密にはHTTPステータスコードから正常に取得完了か否かを判断します。
    /// </summary>
    public class HttpStatus {
        public static bool CheckExists(string url) {
            // This setting is process-wide, so this request and any later WebRequest in the
            // process go without the default proxy.
            System.Net.WebRequest.DefaultWebProxy = null;
            return HttpStatus.GetStatusCode(url) < System.Net.HttpStatusCode.BadRequest;
        }
        // -- ステータスコードを取得する
        private static System.Net.HttpStatusCode GetStatusCode(string url) {
            // Create runs outside the try, so a malformed URL or a non-HTTP scheme throws to the
            // caller instead of counting as 400.
            System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
            System.Net.HttpWebResponse res = null;
            try {
                req.Timeout = 15000;
                res = (System.Net.HttpWebResponse)req.GetResponse();
                return res.StatusCode;
            }
            catch (System.Net.WebException we) {
                // An error status such as 404 arrives as a WebException carrying the response, so
                // 404 is returned and CheckExists gives false.
                res = (System.Net.HttpWebResponse)we.Response; // GetResponseでは例外発生した場合
                return res != null ? res.StatusCode : System.Net.HttpStatusCode.BadRequest;
            }
            catch {
                return System.Net.HttpStatusCode.BadRequest;
            }
            finally {
                // Closing the response releases its connection whether the status came from
                // success or from an error.
                if (res != null) res.Close();
            }
        }
    }
}
