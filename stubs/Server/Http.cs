// Stand-in for the game's HTTP servers (offer decision, offer report, time), on loopback.
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public static class Http
{
	public static string OfferCode;

	// Serves until the process ends: /offers/sfm37.php answers the offer code of the setting,
	// /offers/report.php answers OK, /time.php the current Unix seconds.
	public static void Start(int port, string offerCode)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		OfferCode = offerCode;
		Console.WriteLine("http: listening on 127.0.0.1:" + port + ", offer code " + offerCode);
		Task.Run(() => {
			while (true) {
				HttpListenerContext context = listener.GetContext();
				string path = context.Request.Url.AbsolutePath;
				Console.WriteLine("http: " + context.Request.Url.PathAndQuery);
				string body = null;
				if (path == "/offers/sfm37.php") {
					body = OfferCode;
				} else if (path == "/offers/report.php") {
					body = "OK";
				} else if (path == "/time.php") {
					body = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
				}
				context.Response.StatusCode = body == null ? 404 : 200;
				byte[] bytes = Encoding.UTF8.GetBytes(body ?? "not found");
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		});
	}
}
