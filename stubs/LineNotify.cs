// Stand-in for the LINE Notify API (https://notify-api.line.me/api/notify), which has closed and can't be reached here.
// Start: dotnet run stubs/LineNotify.cs -- TOKEN PORT
using System.Net;
using System.Text;
using System.Web;

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{args[1]}/api/notify/");
listener.Start();
Console.WriteLine($"LINE Notify stand-in listening on http://127.0.0.1:{args[1]}/api/notify");
while (true)
{
    var context = listener.GetContext();
    var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
    // Messages over 1000 characters are accepted here, unlike LINE Notify, which rejects them.
    var (status, message) = context.Request.Headers["Authorization"] != "Bearer " + args[0] ? (401, "Invalid access token")
        : string.IsNullOrEmpty(form["message"]) ? (400, "message: must not be empty")
        : (200, "ok");
    if (status == 200) Console.WriteLine(form["message"]);
    var body = Encoding.UTF8.GetBytes($"{{\"status\":{status},\"message\":\"{message}\"}}");
    context.Response.StatusCode = status;
    context.Response.OutputStream.Write(body);
    context.Response.Close();
}
