// Stand-in for the game's server: the routes the game's *Api classes call (paths relative to
// AppConst.ApiHost), answering the {code, msg, data} envelope with the field names and JSON types the
// JsonMap methods read. The platform, appversion, time and sign parameters that NetworkService adds are
// accepted and not checked (the sign secret is a placeholder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;

namespace ApiServer
{
    internal static class Routes
    {
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver()
        };

        public static void Map(WebApplication app, Store s)
        {
            app.Use((c, next) =>
            {
                s.Log(c.Request.Method + " " + c.Request.Path);
                return next();
            });

            app.MapGet("/member/login.html", (HttpContext c) => Login(c, s));
            app.MapGet("/member/verify.html", (HttpContext c) => Locked(s, () =>
            {
                Member m = s.FindMember(QInt(c, "user_id"));
                if (m == null || Q(c, "token") == "" || m.Token != Q(c, "token")) return Fail("登录已失效，请重新登录");
                return Ok(UserJson(m));
            }));
            app.MapGet("/member/info.html", (HttpContext c) => Locked(s, () =>
            {
                Member m = s.FindMember(QInt(c, "id"));
                return m == null ? Fail("用户不存在") : Ok(UserJson(m));
            }));
            app.MapGet("/member/vcode.html", (HttpContext c) => Locked(s, () =>
            {
                string mobile = Q(c, "mobile");
                if (mobile == "") return Fail("请输入手机号码");
                s.MakeSmsCode(mobile);
                return Ok("success");
            }));
            app.MapGet("/member/bind.html", (HttpContext c) => Locked(s, () =>
            {
                Member m = s.FindMember(QInt(c, "id"));
                if (m == null) return Fail("用户不存在");
                string mobile = Q(c, "mobile");
                if (!s.UseSmsCode(mobile, Q(c, "vcode"))) return Fail("验证码错误");
                Member owner = s.FindBy(x => x.Mobile == mobile);
                if (owner != null && owner != m)
                {
                    s.Merge(m, owner);
                    s.Log("member " + m.Id + " merged into member " + owner.Id + " (" + mobile + ")");
                    m = owner;
                }
                else
                {
                    m.Mobile = mobile;
                    m.Guest = false;
                }
                Dictionary<string, object> data = UserJson(m);
                data["learnInfos"] = LearnJson(m);
                return Ok(data);
            }));
            app.MapGet("/member/learnInfo.html", (HttpContext c) => Locked(s, () =>
            {
                Member m = s.FindMember(QInt(c, "id"));
                if (m == null) return Fail("用户不存在");
                return Json(new Dictionary<string, object> { ["code"] = 0, ["msg"] = "", ["memberid"] = m.Id, ["data"] = LearnJson(m) });
            }));
            app.MapGet("/member/submitLearnInfo.html", (HttpContext c) => Locked(s, () =>
            {
                Member m = s.FindMember(QInt(c, "id"));
                int course, star;
                if (m == null) return Fail("用户不存在");
                if (!int.TryParse(Q(c, "course"), out course) || !int.TryParse(Q(c, "star"), out star)) return Fail("参数错误");
                s.SetStar(m, course, star);
                return Ok("success");
            }));
            // Real-name check: UserApi.Certification(id, name, idNo) calls member/certification.html?id=&name=&idno=.
            app.MapGet("/member/certification.html", (HttpContext c) => Locked(s, () =>
            {
                Member m = s.FindMember(QInt(c, "id"));
                if (m == null) return Fail("用户不存在");
                string name = Q(c, "name"), idNo = Q(c, "idno");
                if (name == "" || !Regex.IsMatch(idNo, @"^(\d{15}|\d{17}[\dXx])$")) return Fail("姓名或身份证号码有误");
                m.RealName = name;
                m.Certification = 1;
                return Ok("success");
            }));

            app.MapGet("/config/system.html", (HttpContext c) => Locked(s, () => Ok(new Dictionary<string, object>
            {
                ["auditing"] = s.Settings.Auditing, ["payment_type"] = s.Settings.PaymentType, ["vip_price"] = s.Settings.VipPrice
            })));
            app.MapGet("/index/time.html", () => Ok(DateTimeOffset.UtcNow.ToUnixTimeSeconds()));
            app.MapGet("/other/ipCheck.html", (HttpContext c) => Locked(s, () => Ok(new Dictionary<string, object>
            {
                ["isChina"] = s.Settings.IsChina, ["ip"] = c.Connection.RemoteIpAddress == null ? "" : c.Connection.RemoteIpAddress.ToString()
            })));
            app.MapGet("/other/appupdate.html", () => Locked(s, () => Ok(s.Versions.Select(v => new Dictionary<string, object>
            {
                ["version"] = v.Version, ["content"] = v.Content ?? "", ["file_url"] = v.FileUrl ?? "", ["force_update"] = Flag(v.ForceUpdate)
            }).ToList())));
            app.MapPost("/collect/exception.html", async (HttpContext c) =>
            {
                Dictionary<string, string> form = await ReadForm(c);
                return Locked(s, () =>
                {
                    int memberId;
                    int.TryParse(Field(form, "memberid"), out memberId);
                    s.Exceptions.Add(new ExceptionReport { Title = Field(form, "title") });
                    s.Log("exception report from member " + memberId + ": " + Field(form, "title"));
                    return Ok("success");
                });
            });

            app.MapGet("/pay/wechat.html", (HttpContext c) => NewOrder(c, s, "wechat"));
            app.MapGet("/pay/alipay.html", (HttpContext c) => NewOrder(c, s, "alipay"));
            app.MapGet("/pay/applePay.html", (HttpContext c) => NewOrder(c, s, "apple"));
            app.MapGet("/pay/checkPay.html", (HttpContext c) => Locked(s, () =>
            {
                Order o;
                if (!s.Orders.TryGetValue(Q(c, "out_trade_no"), out o)) return Fail("订单不存在");
                return Ok(new Dictionary<string, object>
                {
                    ["orderid"] = o.OutTradeNo, ["memberid"] = o.MemberId.ToString(), ["pay"] = o.Amount, ["discount"] = 0f,
                    ["paytype"] = o.PayType, ["status"] = o.Paid ? 1 : 0, ["scan"] = 0
                });
            }));
            app.MapPost("/pay/checkApplePay.html", async (HttpContext c) =>
            {
                Dictionary<string, string> form = await ReadForm(c);
                return Locked(s, () =>
                {
                    Order o;
                    if (!s.Orders.TryGetValue(Field(form, "out_trade_no"), out o)) return Fail("订单不存在");
                    o.Receipt = Field(form, "receipt");
                    return Ok(new Dictionary<string, object> { ["paystatus"] = Flag(o.Paid), ["memberid"] = o.MemberId });
                });
            });

            app.MapGet("/res/all.html", (HttpContext c) => Ok(s.Packages().Select(p => new Dictionary<string, object>
            {
                ["resid"] = "level" + p.SceneId + "_" + p.Type, ["scene_id"] = p.SceneId, ["version"] = p.Version, ["scene_name"] = "Level" + p.SceneId,
                ["type"] = p.Type, ["file"] = c.Request.Scheme + "://" + c.Request.Host + "/res/file/" + Uri.EscapeDataString(p.FileName)
            }).ToList()));
            app.MapGet("/res/uptime.html", () =>
            {
                long newest = s.Packages().Select(p => p.Time).DefaultIfEmpty(0L).Max();
                return Ok(new Dictionary<string, object> { ["scene"] = newest, ["res"] = newest });
            });
            // The zips themselves; a Range header (resumed download) gets 206 with the rest.
            app.MapGet("/res/file/{name}", (string name) =>
            {
                string path = string.IsNullOrEmpty(s.PackagesDir) || name != Path.GetFileName(name) ? null : Path.GetFullPath(Path.Combine(s.PackagesDir, name));
                if (path == null || !name.EndsWith(".zip", StringComparison.OrdinalIgnoreCase) || !File.Exists(path)) return Results.NotFound();
                return Results.File(path, "application/zip", enableRangeProcessing: true);
            });

            app.MapFallback("{*path}", (HttpContext c) =>
            {
                c.Response.StatusCode = 404;
                c.Response.ContentType = "application/json; charset=utf-8";
                return c.Response.WriteAsync(JsonSerializer.Serialize(new Dictionary<string, object> { ["code"] = 404, ["msg"] = "not found", ["data"] = null }, JsonOptions));
            });
        }

        private static IResult Login(HttpContext c, Store s)
        {
            lock (s.Sync)
            {
                string type = Q(c, "type");
                Member m;
                if (type == "guest")
                {
                    string devid = Q(c, "devid");
                    if (devid == "") return Fail("缺少设备号");
                    m = s.FindBy(x => x.DeviceId == devid);
                    if (m == null)
                    {
                        m = s.NewMember();
                        m.Guest = true;
                        m.DeviceId = devid;
                        m.Nickname = "游客" + m.Id;
                    }
                }
                else if (type == "weixin")
                {
                    // The native WeChat sign-in hands its data on as k=v pairs; unionid (else openid) names the member.
                    string wechatId = Q(c, "unionid") != "" ? Q(c, "unionid") : Q(c, "openid");
                    if (wechatId == "") return Fail("微信登录信息不完整");
                    m = s.FindBy(x => x.WechatId == wechatId);
                    if (m == null)
                    {
                        m = s.NewMember();
                        m.WechatId = wechatId;
                        m.Nickname = "微信用户" + m.Id;
                    }
                    if (Q(c, "nickname") != "") m.Nickname = Q(c, "nickname");
                    if (Q(c, "headimgurl") != "") m.Avatar = Q(c, "headimgurl");
                    if (Q(c, "sex") != "") m.Sex = QInt(c, "sex");
                }
                else if (type == "mobile")
                {
                    string mobile = Q(c, "mobile");
                    if (!s.UseSmsCode(mobile, Q(c, "vcode"))) return Fail("验证码错误");
                    m = s.FindBy(x => x.Mobile == mobile);
                    if (m == null)
                    {
                        m = s.NewMember();
                        m.Mobile = mobile;
                        m.Nickname = mobile.Length > 7 ? mobile.Substring(0, 3) + "****" + mobile.Substring(mobile.Length - 4) : mobile;
                    }
                }
                else
                {
                    return Fail("不支持的登录方式");
                }
                s.Log(type + " login: member " + m.Id);
                return Ok(UserJson(m));
            }
        }

        private static IResult NewOrder(HttpContext c, Store s, string payType)
        {
            lock (s.Sync)
            {
                Member m = s.FindMember(QInt(c, "memberid"));
                if (m == null) return Fail("用户不存在");
                Order o = s.NewOrder(m, payType);
                if (payType == "alipay")
                {
                    string param = "out_trade_no=" + o.OutTradeNo + "&total_amount=" + o.Amount + "&subject=VIP";
                    return Ok(new Dictionary<string, object> { ["out_trade_no"] = o.OutTradeNo, ["response"] = param });
                }
                if (payType == "apple")
                {
                    return Ok(new Dictionary<string, object> { ["memberid"] = m.Id.ToString(), ["out_trade_no"] = o.OutTradeNo });
                }
                string prepayId = "wx" + Store.RandomHex(12), nonce = Store.RandomHex(16);
                int timestamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                string sign = "appid=YOUR_WECHAT_APP_ID&noncestr=" + nonce + "&package=Sign=WXPay&partnerid=YOUR_WECHAT_PARTNER_ID&prepayid=" + prepayId + "&timestamp=" + timestamp;
                return Ok(new Dictionary<string, object>
                {
                    ["appid"] = "YOUR_WECHAT_APP_ID", ["partnerid"] = "YOUR_WECHAT_PARTNER_ID", ["prepayid"] = prepayId, ["noncestr"] = nonce,
                    ["timestamp"] = timestamp, ["sign"] = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(sign))), ["total_fee"] = o.Amount,
                    ["out_trade_no"] = o.OutTradeNo, ["trade_type"] = "APP", ["body"] = "VIP"
                });
            }
        }

        private static Dictionary<string, object> UserJson(Member m)
        {
            return new Dictionary<string, object>
            {
                ["id"] = m.Id, ["nickname"] = m.Nickname, ["avatar"] = m.Avatar, ["token"] = m.Token, ["vip"] = Flag(m.Vip),
                ["share_discount"] = Flag(m.ShareDiscount), ["guest"] = Flag(m.Guest), ["sex"] = m.Sex, ["mobile"] = m.Mobile, ["medal"] = m.Medal,
                ["certification"] = m.Certification
            };
        }

        private static List<Dictionary<string, object>> LearnJson(Member m)
        {
            return m.Learn.OrderBy(l => l.Key).Select(l => new Dictionary<string, object> { ["course"] = l.Key, ["star"] = l.Value }).ToList();
        }

        /// <summary>Flags go out as 1/0, which JsonDataConverter.GetBool reads.</summary>
        private static int Flag(bool value)
        {
            return value ? 1 : 0;
        }

        private static IResult Locked(Store s, Func<IResult> answer)
        {
            lock (s.Sync) { return answer(); }
        }

        private static IResult Ok(object data)
        {
            return Json(new Dictionary<string, object> { ["code"] = 0, ["msg"] = "", ["data"] = data });
        }

        private static IResult Fail(string msg)
        {
            return Json(new Dictionary<string, object> { ["code"] = 1, ["msg"] = msg, ["data"] = null });
        }

        private static IResult Json(Dictionary<string, object> body)
        {
            return Results.Text(JsonSerializer.Serialize(body, JsonOptions), "application/json; charset=utf-8");
        }

        private static string Q(HttpContext c, string key)
        {
            return c.Request.Query[key].ToString().Trim();
        }

        private static int QInt(HttpContext c, string key)
        {
            int value;
            return int.TryParse(Q(c, key), out value) ? value : 0;
        }

        private static string Field(Dictionary<string, string> form, string key)
        {
            string value;
            return form.TryGetValue(key, out value) ? value : "";
        }

        /// <summary>The posted form, url-encoded or multipart (WWWForm may send either).</summary>
        private static async Task<Dictionary<string, string>> ReadForm(HttpContext c)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            if (c.Request.HasFormContentType)
            {
                foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> item in await c.Request.ReadFormAsync()) form[item.Key] = item.Value.ToString();
                return form;
            }
            using (StreamReader reader = new StreamReader(c.Request.Body, Encoding.UTF8))
            {
                foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> item in QueryHelpers.ParseQuery(await reader.ReadToEndAsync())) form[item.Key] = item.Value.ToString();
            }
            return form;
        }
    }
}
