// Stand-in for the online phone catalog (a realtime database that answers GET <base>/Mobile.json?auth=...).
// Serves its data file over HTTP on 127.0.0.1: GET /Mobile.json answers the file to a request that carries a
// sign-in token in its auth query, and 401 to one without; any other path is 404.
// Usage: CatalogServer PORT [FILE], FILE being Mobile.json beside it by default.
using System;
using System.IO;
using System.Net;
using System.Text;

public static class Program
{
    public static void Main(string[] args)
    {
        var file = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "Mobile.json");
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("catalog on http://127.0.0.1:" + args[0] + "/ from " + file);
        while (true)
        {
            var context = listener.GetContext();
            var found = context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath == "/Mobile.json";
            var signedIn = !string.IsNullOrEmpty(context.Request.QueryString["auth"]);
            var body = found && signedIn ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes("null");
            context.Response.StatusCode = !found ? 404 : signedIn ? 200 : 401;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
