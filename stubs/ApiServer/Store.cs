// Stand-in for the game's server: the records it keeps in memory (members, tokens, SMS codes, learn
// records, orders, exception reports, settings) and the level packages it finds in its folder.
//
// Level package naming rule: a zip in the packages folder named "level<N>_<game|video>_v<VERSION>.zip"
// (case ignored) is listed by res/all.html with scene_id N, type "game" or "video", version "<VERSION>",
// resid "level<N>_<type>" (the same for every version, so the client sees an update), scene_name "Level<N>"
// and file "<base url>res/file/<file name>". When several versions of one level and type are present,
// the highest version is listed. Other files are ignored.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace ApiServer
{
    public class Member
    {
        public int Id;
        public string Nickname = "";
        public string Avatar = "";
        public string Token = "";
        public bool Vip;
        public bool ShareDiscount;
        public bool Guest;
        public int Sex;
        public string Mobile = "";
        public int Medal;
        public int Certification;
        public string RealName = "";
        public string DeviceId = "";
        public string WechatId = "";
        /// <summary>Best star per course (level id).</summary>
        public Dictionary<int, int> Learn = new Dictionary<int, int>();

        public Member Copy()
        {
            Member m = (Member)MemberwiseClone();
            m.Learn = new Dictionary<int, int>(Learn);
            return m;
        }
    }

    public class Order
    {
        public string OutTradeNo;
        public int MemberId;
        public string PayType;
        public float Amount;
        public bool Paid;
        public string Receipt = "";

        public Order Copy() { return (Order)MemberwiseClone(); }
    }

    public class ExceptionReport
    {
        public string Title;
    }

    public class AppVersion
    {
        public double Version;
        public string Content;
        public string FileUrl;
        public bool ForceUpdate;
    }

    public class ServerSettings
    {
        public int Auditing;
        public int PaymentType;
        public float VipPrice;
        public int IsChina = 1;
    }

    public class LevelPackage
    {
        public string FileName;
        public int SceneId;
        public string Type;
        public string Version;
        public long Time;
    }

    internal class Store
    {
        public readonly object Sync = new object();
        public readonly string PackagesDir;
        public readonly ServerSettings Settings = new ServerSettings();
        public readonly List<AppVersion> Versions = new List<AppVersion>();
        public readonly List<ExceptionReport> Exceptions = new List<ExceptionReport>();
        public readonly Dictionary<string, string> SmsCodes = new Dictionary<string, string>();
        public readonly Dictionary<string, Order> Orders = new Dictionary<string, Order>();
        private readonly List<Member> members = new List<Member>();
        private int orderSeq;

        public Store(string packagesDir)
        {
            PackagesDir = packagesDir;
        }

        public void Log(string line)
        {
            Console.WriteLine("[ApiServer] " + line);
        }

        public Member FindMember(int id) { return members.FirstOrDefault(m => m.Id == id); }

        public Member FindBy(Func<Member, bool> match) { return members.FirstOrDefault(match); }

        public Member NewMember()
        {
            Member m = new Member { Id = members.Count + 1, Token = RandomHex(16) };
            members.Add(m);
            return m;
        }

        /// <summary>A new random code of 4 to 6 digits for the mobile, written to the log.</summary>
        public string MakeSmsCode(string mobile)
        {
            int length = RandomNumberGenerator.GetInt32(4, 7);
            string code = "";
            for (int i = 0; i < length; i++) code += RandomNumberGenerator.GetInt32(10).ToString();
            SmsCodes[mobile] = code;
            Log("SMS code for " + mobile + ": " + code);
            return code;
        }

        /// <summary>True when the code is the one last sent to the mobile; a matching code is used up.</summary>
        public bool UseSmsCode(string mobile, string code)
        {
            string sent;
            if (string.IsNullOrEmpty(mobile) || string.IsNullOrEmpty(code) || !SmsCodes.TryGetValue(mobile, out sent) || sent != code) return false;
            SmsCodes.Remove(mobile);
            return true;
        }

        /// <summary>Moves the learn records (best star kept) and a paid VIP of one member onto another.</summary>
        public void Merge(Member from, Member into)
        {
            foreach (KeyValuePair<int, int> item in from.Learn) SetStar(into, item.Key, item.Value);
            into.Vip = into.Vip || from.Vip;
        }

        public void SetStar(Member m, int course, int star)
        {
            int best;
            if (!m.Learn.TryGetValue(course, out best) || star > best) m.Learn[course] = star;
        }

        public Order NewOrder(Member m, string payType)
        {
            Order order = new Order { OutTradeNo = DateTime.UtcNow.ToString("yyyyMMddHHmmss") + (++orderSeq).ToString("D4"), MemberId = m.Id, PayType = payType, Amount = Settings.VipPrice };
            Orders[order.OutTradeNo] = order;
            Log("order " + order.OutTradeNo + " (" + payType + ") for member " + m.Id + ", unpaid");
            return order;
        }

        public bool MarkOrderPaid(string outTradeNo)
        {
            lock (Sync)
            {
                Order order;
                if (outTradeNo == null || !Orders.TryGetValue(outTradeNo, out order)) return false;
                order.Paid = true;
                Member m = FindMember(order.MemberId);
                if (m != null) m.Vip = true;
                Log("order " + outTradeNo + " marked paid by the test; member " + order.MemberId + " is VIP");
                return true;
            }
        }

        private static readonly Regex PackageName = new Regex(@"^level(\d+)_(game|video)_v(\d+(?:\.\d+)?)\.zip$", RegexOptions.IgnoreCase);

        /// <summary>The packages of the folder, by the naming rule above, highest version per level and type.</summary>
        public List<LevelPackage> Packages()
        {
            List<LevelPackage> all = new List<LevelPackage>();
            if (string.IsNullOrEmpty(PackagesDir) || !Directory.Exists(PackagesDir)) return all;
            foreach (string path in Directory.GetFiles(PackagesDir, "*.zip"))
            {
                Match match = PackageName.Match(Path.GetFileName(path));
                if (!match.Success) continue;
                all.Add(new LevelPackage
                {
                    FileName = Path.GetFileName(path),
                    SceneId = int.Parse(match.Groups[1].Value),
                    Type = match.Groups[2].Value.ToLowerInvariant(),
                    Version = match.Groups[3].Value,
                    Time = new DateTimeOffset(File.GetLastWriteTimeUtc(path)).ToUnixTimeSeconds()
                });
            }
            return all.GroupBy(p => p.SceneId + p.Type)
                .Select(g => g.OrderByDescending(p => double.Parse(p.Version, CultureInfo.InvariantCulture)).First())
                .OrderBy(p => p.SceneId).ThenBy(p => p.Type).ToList();
        }

        public static string RandomHex(int bytes)
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
        }
    }
}
