using System;
using System.Collections;
using System.IO;
using System.Linq.Expressions;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace ZalmelioCommon
{
    /// <summary>
    /// File, image and text helpers.
    /// </summary>
    public static class Zalmelio_DirFiles
    {
        /// <summary>
        /// Downloads an image (a path without a host is on the back-end); callback runs only when it loads.
        /// </summary>
        public static IEnumerator DownloadImage(string url, Action<Texture2D> callback)
        {
            UnityWebRequest request = UnityWebRequest.Get(new Uri(new Uri(HttpHelper.base_url_jiepou), url).ToString());
            yield return request.SendWebRequest();
            if (!string.IsNullOrEmpty(request.error))
            {
                Debug.LogError("DownloadImage " + url + ": " + request.error);
                yield break;
            }
            Texture2D tex = new Texture2D(2, 2);
            if (tex.LoadImage(request.downloadHandler.data)) callback(tex);
        }

        /// <summary>
        /// Each UTF-16 char as hex, joined by '_': the form the React Native bridge takes on Android.
        /// On the PC the messages are handled in Unity, whose handlers read plain text.
        /// </summary>
        public static string ToSixteen(string input)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return input;
            }
            string[] cells = new string[input.Length];
            for (int i = 0; i < input.Length; i++)
            {
                cells[i] = ((int)input[i]).ToString("X");
            }
            return string.Join("_", cells);
        }

        public static string get_file_name_from_full_path(string path)
        {
            return path.Substring(path.LastIndexOfAny(new[] { '/', '\\' }) + 1);
        }

        public static string remove_name_suffix(string name)
        {
            int dot = name.LastIndexOf('.');
            return dot < 0 ? name : name.Substring(0, dot);
        }

        /// <summary>
        /// The name of the member the expression reads, e.g. p => res_fy_name gives "res_fy_name".
        /// </summary>
        public static string GetVarName<T>(Expression<Func<T, T>> exp)
        {
            return ((MemberExpression)exp.Body).Member.Name;
        }

        /// <summary>
        /// The texture scaled to width x height, as base64 PNG.
        /// </summary>
        public static string CompressPNG(int width, int height, Texture2D tex)
        {
            Texture2D small = new Texture2D(width, height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    small.SetPixel(x, y, tex.GetPixel(x * tex.width / width, y * tex.height / height));
                }
            }
            small.Apply();
            return Convert.ToBase64String(small.EncodeToPNG());
        }

        public static Texture2D Base64ToImg(string base64)
        {
            Texture2D tex = new Texture2D(2, 2);
            tex.LoadImage(Convert.FromBase64String(base64));
            return tex;
        }

        public static void DelFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Appends one entry, closed by separator, to the log file.
        /// </summary>
        public static void zalmelio_write_log(string path, string text, string separator)
        {
            File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + separator + "\n");
        }

        // GB2312 codes where the level-1 characters of each initial start (they are sorted by pinyin),
        // then the end of level 1.
        private static readonly int[] pinyinStarts =
        {
            0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC, 0xC2E8,
            0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1, 0xD7FA
        };
        private const string pinyinInitials = "ABCDEFGHJKLMNOPQRSTWXYZ";

        /// <summary>
        /// The first letter of the text: a Latin letter as it is, a Chinese character's pinyin initial;
        /// anything else is returned as it is.
        /// </summary>
        public static string GetFirstPY(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }
            string first = text.Substring(0, 1);
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            byte[] bytes = Encoding.GetEncoding("GB2312").GetBytes(first);
            if (bytes.Length < 2)
            {
                return first;
            }
            int code = bytes[0] * 256 + bytes[1];
            for (int i = 0; i < pinyinInitials.Length; i++)
            {
                if (code >= pinyinStarts[i] && code < pinyinStarts[i + 1])
                {
                    return pinyinInitials[i].ToString();
                }
            }
            return first;
        }
    }
}
