using System;
using System.Collections.Generic;
using System.Net;
using System.IO;

namespace Translation
{
    public class TranslateHelper
    {
        //避免频繁的请求，已经翻译过的文本，直接返回
        public static Dictionary<string, List<string>> history
        = new Dictionary<string, List<string>>();

        public static List<string> Translate(string text)
        {
            List<string> results = new List<string>();
            // Too-long text returns a message list instead of throwing, and is never cached.
            if (text.Length > 200)
            {
                results.Add("翻译文本不能超过200字符");
                return results;
            }
            // Only lookups that produced results are stored, so failed ones are requested again
            // next time. Callers receive the stored list itself.
            if (history.ContainsKey(text))
            {
                return history[text];
            }
            WebResponse response = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest
                .Create("http://fanyi.youdao.com/openapi.do?keyfrom=YOUR_KEYFROM&key=YOUR_API_KEY&type=data&doctype=xml&version=1.1&q=" + Uri.EscapeDataString(text));
                request.Method = "GET";
                request.ContentType = "application/x-www-form-urlencoded";
                response = request.GetResponse();
            }
            catch
            {
                results.Add("无法连接网络");
                return results;
            }

            Stream stream = response.GetResponseStream();
            StreamReader reader = new StreamReader(stream);
            String str_line;
            String str_ex = "";
            try
            {
                while ((str_line = reader.ReadLine()) != null) //当下一行不为空时
                {
                    int index = -1;
                    if ((index = str_line.IndexOf("ex><![CDATA[")) != -1) //如果找到了所需结果
                    {
                        // Keeps the text between the 12-character marker "ex><![CDATA[" and the
                        // last 8 characters of the line, so the closing part of the tag must sit
                        // at the line end. A shorter line makes Substring throw, which ends the read
                        // with the error message below.
                        str_ex = str_line.Substring(index + 12, str_line.Length - index - 12 - 8); //结果提取
                        results.Add(str_ex);
                    }
                }
            }
            catch
            {
                // A broken reply gives the error message and is not stored, not partial results.
                results.Clear();
            }
            finally
            {
                stream.Close();
            }

            // An empty list is never returned; an error message takes its place.
            if (results.Count == 0)
            {
                results.Add("无翻译结果或遇到错误");
                return results;
            }
            // Add throws on a duplicate key; the ContainsKey check above guards this only on one
            // thread.
            history.Add(text, results);
            return results;
        }
    }
}
