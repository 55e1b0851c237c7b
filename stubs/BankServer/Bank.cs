// Stand-in for the bank's REST API (the real server cannot be had): an in-memory store seeded from
// seed.json, answering every path the app calls the way its callers read the reply.
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace BankServer;

/// <summary>What the bank would have sent by SMS; Code is the password or verification code in it.</summary>
public record Sms(string Phone, string Text, string Code)
{
    public override string ToString() => $"SMS to {Phone}: {Text}";
}

public static class Bank
{
    /// <summary>Every SMS sent since the last Start, oldest first (lock it while reading).</summary>
    public static readonly List<Sms> SentSms = new();

    // Reading the seed; Out writes the replies.
    internal static readonly JsonSerializerOptions Opts = new()
    {
        IncludeFields = true, PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip,
        AllowTrailingCommas = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };
    static readonly JsonSerializerOptions Out = new() { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>
    /// Builds the server, loads the seed (default: BankServerData/seed.json beside the program) into a
    /// fresh store, and returns once it listens (default: the Url of BankServerData/settings.json).
    /// Stop it with StopAsync/DisposeAsync.
    /// </summary>
    public static WebApplication Start(string? seedFile = null, string? url = null)
    {
        var dir = Path.Combine(AppContext.BaseDirectory, "BankServerData");
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.ClearProviders();
        builder.Configuration.AddJsonFile(Path.Combine(dir, "settings.json"), optional: false);
        var cfg = builder.Configuration;
        builder.WebHost.UseUrls(url ?? cfg["Url"] ?? "http://127.0.0.1:5187");
        var app = builder.Build();
        var store = new Store(seedFile ?? Path.Combine(dir, "seed.json"), cfg);
        lock (SentSms) SentSms.Clear();

        // Every path but the token and the password reset needs a token this server issued.
        app.Use(async (ctx, next) =>
        {
            var p = ctx.Request.Path.Value ?? "";
            if (!p.Equals("/token", StringComparison.OrdinalIgnoreCase) && !p.Equals("/resetToPhone", StringComparison.OrdinalIgnoreCase))
            {
                var a = ctx.Request.Headers.Authorization.ToString();
                bool ok;
                lock (store) ok = a.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) && store.Tokens.Contains(a[7..].Trim());
                if (!ok) { ctx.Response.StatusCode = 401; return; }
            }
            await next();
        });
        app.MapGet("/token", (HttpContext ctx) =>
        {
            var q = ctx.Request.Query;
            if (q["username"].ToString() != cfg["ApiUser"] || q["password"].ToString() != cfg["ApiPassword"])
                return Results.StatusCode(401);
            var t = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
            lock (store) store.Tokens.Add(t);
            return Results.Text(JsonSerializer.Serialize(t), "application/json");
        });
        foreach (var (path, h) in store.Handlers())
            app.MapPost(path, ctx => Reply(ctx, store, h));
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    static async Task Reply(HttpContext ctx, Store store, Func<JsonObject, object> h)
    {
        JsonObject b;
        try
        {
            var text = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            b = Lenient(JsonNode.Parse(text) as JsonObject);
        }
        catch (JsonException) { b = Lenient(null); }
        // A string is the raw text the callers compare ("1", "2", "0", a bare number); anything
        // else is JSON.
        string reply, type;
        try
        {
            lock (store)
            {
                var r = h(b);
                (reply, type) = r is string s ? (s, "text/plain") : (JsonSerializer.Serialize(r, Out), "application/json");
            }
        }
        catch (Exception e)
        {
            Console.WriteLine($"Bank stand-in: {ctx.Request.Path} failed: {e.Message}");
            ctx.Response.StatusCode = 500;
            return;
        }
        ctx.Response.ContentType = type + "; charset=utf-8";
        await ctx.Response.WriteAsync(reply);
    }

    // The body with its names looked up in any case (the first of names that differ in case only wins).
    static JsonObject Lenient(JsonObject? o)
    {
        var ci = new JsonObject(new JsonNodeOptions { PropertyNameCaseInsensitive = true });
        foreach (var (k, v) in o ?? new JsonObject())
            if (!ci.ContainsKey(k)) ci[k] = v?.DeepClone();
        return ci;
    }

    internal static void Send(string phone, string text, string code)
    {
        var sms = new Sms(phone, $"{text} {code}", code);
        lock (SentSms) SentSms.Add(sms);
        Console.WriteLine(sms);
    }
}

public class Customer
{
    public int ID, BranchID, Flag, verfied;
    public string? Name, EnName, EMAIL, NID, Phone, AccountNum, Password, Passport, POB, DOb, gender, regNum, IDCardNumber, socialStatus, motherName, address;
    public short? familyCount;
    public DateTime? lastLogin;
}

/// <summary>
/// One request or held product. Kind: issue (card, Tadawul card, Miza wallet, finance, SMS
/// subscription), recharge, replace, manage, transfer (MoneyGram). Status: 1 pending, 2 approved
/// (an approved issue is a held card / active wallet / subscription), 3 refused.
/// </summary>
public class Req
{
    public int ID, CustomerID, CardTypeID, Status = 1, DaysAgo;
    public string Kind = "issue";
    public int? ParentID, ServiceKind, ReasonID, BranchID;
    public double? Amount;
    public string? CardNo, Phone, Note, StatusText;
    public DateTime? Date;
    public JsonObject? Data;
}

public class Ticket
{
    public int ID, CustomerID, DaysAgo;
    public int? product, ReplyDaysAgo;
    public string? problemClass, Notes, Reply;
    public DateTime? Date, ReplyDate;
}

public class CardType { public int ID, Flag, State = 1; public string? Name; }
public class Service { public int ID; public string? Name; public int? Flag, sort, workYear, WorkingYearFlag; public bool Active = true; }
/// <summary>A service switch; a null ServiceKind, ServicePlatform or BranchID matches any value.</summary>
public class Switch { public int ServiceStatusID, ServiceNO; public int? ServiceKind, ServicePlatform, BranchID; public bool IsActive; }

class Store
{
    const string Pending = "قيد الإجراء", Approved = "تمت الموافقة", Refused = "تم رفض الطلب , راجع الفرع";
    public readonly HashSet<string> Tokens = new();
    readonly List<Customer> cust;
    readonly List<Req> reqs;
    readonly List<Ticket> tickets;
    readonly List<CardType> types;
    readonly List<Service> services;
    readonly List<Switch> switches;
    readonly List<string> problemClasses;
    readonly JsonArray branches, reasons, stopReasons, atms, notices;
    readonly double travelCap, financeCap;

    public Store(string file, IConfiguration cfg)
    {
        var root = JsonNode.Parse(File.ReadAllText(file), new JsonNodeOptions { PropertyNameCaseInsensitive = true },
            new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true })!.AsObject();
        List<T> L<T>(string k) => root[k]?.Deserialize<List<T>>(Bank.Opts) ?? new();
        JsonArray A(string k) => root[k] as JsonArray ?? new JsonArray();
        (cust, reqs, tickets, types, services, switches) = (L<Customer>("Customers"), L<Req>("Requests"), L<Ticket>("Tickets"),
            L<CardType>("CardTypes"), L<Service>("Services"), L<Switch>("ServiceSwitches"));
        problemClasses = L<string>("ProblemClasses");
        (branches, reasons, stopReasons, atms, notices) = (A("Branches"), A("Reasons"), A("StopReasons"), A("ATMs"), A("Notices"));
        travelCap = cfg.GetValue("TravelYearCap", 10000.0);
        financeCap = cfg.GetValue("FinanceCap", 3000.0);
        foreach (var r in reqs) (r.Date, r.BranchID) = (r.Date ?? DateTime.Now.AddDays(-r.DaysAgo), r.BranchID ?? C(r.CustomerID)?.BranchID);
        foreach (var t in tickets)
        {
            t.Date ??= DateTime.Now.AddDays(-t.DaysAgo);
            if (t.Reply != null) t.ReplyDate ??= DateTime.Now.AddDays(-(t.ReplyDaysAgo ?? 0));
        }
    }

    // ---- reading the request body ----
    static double? N(JsonObject b, string k)
    {
        if (b[k] is not JsonValue v) return null;
        if (v.TryGetValue(out double d)) return d;
        return v.TryGetValue(out string? s) && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : null;
    }
    static int I(JsonObject b, string k) => (int)(N(b, k) ?? 0);
    static string? S(JsonObject? b, string k)
    {
        if (b?[k] is not JsonValue v) return null;
        var s = v.TryGetValue(out string? t) ? t : v.ToJsonString();
        return string.IsNullOrWhiteSpace(s) ? null : s.Trim();
    }
    static bool Eq(string? a, string? b) => a != null && b != null && a.Trim() == b.Trim();
    static object? Num(double? d) => d is double v && v == Math.Floor(v) && Math.Abs(v) < 1e15 ? (long)v : d;

    // ---- the store ----
    Customer? C(int id) => cust.Find(c => c.ID == id);
    string Branch(int id) => branches.OfType<JsonObject>().FirstOrDefault(x => I(x, "id") == id) is { } o ? S(o, "name") ?? "" : "";
    string TypeName(int t) => types.Find(x => x.ID == t)?.Name ?? "";
    IEnumerable<Req> Of(int c, int t, string kind) => reqs
        .Where(r => r.CustomerID == c && r.CardTypeID == t && r.Kind == kind && r.Status != 3)
        .OrderByDescending(r => r.Status).ThenByDescending(r => r.Date);
    IEnumerable<Req> Held(int c, int t) => Of(c, t, "issue").Where(r => r.Status == 2);
    IEnumerable<Req> Pend(int c, int t, string kind) => Of(c, t, kind).Where(r => r.Status == 1);
    double RechargedThisYear(int c, int t) =>
        Of(c, t, "recharge").Where(r => r.Date?.Year == DateTime.Now.Year).Sum(r => r.Amount ?? 0);
    int Cap(int c, int t) => t == 1 && RechargedThisYear(c, t) >= travelCap ? 1 : 0;
    int State(int t) => types.Find(x => x.ID == t)?.State ?? 0;

    object Add(JsonObject b, int t, string kind, int? customer = null)
    {
        var c = C(customer ?? I(b, "CustomerID"));
        if (c == null || t == 0) return "0";
        // 2: the same request is pending already (for an issue: also when the product is held).
        bool dup(Req r) => t is 7 or 8 ? r.Status == 1 : r.Kind == kind && (kind == "issue" || r.Status == 1);
        if (reqs.Any(r => r.CustomerID == c.ID && r.CardTypeID == t && r.Status != 3 && dup(r))) return "2";
        if (t == 7 && Of(c.ID, 7, "issue").Concat(Of(c.ID, 7, "recharge")).Sum(r => r.Amount ?? 0) >= financeCap) return "2";
        reqs.Add(new Req
        {
            ID = reqs.Count == 0 ? 1 : reqs.Max(r => r.ID) + 1, CustomerID = c.ID, CardTypeID = t, Kind = kind, Date = DateTime.Now,
            Amount = N(b, "amount"), CardNo = S(b, "cardNo") ?? S(b, "PAN_No"),
            Phone = S(b, "PhoneNumber") ?? S(b, "OtherPhone") ?? S(b, "SenderPhone") ?? S(b, "Phone"),
            BranchID = I(b, "BranchID") is int br && br != 0 ? br : c.BranchID,
            ServiceKind = (int?)N(b, "ServiceKind"), ReasonID = (int?)(N(b, "ReasonID") ?? N(b, "ReasonWhyID")),
            Note = S(b, "Note") ?? S(b, "Notes"), Data = b,
            ParentID = kind == "issue" ? null : (int?)N(b, "TadawulIssuanceID") ?? Held(c.ID, t).FirstOrDefault()?.ID,
        });
        return "1";
    }

    // ---- reply rows, named as the app's model classes name their properties ----
    static string Code(Req r) => $"{r.Date:yy}{r.CardTypeID:D2}{r.ID:D6}";
    static string StatusText(Req r) => r.Status switch { 2 => Approved, 3 => r.StatusText ?? Refused, _ => r.StatusText ?? Pending };
    string Title(Req r) => r.Kind switch
    {
        "recharge" => "طلب شحن ",
        "replace" => "طلب بدل فاقد ",
        "transfer" => "طلب ",
        "manage" => r.ServiceKind switch { 1 => "طلب تفعيل ", 2 => "طلب إيقاف ", _ => "طلب إيقاف مؤقت " },
        _ => r.CardTypeID is 7 or 10 or 15 ? "طلب اشتراك في " : "طلب إصدار ",
    } + TypeName(r.CardTypeID);

    Dictionary<string, object?> Row(Req r, string id, string status, string amount, params (string, object?)[] more)
    {
        var d = new Dictionary<string, object?>
        {
            [id] = r.ID, ["CustomerID"] = r.CustomerID, ["CardTypeID"] = r.CardTypeID, ["BranchID"] = r.BranchID,
            ["RequestDate"] = r.Date, [amount] = Num(r.Amount ?? 0), ["cardNo"] = r.CardNo, ["reqcode"] = Code(r),
            ["RequestCode"] = Code(r), [status] = r.Status, ["Note"] = r.Note, ["Flag"] = 1,
        };
        foreach (var (k, v) in more) d[k] = v;
        return d;
    }
    (string, object?)[] Who(Req r) => C(r.CustomerID) is { } c
        ? new (string, object?)[] { ("Name", c.Name), ("NID", c.NID), ("Phone", c.Phone), ("AccountNum", c.AccountNum), ("EnName", c.EnName) }
        : Array.Empty<(string, object?)>();
    object Card(Req r) => Row(r, "CardIssuanceID", "ReplaySatus", "amount",
        Who(r).Concat(new (string, object?)[] { ("CardName", TypeName(r.CardTypeID)), ("Replay", StatusText(r)), ("seq", r.ID) }).ToArray());
    object Tadawul(Req r) => Row(r, "TadawulIssuanceID", "ReplayStatus", "amount", ("PAN_No", r.CardNo), ("Seq", r.ID), ("YearOrder", r.Date?.Year));
    object Miza(Req r) => Row(r, "MizaSubscribeID", "ReplyStatus", "Amount",
        Who(r).Concat(new (string, object?)[] { ("PhoneNumber", r.Phone), ("City", S(r.Data, "City")), ("Address", S(r.Data, "Address")),
            ("EMAIL", C(r.CustomerID)?.EMAIL), ("Seq", r.ID), ("YearOrder", r.Date?.Year) }).ToArray());
    object ListRow(Req r) => Row(r, "id", "ReplayState", "amount", ("amount", Num(r.Amount is double a ? Math.Round(a) : null)), ("RequestID", Code(r)),
        ("RequestTitle", Title(r)), ("ReplayStateDesc", StatusText(r)), ("CardTypeName", TypeName(r.CardTypeID)), ("Title", TypeName(r.CardTypeID)),
        ("operation", r.Kind switch { "recharge" => 2, "replace" => 3, "manage" => 4, _ => 1 }));
    object TicketRow(Ticket t)
    {
        // problemClass is the category numbered from 1, in the order of ProblemClasses.
        var cls = int.TryParse(t.problemClass, out var i) && i >= 1 && i <= problemClasses.Count ? problemClasses[i - 1] : t.problemClass;
        return new
        {
            t.ID, customerID = t.CustomerID, Problem = string.Join(" - ", new[] { TypeName(t.product ?? 0), cls }.Where(x => !string.IsNullOrEmpty(x))), t.Notes,
            CreateDateIssuance = t.Date, CreateDate = t.Date, States = t.Reply != null, Msg = t.Reply, createdDateHistory = t.ReplyDate,
            t.product, t.problemClass,
        };
    }
    object User(Customer c) => new
    {
        c.ID, UpdateStatus = (int?)null, c.Name, c.EMAIL, c.NID, c.Phone, c.AccountNum, c.EnName, PassportNum = c.Passport,
        branch = Branch(c.BranchID), c.BranchID, c.Flag, c.verfied, c.lastLogin, c.familyCount, c.POB, c.gender, c.regNum,
        c.IDCardNumber, c.socialStatus, c.DOb, c.motherName, c.address,
    };

    static string NewPassword()
    {
        const string abc = "abcdefghjkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        while (true)
        {
            var p = new string(Enumerable.Range(0, 8).Select(_ => abc[RandomNumberGenerator.GetInt32(abc.Length)]).ToArray());
            if (p.Any(char.IsDigit) && p.Any(char.IsLetter)) return p;
        }
    }
    static object Code6(JsonObject b)
    {
        var phone = S(b, "Phone");
        if (phone == null) return "1";
        var code = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
        Bank.Send(phone, "رمز التحقق الخاص بك:", code);
        return JsonValue.Create(code);
    }

    public Dictionary<string, Func<JsonObject, object>> Handlers()
    {
        int Cu(JsonObject b) => I(b, "CustomerID");
        int Ty(JsonObject b, int dflt = 0) => I(b, "CardTypeID") is int t && t != 0 ? t : dflt;
        return new(StringComparer.OrdinalIgnoreCase)
        {
            // ---- sign-in and shell ----
            ["/LoginV2"] = b =>
            {
                var c = cust.Find(x => Eq(x.Phone, S(b, "EMAIL")) && x.Password != null && x.Password == S(b, "PassportNum"));
                if (c == null) return "1";
                c.lastLogin = DateTime.Now;
                return new[] { User(c) };
            },
            ["/resetToPhone"] = b =>
            {
                var m = cust.Where(c => Eq(c.Phone, S(b, "Phone")) && Eq(c.NID, S(b, "NID")) && Eq(c.AccountNum, S(b, "AccountNum"))).ToList();
                if (m.Count != 1) return "0";
                m[0].Password = NewPassword();
                m[0].verfied = 0; // must set a new password at the next sign-in
                Bank.Send(m[0].Phone!, "كلمة المرور الجديدة لحسابك في برابطية:", m[0].Password!);
                return "1";
            },
            ["/ChangePassword"] = b =>
            {
                var c = C(I(b, "ID"));
                var p = S(b, "PassportNum");
                if (c == null || p == null) return "0";
                (c.Password, c.Flag, c.verfied) = (p, 4, 1);
                return "1";
            },
            ["/ApiMessage"] = b => notices,
            ["/CustomerListCard"] = b => reqs.Where(r => r.CustomerID == I(b, "id")).OrderByDescending(r => r.Date).Select(ListRow).ToList(),
            ["/CustomerListByCardTypID"] = b => reqs.Where(r => r.CustomerID == Cu(b) && (Ty(b) == 0 || r.CardTypeID == Ty(b)))
                .OrderByDescending(r => r.Date).Select(ListRow).ToList(),
            ["/CardManagementInfo"] = b => C(I(b, "ID")) is { } c
                ? new[] { new { c.ID, c.BranchID, c.Name, c.NID, c.AccountNum, c.Phone } } : Array.Empty<object>(),

            // ---- service switches ----
            ["/CheckService"] = b => services.Where(s => s.ID == I(b, "ID") && s.Active)
                .Select(s => new { s.ID, s.Name, s.Flag, s.sort, s.workYear, s.WorkingYearFlag }).ToList(),
            ["/CheckServiceIFActive"] = b =>
            {
                int no = I(b, "ServiceNO"), k = I(b, "ServiceKind"), p = I(b, "ServicePlatform"), br = I(b, "BranchID");
                return switches.Where(s => s.ServiceNO == no && (s.ServiceKind ?? k) == k && (s.ServicePlatform ?? p) == p && (s.BranchID ?? br) == br)
                    .OrderByDescending(s => (s.BranchID != null ? 4 : 0) + (s.ServiceKind != null ? 2 : 0) + (s.ServicePlatform != null ? 1 : 0))
                    .Take(1).Select(s => new { s.ServiceStatusID, ServiceNO = no, ServiceKind = k, ServicePlatform = p, s.IsActive, s.BranchID }).ToList();
            },

            // ---- cards: local 2, family 3, travel 1 ----
            ["/CardIssuanceCheck"] = b => Of(Cu(b), Ty(b), "issue").Select(Card).ToList(),
            ["/RechargeCardCheck"] = b => Pend(Cu(b), Ty(b), "recharge").Select(Card).ToList(),
            ["/CardIssuanceBYCustomerID"] = b => Of(Cu(b), Ty(b), "issue").Select(Card).ToList(),
            ["/VisaCardIssuanceCheck"] = b => Of(Cu(b), Ty(b, 1), "issue").Select(Card).ToList(),
            ["/CardFamilyTravelCheck"] = b => State(I(b, "cardNo")).ToString(),
            ["/RechargeFamilyTravelCheck"] = b =>
            {
                int c = Cu(b), t = I(b, "cardNo");
                return new[] { new { chkIssuance = Held(c, t).Any() ? 1 : 0, chkRecharge = Cap(c, t), CardTypeState = State(t) } };
            },
            ["/CardVisaCheck"] = b =>
            {
                int c = Cu(b), t = Ty(b, 1);
                var r = Of(c, t, "issue").FirstOrDefault();
                return new[] { new { CardIssuanceID = r?.ID ?? 0, CustomerID = c, CardTypeID = t, ReplaySatus = r?.Status ?? 0 } };
            },
            ["/RechargeVisaChek"] = RechargeVisa,
            ["/RechargeVisaCheck"] = RechargeVisa,
            ["/TravelCheckIfRequest"] = b => Pend(Cu(b), Ty(b, 1), "recharge").Select(r => Row(r, "ID", "ReplayStatus", "Amount",
                ("CardIssuanceID", r.ParentID), ("seq", r.ID))).ToList(),

            // ---- replacement ----
            ["/ReasonSelect"] = b => reasons.Where(x => x is JsonObject o && I(o, "CardTypeId") == I(b, "CardTypeId")).ToList(),
            ["/ReplacementCheckIfHaveCard"] = b => Held(Cu(b), Ty(b)).Select(Card).ToList(),
            ["/ReplacementCheck"] = b => Pend(Cu(b), Ty(b), "replace").Select(Card).ToList(),
            ["/Replacement"] = b => Held(Cu(b), I(b, "CardType")).Any() ? "1" : "0",
            ["/ReplacementInsert"] = b => Add(b, Ty(b), "replace"),

            // ---- issuance and recharge requests (1 stored, 2 already pending) ----
            ["/CardIssuanceLocal"] = b => Add(b, 2, "issue"),
            ["/RechargeCardLocal"] = b => Add(b, 2, "recharge"),
            ["/CardVisaTravel"] = b => Add(b, 1, "issue"),
            ["/RechargeCardVisaTravel"] = b => Add(b, 1, "recharge"),
            ["/CardIssuanceFamily"] = b => Add(b, 3, "issue"),
            ["/RechargeCardFamily"] = b => Add(b, 3, "recharge"),
            ["/MizaInsert"] = b => Add(b, 10, "issue"),
            ["/MizaRecharge"] = b => Add(b, 10, "recharge"),
            ["/TadawulInsert"] = b => Add(b, 9, "issue"),
            // A recharge names the card it is for: one the customer holds.
            ["/TadawulRecharge"] = b => Held(Cu(b), 9).Any(r => r.ID == I(b, "TadawulIssuanceID")) ? Add(b, 9, "recharge") : "0",
            ["/MoneyGramInsertByBranch"] = b => Add(b, 8, "transfer"),
            ["/GiftCardInsert"] = b => Add(b, 7, "issue"),
            ["/GiftRechargeCard"] = b => Add(b, 7, "recharge"),
            ["/SMSOrderInsert"] = b => Add(b, 15, "issue"),

            // ---- card management (1, 2, 9) ----
            ["/TadawulCheckIfHadWallet"] = b => Held(Cu(b), 9).Select(Tadawul).ToList(),
            ["/CardManagementCheck"] = b => Pend(Cu(b), Ty(b), "manage").Select(r => Row(r, "CardManagementID", "ReplyStatus", "amount",
                ("ServiceKind", r.ServiceKind), ("ReasonID", r.ReasonID), ("Platform", 2), ("seq", r.ID), ("YearOrder", r.Date?.Year))).ToList(),
            ["/CardTypeSelect"] = b => types.Where(t => I(b, "ID") == -1 ? t.Flag == 1 : t.ID == I(b, "ID"))
                .Select(t => new { t.ID, t.Name, t.Flag }).ToList(),
            ["/ReasonToStopCard"] = b => stopReasons.Where(x => x is JsonObject o && I(o, "CardTypeID") == I(b, "CardTypeID")).ToList(),
            ["/SendSMSVerificationCard"] = Code6,
            ["/CardManagementInsert"] = b => Add(b, Ty(b), "manage", I(b, "ID")),

            // ---- Miza 10, Tadawul 9, finance 7 ----
            ["/MizaCheck"] = b => Of(Cu(b), 10, "issue").Select(Miza).ToList(),
            ["/MizaCheckIfHadWallet"] = b => Held(Cu(b), 10).Select(Miza).ToList(),
            ["/MizaCheckMa3ak"] = b => Held(Cu(b), 10).Select(Miza).ToList(),
            ["/MizaTopUpCheck"] = b => Pend(Cu(b), 10, "recharge").Select(r => Row(r, "MizaTopUpID", "ReplyStatus", "Amount",
                Who(r).Concat(new (string, object?)[] { ("MizaSubscribeID", r.ParentID), ("PhoneNumber", r.Phone), ("Seq", r.ID) }).ToArray())).ToList(),
            ["/TadawulCheck"] = b => Of(Cu(b), 9, "issue").Select(Tadawul).ToList(),
            ["/TadawulRechargeCheck"] = b => Pend(Cu(b), 9, "recharge").Select(r => Row(r, "ID", "ReplayStatus", "amount",
                Who(r).Append(("seq", (object?)r.ID)).ToArray())).ToList(),
            ["/LocalCheck"] = b => Held(Cu(b), 2).Select(Card).ToList(),
            // The customer's finance: one row whose Amount is what he was granted, up to the
            // allowance (3000 = used up).
            ["/CkeckZenriliaMa3ak"] = b =>
            {
                var g = Of(Cu(b), 7, "issue").Concat(Of(Cu(b), 7, "recharge")).OrderBy(r => r.ID).ToList();
                if (g.Count == 0) return Array.Empty<object>();
                return new[] { Row(g[0], "Gift_CardIssuanceID", "ReplayStatus", "Amount",
                    Who(g[0]).Concat(new (string, object?)[] { ("Amount", Num(Math.Min(g.Sum(r => r.Amount ?? 0), financeCap))),
                        ("ReplayStatus", g.Max(r => r.Status)), ("IssueCardTypeID", (int?)N(g[0].Data ?? new JsonObject(), "IssueCardTypeID")) }).ToArray()) };
            },

            // ---- MoneyGram 8, SMS banking (service 11, requests of type 15), support, ATMs ----
            ["/MoneyGramCheck"] = b => Pend(Cu(b), 8, "transfer").Select(r => Row(r, "MoneyGramID", "ReplyStatus", "Amount")).ToList(),
            ["/BranchSelect"] = b => branches,
            ["/SMSOrderCheckIFThere"] = b => Held(Cu(b), 15).Select(SmsRow).ToList(),
            ["/SMSOrderOnlyOne"] = b => Pend(Cu(b), 15, "issue").Select(SmsRow).ToList(),
            ["/SendSMSVerification"] = Code6,
            ["/TicketInsert"] = b =>
            {
                var c = C(Cu(b));
                if (c == null || S(b, "Notes") == null) return "0";
                tickets.Add(new Ticket
                {
                    ID = tickets.Count == 0 ? 1 : tickets.Max(t => t.ID) + 1, CustomerID = c.ID, product = (int?)N(b, "product"),
                    problemClass = S(b, "problemClass"), Notes = S(b, "Notes"), Date = DateTime.Now,
                });
                return "1";
            },
            ["/TicketHistoryByCustomer"] = b => tickets.Where(t => t.CustomerID == Cu(b)).OrderByDescending(t => t.Date).Select(TicketRow).ToList(),
            ["/TicketIssuanceByCustomer"] = b => tickets.Where(t => t.CustomerID == Cu(b)).OrderByDescending(t => t.Date).Select(TicketRow).ToList(),
            ["/ATMLocationSelect"] = b => atms,
        };
    }

    object RechargeVisa(JsonObject b)
    {
        int c = I(b, "CustomerID"), t = I(b, "CardTypeID") is int x && x != 0 ? x : 1;
        return new[] { new { chkIssuance = Held(c, t).Any() ? 1 : 0, chkRecharge = Cap(c, t), CardTypeState = State(t), RechargeAmount = Num(RechargedThisYear(c, t)) } };
    }
    object SmsRow(Req r) => Row(r, "ID", "ReplyStatus", "amount", ("OtherPhone", r.Phone), ("Phone", C(r.CustomerID)?.Phone));
}
