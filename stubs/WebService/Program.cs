// Working replacement of the accounting back office, which can't be had here: the SOAP web service
// at https://api.delivery-service.example/webservice.asmx (only the operations the app calls) and the
// item images at https://images.example/Docs/<file>. It answers from accounts.json; uploaded
// invoices are appended to uploads.jsonl (or the file UPLOADS_FILE names). Start it with start.sh.
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Text.Json;
using ServiceReference1;
using SoapCore;

// Builds a Kestrel host that listens only on loopback port 443, using a certificate read from PEM
// files. It registers one WebService instance that every request shares and exposes it as a SOAP
// endpoint, next to a route that serves PNG files from Docs. Each operation first checks the
// account name, user and password against data read once at startup, and answers with a fault when
// they do not match.
var builder = WebApplication.CreateBuilder(args);
var root = builder.Environment.ContentRootPath;
builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, 443, l => l.UseHttps(
    X509Certificate2.CreateFromPemFile(Path.Combine(root, "cert.pem"), Path.Combine(root, "key.pem")))));
builder.Services.AddSoapCore();
builder.Services.AddSingleton(new WebService(Path.Combine(root, "accounts.json"),
    Environment.GetEnvironmentVariable("UPLOADS_FILE") ?? Path.Combine(root, "uploads.jsonl")));
var app = builder.Build();
((IApplicationBuilder)app).UseSoapEndpoint<WebService>("/webservice.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
app.MapGet("/Docs/{file}", (string file) =>
{
    var path = Path.Combine(root, "Docs", Path.GetFileName(file));
    return File.Exists(path) ? Results.File(path, "image/png") : Results.NotFound();
});
app.Run();

[ServiceContract(Namespace = "http://tempuri.org/")]
public interface IWebService
{
    [OperationContract(Action = "http://tempuri.org/getUsers")] User[] getUsers(string db, string user, string pass);
    [OperationContract(Action = "http://tempuri.org/getItems")] Item[] getItems(string db, string user, string pass);
    [OperationContract(Action = "http://tempuri.org/getCategories")] Category[] getCategories(string db, string user, string pass);
    [OperationContract(Action = "http://tempuri.org/getUnits")] Unit[] getUnits(string db, string user, string pass);
    [OperationContract(Action = "http://tempuri.org/getParameters")] Parameter[] getParameters(string db, string user, string pass);
    [OperationContract(Action = "http://tempuri.org/getCustomers")] Customer[] getCustomers(string db, string user, string pass);
    [OperationContract(Action = "http://tempuri.org/getLookups")] Lookups[] getLookups(string db, string user, string pass);
    [OperationContract(Action = "http://tempuri.org/getItemPrices")] ItemPrices[] getItemPrices(string db, string user, string pass);
    [OperationContract(Action = "http://tempuri.org/uploadInvoice")] bool uploadInvoice(string db, string user, string pass, SalesMaster sm, SalesDetail[] sd);
}

/// <summary>One account of the back office: its users and the data the app downloads.</summary>
public class Account
{
    public User[] Users { get; set; }
    public Item[] Items { get; set; }
    public Category[] Categories { get; set; }
    public Unit[] Units { get; set; }
    public Parameter[] Parameters { get; set; }
    public Customer[] Customers { get; set; }
    public Lookups[] Lookups { get; set; }
    public ItemPrices[] ItemPrices { get; set; }
}

public class WebService : IWebService
{
    readonly Dictionary<string, Account> accounts;
    readonly string uploads;

    public WebService(string data, string uploads)
    {
        accounts = JsonSerializer.Deserialize<Dictionary<string, Account>>(File.ReadAllText(data));
        this.uploads = uploads;
    }

    /// <summary>The account named, once its user and password are checked; anything else is a fault.</summary>
    Account Open(string db, string user, string pass)
    {
        if (db != null && accounts.TryGetValue(db, out var account) && account.Users.Any(u => u.UserName == user && u.Password == pass))
            return account;
        throw new FaultException("invalid account, user or password");
    }

    public User[] getUsers(string db, string user, string pass) => Open(db, user, pass).Users;
    public Item[] getItems(string db, string user, string pass) => Open(db, user, pass).Items;
    public Category[] getCategories(string db, string user, string pass) => Open(db, user, pass).Categories;
    public Unit[] getUnits(string db, string user, string pass) => Open(db, user, pass).Units;
    public Parameter[] getParameters(string db, string user, string pass) => Open(db, user, pass).Parameters;
    public Customer[] getCustomers(string db, string user, string pass) => Open(db, user, pass).Customers;
    public Lookups[] getLookups(string db, string user, string pass) => Open(db, user, pass).Lookups;
    public ItemPrices[] getItemPrices(string db, string user, string pass) => Open(db, user, pass).ItemPrices;

    public bool uploadInvoice(string db, string user, string pass, SalesMaster sm, SalesDetail[] sd)
    {
        Open(db, user, pass);
        lock (this)
            File.AppendAllText(uploads, JsonSerializer.Serialize(new { account = db, user, master = sm, lines = sd }) + "\n");
        return true;
    }
}
