// Stands in for the Welreno store server: serves a catalogue folder (catalogue.json + media files) over HTTP.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

public class StoreServer : IDisposable
{
    private const string Api = "WelrenoHelper/android/";
    private readonly string folder;
    private readonly HttpListener listener = new HttpListener();

    public string Prefix { get; }

    public StoreServer(string catalogueFolder, string prefix)
    {
        folder = Path.GetFullPath(catalogueFolder);
        Prefix = prefix;
        listener.Prefixes.Add(prefix);
    }

    public void Start()
    {
        listener.Start();
        Task.Run(Loop);
    }

    public void Dispose()
    {
        if (listener.IsListening) listener.Stop();
        listener.Close();
    }

    private async Task Loop()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Handle(context));
        }
    }

    private async Task Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        HttpListenerResponse response = context.Response;
        int status = 500;
        try
        {
            // The path without its leading '/', tolerating URL.cs's trailing space ("%20").
            string path = Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/').Trim();
            JsonNode catalogue = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "catalogue.json")));
            JsonNode delay = catalogue["delay"]?[path + Uri.UnescapeDataString(request.Url.Query)];
            if (delay != null) await Task.Delay(TimeSpan.FromSeconds(delay.GetValue<double>()));
            if (catalogue["fail"]?[path + Uri.UnescapeDataString(request.Url.Query)] != null) throw new IOException("the catalogue fails " + path);
            status = path.StartsWith("media/") ? await SendFile(request, response, path.Substring(6))
                : Answer(catalogue, path, request.QueryString["packageName"], response);
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
            try { response.StatusCode = 500; } catch (Exception) { }
        }
        finally
        {
            Console.WriteLine(request.HttpMethod + " " + request.RawUrl + " -> " + status);
            try { response.Close(); } catch (Exception) { }
        }
    }

    // The JSON answers of WelrenoHelper/android/...; the named key always comes first.
    private int Answer(JsonNode catalogue, string path, string packageName, HttpListenerResponse response)
    {
        if (!path.StartsWith(Api)) return NotFound(response);
        string call = path.Substring(Api.Length);
        JsonNode packages = catalogue["packages"];
        JsonObject answer;
        if (call == "vrHomeApps")
        {
            JsonArray list = new JsonArray();
            foreach (JsonNode name in catalogue["home"]?.AsArray() ?? new JsonArray())
                list.Add(new JsonObject { ["package_name"] = name.ToString(), ["name"] = packages?[name.ToString()]?["name"]?.DeepClone() ?? name.ToString() });
            answer = new JsonObject { ["vrHomeApps"] = list };
        }
        else if (call == "vrEssenceApps.php")
            answer = new JsonObject { ["vrAppUrl"] = catalogue["essence"]?.DeepClone() ?? new JsonArray() };
        else if (call == "vrApps")
        {
            JsonArray list = new JsonArray();
            foreach (JsonNode name in catalogue["apps"]?.AsArray() ?? new JsonArray())
                list.Add(new JsonObject { ["package_name"] = name.ToString() });
            answer = new JsonObject { ["vrAppUrl"] = list };
        }
        else if (call == "vrAppLogo.php" || call == "vrScreenshort.php" || call == "vrAppDetail.php" || call == "vrAppUrl.php")
            answer = PackageAnswer(call, packageName == null ? null : packages?[packageName]);
        else
            return NotFound(response);
        return Send(response, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(answer.ToJsonString()));
    }

    private JsonObject PackageAnswer(string call, JsonNode package)
    {
        if (package == null) return Error("no such package");
        JsonObject item;
        string field = call == "vrAppLogo.php" ? "logo" : call == "vrScreenshort.php" ? "screenshot" : "file";
        if (package[field] == null) return Error("package has no " + field);
        if (call == "vrAppLogo.php")
            item = new JsonObject { ["pic_vr"] = package["logo"].DeepClone() };
        else if (call == "vrScreenshort.php")
            item = new JsonObject { ["pic"] = package["screenshot"].DeepClone() };
        else if (call == "vrAppUrl.php")
            item = new JsonObject { ["file_name"] = Path.GetFileName(package["file"].ToString()) };
        else
        {
            FileInfo apk = new FileInfo(Path.Combine(folder, package["file"].ToString()));
            item = new JsonObject
            {
                ["name"] = package["name"]?.DeepClone(),
                ["star"] = package["star"]?.DeepClone(),
                ["file_size"] = apk.Exists ? apk.Length : 0,
                ["desc"] = package["desc"]?.DeepClone(),
            };
        }
        return new JsonObject { [call.Substring(0, call.Length - 4)] = new JsonArray(item) };
    }

    private static JsonObject Error(string text) => new JsonObject { ["error"] = text };

    // A file of the catalogue folder; "Range: bytes=N-" (or N-M) gives 206 Partial Content.
    private async Task<int> SendFile(HttpListenerRequest request, HttpListenerResponse response, string relative)
    {
        string file = Path.GetFullPath(Path.Combine(folder, relative));
        if (!file.StartsWith(folder + Path.DirectorySeparatorChar) || !File.Exists(file)) return NotFound(response);
        using FileStream stream = File.OpenRead(file);
        long length = stream.Length, start = 0, end = length - 1;
        int status = 200;
        Match range = Regex.Match(request.Headers["Range"] ?? "", @"^bytes=(\d+)-(\d*)$");
        if (range.Success)
        {
            start = long.Parse(range.Groups[1].Value);
            if (range.Groups[2].Value != "") end = Math.Min(end, long.Parse(range.Groups[2].Value));
            if (start >= length || start > end)
            {
                response.AddHeader("Content-Range", "bytes */" + length);
                return Send(response, 416, "text/plain", Array.Empty<byte>());
            }
            status = 206;
            response.AddHeader("Content-Range", "bytes " + start + "-" + end + "/" + length);
        }
        response.StatusCode = status;
        response.ContentType = Path.GetExtension(file).ToLowerInvariant() switch
        {
            ".png" => "image/png",
            ".jpg" or ".jpeg" => "image/jpeg",
            ".apk" => "application/vnd.android.package-archive",
            _ => "application/octet-stream",
        };
        response.AddHeader("Accept-Ranges", "bytes");
        response.ContentLength64 = end - start + 1;
        stream.Position = start;
        byte[] buffer = new byte[81920];
        for (long left = end - start + 1; left > 0;)
        {
            int read = await stream.ReadAsync(buffer, 0, (int)Math.Min(buffer.Length, left));
            if (read == 0) break;
            await response.OutputStream.WriteAsync(buffer, 0, read);
            left -= read;
        }
        return status;
    }

    private static int NotFound(HttpListenerResponse response) =>
        Send(response, 404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("not found"));

    private static int Send(HttpListenerResponse response, int status, string contentType, byte[] body)
    {
        response.StatusCode = status;
        response.ContentType = contentType;
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        return status;
    }
}
