// The game server stand-in of this project, not the real server: a small console program on 127.0.0.1
// that answers every path the scripts of src/ call, keeps its state in memory, prints the SMS codes,
// and serves blank pictures (files/blank.png) and effect bundles (bundles/NAME.unity3d).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace ArServerStandIn
{
    public class EffectType { public int id { get; set; } public string type_name { get; set; } public int type_order { get; set; } }

    public class Banner
    {
        public int id { get; set; }
        public string place { get; set; }
        public string imageUrl { get; set; }
        public string clickUrl { get; set; }
        public string remark { get; set; }
        public int order_index { get; set; }
    }

    public class Effect
    {
        public int id { get; set; }
        public string effectName { get; set; }
        public int type { get; set; }
        public int popCount { get; set; }
        public string effImageUrl { get; set; }
        public string effectUrl { get; set; }
    }

    public class DataFile
    {
        public List<EffectType> types { get; set; }
        public List<Banner> banners { get; set; }
        public List<Effect> effects { get; set; }
    }

    /// <summary>One phone number: its account (Password null until registered), likes, collection, red packets.</summary>
    public class User
    {
        public string Phone, Password, NickName, Token;
        public HashSet<int> Likes = new HashSet<int>();
        public List<int> Collects = new List<int>();
        public List<string> RedImgs = new List<string>(); // pictures whose red pack was opened (at most 5)
        public int Coins;
    }

    public class SmsCode { public string Code; public DateTime Made; public bool Used; }

    public class GameServer
    {
        const int Chances = 5;
        static readonly TimeSpan CodeLife = TimeSpan.FromMinutes(5);
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        readonly string home;
        readonly DataFile data;
        readonly Dictionary<string, User> users = new Dictionary<string, User>();
        readonly Dictionary<string, string> tokens = new Dictionary<string, string>(); // token -> phone
        readonly Dictionary<string, SmsCode> codes = new Dictionary<string, SmsCode>(); // phone -> last code
        readonly Random random = new Random();

        public GameServer(string home)
        {
            this.home = home;
            data = JsonSerializer.Deserialize<DataFile>(File.ReadAllText(Path.Combine(home, "data.json")));
        }

        public void Serve(HttpListenerContext ctx)
        {
            string raw = ctx.Request.RawUrl ?? "/";
            if (raw.StartsWith("http", StringComparison.OrdinalIgnoreCase)) raw = new Uri(raw).PathAndQuery;
            int qi = raw.IndexOf('?');
            string path = Uri.UnescapeDataString(qi < 0 ? raw : raw.Substring(0, qi)).ToLowerInvariant();
            Dictionary<string, string> q = ParseQuery(qi < 0 ? "" : raw.Substring(qi + 1));

            int status = 200;
            string type = "application/json; charset=utf-8";
            byte[] body;
            if (path.EndsWith(".png"))
            {
                type = "image/png";
                body = File.ReadAllBytes(Path.Combine(home, "files", "blank.png"));
            }
            else if (path.EndsWith(".unity3d"))
            {
                type = "application/octet-stream";
                body = ReadBundle(Uri.UnescapeDataString(qi < 0 ? raw : raw.Substring(0, qi)));
                if (body == null) status = 404;
            }
            else
            {
                object answer = Answer(path, q);
                if (answer == null) { status = 404; body = null; }
                else body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer, Json));
            }
            if (body == null) { type = "text/plain; charset=utf-8"; body = Encoding.UTF8.GetBytes("not found"); }
            Console.WriteLine($"{ctx.Request.HttpMethod} {raw} -> {status}");
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        byte[] ReadBundle(string path)
        {
            string name = Path.GetFileNameWithoutExtension(path.TrimEnd('/').Split('/').Last());
            foreach (string n in new[] { name, name.ToLowerInvariant() })
            {
                string file = Path.Combine(home, "bundles", n + ".unity3d");
                if (File.Exists(file)) return File.ReadAllBytes(file);
            }
            return null;
        }

        static Dictionary<string, string> ParseQuery(string query)
        {
            // Uri.UnescapeDataString leaves '+' as it is; values are trimmed (specialDetails ends its URL with a space).
            var q = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string part in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                string key = Uri.UnescapeDataString(eq < 0 ? part : part.Substring(0, eq)).Trim();
                q[key] = eq < 0 ? "" : Uri.UnescapeDataString(part.Substring(eq + 1)).Trim();
            }
            return q;
        }

        object Answer(string path, Dictionary<string, string> q)
        {
            switch (path)
            {
                case "/ar/app/checkmobile.do": return CheckMobile(q);
                case "/ar/app/sendcode.do": return SendCode(q);
                case "/ar/app/checkcode.do": return CheckCode(q);
                case "/ar/app/registermember.do": return RegisterMember(q);
                case "/ar/app/tologin.do": return AppLogin(q);
                case "/ar/app/querybannerlist.do": return BannerList(q);
                case "/ar/app/queryarlist.do": return EffectList(q);
                case "/ar/app/queryeffecttypelist.do": return Status("00", "查询成功", data.types.OrderBy(t => t.type_order).ToList());
                case "/ar/app/specialdetails.do": return SpecialDetails(q);
                case "/ar/app/givelikeorcoll.do": return GiveLikeOrColl(q);
                case "/ar/app/mycolllist.do": return MyCollList(q);
                case "/ar/app/delcolllist.do": return DelCollList(q);
                case "/app/ar/arredpacket/listred": return ListRed(q);
                case "/app/ar/arredpacket/imgcount": return ImgCount(q);
                case "/app/ar/arredpacket/scanningred": return ScanningRed(q);
                case "/app/ar/arredpacket/tologin": return WalletLogin(q);
                case "/app/api/sms/sendverificode": return SendVerifiCode(q);
                default: return null;
            }
        }

        // ---------- helpers

        static string Get(Dictionary<string, string> q, string key) => q.TryGetValue(key, out string v) ? v : "";
        static bool IsPhone(string s) => Regex.IsMatch(s, @"^1\d{10}$");
        static object Status(string code, string msg) => new { statusCode = code, statusMsg = msg };
        static object Status(string code, string msg, object list) => new { statusCode = code, statusMsg = msg, list };
        static object Red(string code, string message) => new { code, message };

        User GetUser(string phone)
        {
            if (!users.TryGetValue(phone, out User u)) users[phone] = u = new User { Phone = phone };
            return u;
        }

        User UserOf(Dictionary<string, string> q)
        {
            return tokens.TryGetValue(Get(q, "token"), out string phone) ? users[phone] : null;
        }

        /// <summary>A new token for this phone; its previous token stops working (one session per phone).</summary>
        string NewToken(string phone)
        {
            User u = GetUser(phone);
            if (u.Token != null) tokens.Remove(u.Token);
            u.Token = Guid.NewGuid().ToString("N");
            tokens[u.Token] = phone;
            return u.Token;
        }

        void SendSms(string phone)
        {
            var sms = new SmsCode { Code = random.Next(1000, 10000).ToString(), Made = DateTime.UtcNow };
            codes[phone] = sms;
            Console.WriteLine($"SMS to {phone}: code {sms.Code}");
        }

        bool CodeMatches(string phone, string code, out SmsCode sms)
        {
            return codes.TryGetValue(phone, out sms) && code != "" && sms.Code == code;
        }

        static bool Expired(SmsCode sms) => sms.Used || DateTime.UtcNow - sms.Made > CodeLife;

        Effect FindEffect(Dictionary<string, string> q)
        {
            return int.TryParse(Get(q, "id"), out int id) ? data.effects.FirstOrDefault(e => e.id == id) : null;
        }

        // ---------- /ar/app: account

        object CheckMobile(Dictionary<string, string> q)
        {
            string phone = Get(q, "mobile");
            if (!IsPhone(phone)) return Status("01", "手机号码格式不正确");
            if (users.TryGetValue(phone, out User u) && u.Password != null) return Status("01", "该手机号已注册");
            SendSms(phone);
            return Status("00", "验证码已发送");
        }

        object SendCode(Dictionary<string, string> q)
        {
            string phone = Get(q, "mobile");
            if (!IsPhone(phone)) return Status("01", "手机号码格式不正确");
            SendSms(phone);
            return Status("00", "验证码已发送");
        }

        object CheckCode(Dictionary<string, string> q)
        {
            if (CodeMatches(Get(q, "mobile"), Get(q, "code"), out SmsCode sms) && !Expired(sms)) return Status("00", "验证成功");
            return Status("01", "验证码错误");
        }

        object RegisterMember(Dictionary<string, string> q)
        {
            // params = base64 of {mobile:M,password:P,member_name:N}; a '+' of base64 may arrive as a space.
            string text;
            try { text = Encoding.UTF8.GetString(Convert.FromBase64String(Get(q, "params").Replace(' ', '+'))); }
            catch (FormatException) { return Status("01", "参数错误"); }
            Match m = Regex.Match(text, @"^\{mobile:(.*?),password:(.*),member_name:(.*)\}$", RegexOptions.Singleline);
            if (!m.Success || !IsPhone(m.Groups[1].Value)) return Status("01", "参数错误");
            User u = GetUser(m.Groups[1].Value);
            if (u.Password != null) return Status("01", "该手机号已注册");
            u.Password = m.Groups[2].Value;
            u.NickName = m.Groups[3].Value;
            Console.WriteLine($"registered {u.Phone} ({u.NickName})");
            return Status("00", "注册成功");
        }

        object AppLogin(Dictionary<string, string> q)
        {
            users.TryGetValue(Get(q, "mobile"), out User u);
            if (u == null || u.Password == null || u.Password != Get(q, "password"))
                return new { statusCode = "01", statusMsg = "手机号或密码错误", data = new { nickName = "", token = "", headImage = "" } };
            string token = NewToken(u.Phone);
            return new { statusCode = "00", statusMsg = "登录成功", data = new { nickName = u.NickName, token, headImage = "http://cdn.example/img/head.png" } };
        }

        // ---------- /ar/app: banners and effects

        object BannerList(Dictionary<string, string> q)
        {
            string place = Get(q, "place");
            var list = data.banners.Where(b => place == "" || string.Equals(b.place, place, StringComparison.OrdinalIgnoreCase))
                .OrderBy(b => b.order_index).ToList();
            return Status("00", "查询成功", list);
        }

        object EffectList(Dictionary<string, string> q)
        {
            IEnumerable<Effect> list = data.effects;
            if (int.TryParse(Get(q, "type"), out int type)) list = list.Where(e => e.type == type);
            int page = int.TryParse(Get(q, "page"), out int p) && p > 0 ? p : 1;
            int rows = int.TryParse(Get(q, "rows"), out int r) && r > 0 ? r : data.effects.Count;
            var items = list.Skip((page - 1) * rows).Take(rows)
                .Select(e => new { e.id, e.effectName, e.effImageUrl, e.popCount, e.effectUrl }).ToList();
            return Status("00", "查询成功", items);
        }

        object SpecialDetails(Dictionary<string, string> q)
        {
            User u = UserOf(q);
            if (u == null) return Status("02", "token已失效，请重新登录");
            Effect e = FindEffect(q);
            if (e == null) return Status("01", "特效不存在");
            var d = new
            {
                e.effImageUrl,
                colCount = users.Values.Count(x => x.Collects.Contains(e.id)),
                fabCount = users.Values.Count(x => x.Likes.Contains(e.id)),
                e.effectName,
                isFab = u.Likes.Contains(e.id),
                isColl = u.Collects.Contains(e.id),
            };
            return new { statusCode = "00", statusMsg = "查询成功", data = d };
        }

        object GiveLikeOrColl(Dictionary<string, string> q)
        {
            User u = UserOf(q);
            if (u == null) return Status("02", "token已失效，请重新登录");
            Effect e = FindEffect(q);
            if (e == null) return Status("01", "特效不存在");
            string parameter = Get(q, "parameter");
            if (parameter == "1")
            {
                if (u.Likes.Remove(e.id)) return Status("00", "取消点赞");
                u.Likes.Add(e.id);
                return Status("00", "点赞成功");
            }
            if (parameter == "2")
            {
                if (u.Collects.Remove(e.id)) return Status("00", "取消收藏");
                u.Collects.Add(e.id);
                return Status("00", "收藏成功");
            }
            return Status("01", "参数错误");
        }

        object MyCollList(Dictionary<string, string> q)
        {
            // list is always present: UIManager reads list.Count before it looks at the status.
            User u = UserOf(q);
            if (u == null) return Status("02", "token已失效，请重新登录", new object[0]);
            var list = u.Collects.Select(id => data.effects.First(e => e.id == id)).Select(e => new { e.id, e.effectName }).ToList();
            return list.Count == 0 ? Status("01", "暂无收藏", list) : Status("00", "查询成功", list);
        }

        object DelCollList(Dictionary<string, string> q)
        {
            User u = UserOf(q);
            if (u == null) return Status("02", "token已失效，请重新登录");
            var ids = Get(q, "id").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(s => int.TryParse(s, out int id) ? id : -1).Where(id => id >= 0).ToList();
            if (ids.Count == 0) return Status("01", "参数错误");
            u.Collects.RemoveAll(ids.Contains);
            return Status("00", "删除成功");
        }

        // ---------- red packets (answers use code and message)

        object RedUser(Dictionary<string, string> q, out User u)
        {
            u = UserOf(q);
            if (Get(q, "token") == "") return Red("2", "用户token不能为空");
            if (u == null) return Red("422", "您的账号已在别处登录");
            return null;
        }

        object ListRed(Dictionary<string, string> q)
        {
            object error = RedUser(q, out User u);
            if (error != null) return error;
            return new { code = "1", imgIdTags = string.Join(",", u.RedImgs), message = "查询成功", gbNumber = u.Coins, scanCount = u.RedImgs.Count };
        }

        object ImgCount(Dictionary<string, string> q)
        {
            string imgId = Get(q, "imgId");
            if (imgId == "") return Red("0", "图片参数id不能为空");
            object error = RedUser(q, out User u);
            if (error != null) return error;
            if (u.RedImgs.Count >= Chances) return Red("88", "您已经抢到所有红包");
            if (u.RedImgs.Contains(imgId)) return Red("10", "您已经抢到这个红包，您还可以寻找另外的红包点");
            return new { code = "1", scanCount = u.RedImgs.Count, imgId, message = "这里有红包" };
        }

        object ScanningRed(Dictionary<string, string> q)
        {
            string imgId = Get(q, "imgId");
            if (imgId == "") return Red("0", "图片参数id不能为空");
            object error = RedUser(q, out User u);
            if (error != null) return error;
            if (u.RedImgs.Count >= Chances) return Red("88", "您已经抢到所有红包");
            if (u.RedImgs.Contains(imgId)) return Red("10", "您已经抢到这个红包，您还可以寻找另外的红包点");
            if (!int.TryParse(Get(q, "gbNumber"), out int coins) || coins < 0) return Red("500", "服务器内部错误");
            u.RedImgs.Add(imgId);
            u.Coins += coins;
            Console.WriteLine($"red pack {imgId} for {u.Phone}: {coins} coins, {u.Coins} in all, {u.RedImgs.Count} of {Chances} found");
            return Red("1", "领取成功");
        }

        object WalletLogin(Dictionary<string, string> q)
        {
            string phone = Get(q, "mobile"), code = Get(q, "code");
            if (!IsPhone(phone)) return new { code = "0", token = "", message = "手机号错误" };
            if (code == "") return new { code = "9", token = "", message = "验证码不能为空" };
            if (!CodeMatches(phone, code, out SmsCode sms)) return new { code = "5", token = "", message = "验证码错误" };
            if (Expired(sms)) return new { code = "8", token = "", message = "验证码已失效" };
            sms.Used = true;
            return new { code = "1", token = NewToken(phone), message = "登录成功" };
        }

        object SendVerifiCode(Dictionary<string, string> q)
        {
            string phone = Get(q, "mobile");
            if (phone == "") return Red("2", "手机号不能为空");
            if (!IsPhone(phone)) return Red("0", "手机号格式不正确");
            SendSms(phone);
            return Red("1", "验证码已发送，请注意查收");
        }
    }

    public static class Program
    {
        /// <summary>The folder holding data.json and Server.csproj: the working folder or one above the program.</summary>
        static string FindHome()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (File.Exists(Path.Combine(d.FullName, "data.json")) && File.Exists(Path.Combine(d.FullName, "Server.csproj")))
                        return d.FullName;
            }
            throw new FileNotFoundException("data.json of the server stand-in not found");
        }

        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("AR_SERVER_PORT");
            if (string.IsNullOrEmpty(port)) port = "5080";
            var server = new GameServer(FindHome());
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"listening on http://127.0.0.1:{port}/");
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                try { server.Serve(ctx); }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                    try { ctx.Response.Abort(); } catch (Exception) { }
                }
            }
        }
    }
}
