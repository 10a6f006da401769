// Stand-in for the app's server: an HttpListener, tables loaded from a JSON data file, and one small
// engine (table helpers, Vo shapes, paging) that the route table in Routes.cs shares.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using LitJson;

namespace AppServer
{
    /// <summary>One request: its route, its form and query fields, a raw or multipart upload, and the
    /// signed-in user the request carries.</summary>
    public class Req
    {
        public string Route;
        public Dictionary<string, string> F = new Dictionary<string, string>();
        public byte[] Upload;
        public string UploadExt = "png";
        public JsonData User;
        public string Ip;

        public string this[string key] { get { string v; return F.TryGetValue(key, out v) ? v : string.Empty; } }

        public int I(string key) { int v; int.TryParse(this[key], out v); return v; }
    }

    public static class Program
    {
        public static JsonData Db;
        public static Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        /// <summary>The session of the last login, used when a request names no userId and randNum.</summary>
        public static JsonData Session;

        static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

        public static void Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            string port = args.FirstOrDefault(a => a.All(char.IsDigit));
            if (port == null)
            {
                port = new Uri(Environment.GetEnvironmentVariable("APP_SERVER")).Port.ToString();
            }
            string dataFile = args.FirstOrDefault(a => !a.All(char.IsDigit))
                ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-data.json");
            Db = JsonMapper.ToObject(File.ReadAllText(dataFile));
            if (Db.ContainsKey("images"))
            {
                foreach (string path in Db["images"].Keys)
                {
                    Files[path] = Convert.FromBase64String(Db["images"][path].ToString());
                }
            }
            Routes.Build();

            HttpListener listener = new HttpListener();
            // This listens with plain HTTP on the loopback address only, while the app's own
            // address constants name an HTTPS server on a public host.
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("AppServer listening on http://127.0.0.1:" + port + "/ with " + dataFile);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                try
                {
                    Serve(ctx);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e);
                    ctx.Response.StatusCode = 500;
                    ctx.Response.Close();
                }
            }
        }

        static void Serve(HttpListenerContext ctx)
        {
            HttpListenerRequest rq = ctx.Request;
            string path = "/" + rq.Url.AbsolutePath.TrimStart('/'); // "//post/1.png" as a web server takes it
            byte[] file;
            if (rq.HttpMethod == "GET" && Files.TryGetValue(path, out file))
            {
                Console.WriteLine("GET " + path);
                Reply(ctx, file, path.EndsWith(".jpg") ? "image/jpeg" : "image/png");
                return;
            }

            Req r = new Req();
            int at = path.IndexOf("/controller/");
            r.Route = at >= 0 ? path.Substring(at + 12).Trim('/') : path.Trim('/');
            r.Ip = rq.RemoteEndPoint.Address.ToString();
            if (rq.Headers["index"] != null)
            {
                r.F["index"] = rq.Headers["index"];
            }
            ReadUrlEncoded(rq.Url.Query.TrimStart('?'), r.F);
            byte[] body;
            using (MemoryStream ms = new MemoryStream())
            {
                rq.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            string type = rq.ContentType ?? string.Empty;
            if (type.StartsWith("multipart/form-data"))
            {
                ReadMultipart(body, type.Substring(type.IndexOf("boundary=") + 9).Trim('"'), r);
            }
            else if (type.StartsWith("image/") || type.StartsWith("application/octet-stream"))
            {
                r.Upload = body;
                r.UploadExt = type.Contains("jpeg") || type.Contains("jpg") ? "jpg" : "png";
            }
            else
            {
                ReadUrlEncoded(Encoding.UTF8.GetString(body), r.F);
            }
            r.User = FindUser(r);

            Console.WriteLine(rq.HttpMethod + " " + r.Route + " " + string.Join(" ", r.F.Select(kv => kv.Key + "=" + kv.Value))
                + (r.Upload != null ? " [upload " + r.Upload.Length + " bytes]" : string.Empty));

            Func<Req, object> handler;
            if (!Routes.Table.TryGetValue(r.Route, out handler))
            {
                Console.WriteLine("  no such route");
                ctx.Response.StatusCode = 404;
                ctx.Response.Close();
                return;
            }
            object result = handler(r);
            JsonData json = result as JsonData;
            string text = json != null ? json.ToJson() : Convert.ToString(result, CultureInfo.InvariantCulture);
            Reply(ctx, Encoding.UTF8.GetBytes(text), json != null ? "application/json; charset=utf-8" : "text/plain; charset=utf-8");
        }

        static void Reply(HttpListenerContext ctx, byte[] bytes, string contentType)
        {
            ctx.Response.ContentType = contentType;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        static void ReadUrlEncoded(string text, Dictionary<string, string> fields)
        {
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                fields[key] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
        }

        /// <summary>Parts with a filename become the upload; the others are fields. The body is read as
        /// Latin-1 so bytes map one to one, and field values are decoded back as UTF-8.</summary>
        static void ReadMultipart(byte[] body, string boundary, Req r)
        {
            string all = Latin1.GetString(body);
            foreach (string part in all.Split(new[] { "--" + boundary }, StringSplitOptions.None))
            {
                int split = part.IndexOf("\r\n\r\n");
                if (split < 0)
                {
                    continue;
                }
                string head = part.Substring(0, split);
                string value = part.Substring(split + 4);
                if (value.EndsWith("\r\n"))
                {
                    value = value.Substring(0, value.Length - 2);
                }
                string name = Between(head, "name=\"", "\"");
                if (head.Contains("filename=\""))
                {
                    r.Upload = Latin1.GetBytes(value);
                    r.UploadExt = head.Contains("image/jpeg") ? "jpg" : "png";
                }
                else if (name != null)
                {
                    r.F[name] = Encoding.UTF8.GetString(Latin1.GetBytes(value));
                }
            }
        }

        static string Between(string s, string start, string end)
        {
            int a = s.IndexOf(start);
            if (a < 0)
            {
                return null;
            }
            a += start.Length;
            return s.Substring(a, s.IndexOf(end, a) - a);
        }

        /// <summary>The user named by the userId and randNum fields, or else the last login's.</summary>
        static JsonData FindUser(Req r)
        {
            if (r.F.ContainsKey("userId") && r["randNum"] != string.Empty)
            {
                return Find("users", "id", r["userId"], "randNum", r["randNum"]);
            }
            return Session;
        }

        // ---------------------------------------------------------------- tables

        public static JsonData Table(string name)
        {
            if (!Db.ContainsKey(name))
            {
                Db[name] = Arr(new JsonData[0]);
            }
            return Db[name];
        }

        public static IEnumerable<JsonData> Rows(string table)
        {
            JsonData t = Table(table);
            for (int i = 0; i < t.Count; i++)
            {
                yield return t[i];
            }
        }

        /// <summary>Rows whose fields equal the given values, compared as text: Where("orders", "userId", 1).</summary>
        public static IEnumerable<JsonData> Where(string table, params object[] keyValues)
        {
            return Rows(table).Where(row => Matches(row, keyValues));
        }

        public static JsonData Find(string table, params object[] keyValues)
        {
            return Where(table, keyValues).FirstOrDefault();
        }

        static bool Matches(JsonData row, object[] keyValues)
        {
            for (int i = 0; i < keyValues.Length; i += 2)
            {
                if (S(row, (string)keyValues[i]) != Convert.ToString(keyValues[i + 1], CultureInfo.InvariantCulture))
                {
                    return false;
                }
            }
            return true;
        }

        public static JsonData Insert(string table, JsonData row)
        {
            row["id"] = Rows(table).Select(x => (int)N(x, "id")).DefaultIfEmpty(0).Max() + 1;
            Table(table).Add(row);
            return row;
        }

        public static void Remove(string table, JsonData row)
        {
            JsonData t = Table(table);
            for (int i = 0; i < t.Count; i++)
            {
                if (ReferenceEquals(t[i], row))
                {
                    ((IList)t).RemoveAt(i);
                    return;
                }
            }
        }

        // ---------------------------------------------------------------- values

        public static long Now()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        static JsonData Get(JsonData row, string key)
        {
            return row != null && row.IsObject && row.ContainsKey(key) ? row[key] : null;
        }

        public static long N(JsonData row, string key)
        {
            JsonData v = Get(row, key);
            return v == null ? 0 : (long)Math.Round(D(v));
        }

        public static double Dbl(JsonData row, string key)
        {
            JsonData v = Get(row, key);
            return v == null ? 0 : D(v);
        }

        static double D(JsonData v)
        {
            switch (v.GetJsonType())
            {
                case JsonType.Int: return (int)v;
                case JsonType.Long: return (long)v;
                case JsonType.Double: return (double)v;
                case JsonType.Boolean: return (bool)v ? 1 : 0;
                default:
                    double d;
                    double.TryParse(v.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
                    return d;
            }
        }

        public static string S(JsonData row, string key)
        {
            JsonData v = Get(row, key);
            if (v == null)
            {
                return string.Empty;
            }
            return v.IsString ? (string)v : v.IsDouble ? ((double)v).ToString(CultureInfo.InvariantCulture) : v.ToString();
        }

        public static bool B(JsonData row, string key)
        {
            JsonData v = Get(row, key);
            return v != null && (v.IsBoolean ? (bool)v : v.ToString() == "true" || v.ToString() == "1");
        }

        public static JsonData J(object value)
        {
            if (value == null || value is JsonData) return (JsonData)value;
            if (value is int) return new JsonData((int)value);
            if (value is long) return new JsonData((long)value);
            if (value is double) return new JsonData((double)value);
            if (value is bool) return new JsonData((bool)value);
            return new JsonData(Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>An object from key, value pairs: O("loginState", 1, "flag", 0).</summary>
        public static JsonData O(params object[] keyValues)
        {
            JsonData o = new JsonData();
            o.SetJsonType(JsonType.Object);
            for (int i = 0; i < keyValues.Length; i += 2)
            {
                o[(string)keyValues[i]] = J(keyValues[i + 1]);
            }
            return o;
        }

        public static JsonData Arr(IEnumerable<JsonData> items)
        {
            JsonData a = new JsonData();
            a.SetJsonType(JsonType.Array);
            foreach (JsonData item in items)
            {
                a.Add(item);
            }
            return a;
        }

        /// <summary>Builds a Vo from a spec of "field:type" (i int, l long, d double, b bool, s string, x as is),
        /// taking each field from the first source that has it, so every field has the Vo's type.</summary>
        public static JsonData Shape(string spec, params JsonData[] sources)
        {
            JsonData o = new JsonData();
            o.SetJsonType(JsonType.Object);
            foreach (string item in spec.Split(','))
            {
                string key = item.Substring(0, item.Length - 2);
                JsonData src = sources.FirstOrDefault(s => Get(s, key) != null);
                switch (item[item.Length - 1])
                {
                    case 'i': o[key] = (int)N(src, key); break;
                    case 'l': o[key] = N(src, key); break;
                    case 'd': o[key] = Dbl(src, key); break;
                    case 'b': o[key] = B(src, key); break;
                    case 's': o[key] = S(src, key); break;
                    default: if (src != null) { o[key] = src[key]; } break;
                }
            }
            return o;
        }

        /// <summary>One page of rows. first is the number of the first page (0 or 1); last gets the number of
        /// the last page, which is what the app's "totalPage" compares its page counter with.</summary>
        public static JsonData Page(IEnumerable<JsonData> rows, int page, int first, out int last)
        {
            List<JsonData> list = rows.ToList();
            int size = (int)N(Db["settings"], "pageSize");
            int pages = (list.Count + size - 1) / size;
            last = first + Math.Max(0, pages - 1);
            return Arr(list.Skip(Math.Max(0, page - first) * size).Take(size));
        }
    }
}
