/*
 * Checks the store price table, the push-registration upload, the handling of notification URLs
 * and the analytics logging. It uses the recorded product catalogue, a local HTTP listener and
 * captured console output. Prices are filled from IAP products by id after one frame. The push
 * test reserves a free port, points the registration host at it, and reads the single request the
 * script sends.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Prime31;
using UnityEngine;
using Xunit;

public class ServiceTests : SceneTest
{
	static IAPProduct Product(string id, string price, string currency)
	{
		return new IAPProduct { productId = id, price = price, currencyCode = currency };
	}

	[Fact]
	public void StorePricesFilledByProductId()
	{
		// Only movepack 2 and coinpack 1 are offered, so four of the six slots stay null. Coinpack
		// 1 fills slot 0 and movepack 2 fills slot 4.
		IAP.catalogue.Add(Product(GameConstants.IAP_MOVEPACK_2, "79", "INR"));
		IAP.catalogue.Add(Product(GameConstants.IAP_COINPACK_1, "19", "INR"));
		Make<G2WIAPHelper>("IAP");
		EngineLoop.Frame();
		Assert.Equal(new[] { "19", null, null, null, "79", null }, G2WIAPHelper.DynamicPrices);

		Reset();
		// A coinpack 3 price shows as the currency code followed by the price, "EUR2.49", in slot
		// 2.
		IAP.catalogue.Add(Product(GameConstants.IAP_COINPACK_3, "2.49", "EUR"));
		Make<G2WIAPHelper>("IAP");
		EngineLoop.Frame();
		Assert.Equal("EUR2.49", G2WIAPHelper.DynamicPrices[2]);

		// A query that matches no product keeps the prices.
		Reset();
		// Reset does not clear DynamicPrices, so the EUR value from the previous case is expected
		// to remain.
		IAP.catalogue.Add(Product("other", "1", "USD"));
		Make<G2WIAPHelper>("IAP");
		EngineLoop.Frame();
		Assert.Equal("EUR2.49", G2WIAPHelper.DynamicPrices[2]);
	}

	[Fact]
	public void PushRegistrationIsSentAndNotificationOpensItsUrlOnce()
	{
		// Binding to port 0 lets the OS pick a free port; stopping the listener releases that port
		// for the HttpListener.
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		var server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		// The background task serves one request and reports its method, raw URL and body, so the
		// test can compare the whole upload.
		Task<string> received = Task.Run(() =>
		{
			HttpListenerContext context = server.GetContext();
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			context.Response.Close();
			return context.Request.HttpMethod + " " + context.Request.RawUrl + " " + body;
		});

		G2WPNSAndroid push = Make<G2WPNSAndroid>("PNS");
		Set(push, "host", "127.0.0.1:" + port + "/android_devices/add");
		// The first frame is expected to log "Register Failed: ".
		string log = Capture(() => EngineLoop.Frame());
		Assert.Contains("Register Failed: ", log);

		// Focus lost twice still leaves one handler: the id is sent once.
		EngineLoop.Focus(false);
		EngineLoop.Focus(false);
		// "a b&c" checks encoding: the space becomes + and & becomes %26. The same query is
		// expected both in the URL and as the body.
		string registered = Capture(() => GoogleCloudMessagingManager.registrationSucceededEvent("a b&c"));
		Assert.Single(Regex.Matches(registered, "Registration Recieved"));
		EngineLoop.Frame();
		string query = "?registration_id=a+b%26c&app_id=112&app_version=1.4&apns_env=production";
		// Waits up to ten seconds for the upload before checking it.
		Assert.True(received.Wait(10000));
		Assert.Equal("POST /android_devices/add" + query + " " + query, received.Result);
		server.Stop();

		var note = new Dictionary<string, object> { { "badge", "2" }, { "message", "hi" }, { "open_url", "http://open.example/1" } };
		// A second notification with a new URL opens nothing more; only the first URL is opened.
		GoogleCloudMessagingManager.notificationReceivedEvent(note);
		note["open_url"] = "http://open.example/2";
		GoogleCloudMessagingManager.notificationReceivedEvent(note);
		Assert.Equal(new[] { "http://open.example/1" }, Application.openedURLs);
	}

	[Fact]
	public void AnalyticsHitsCarryWhatTheScriptsGive()
	{
		// Missing arguments default as the log shows: LogEvent with only a category logs "Tapped",
		// an empty label and 0.
		string log = Capture(() =>
		{
			G2WGAHelper.StartSession();
			G2WGAHelper.LogEvent("Menu");
			G2WGAHelper.LogEvent("Store", "Bought", "Pack 1", 3);
			G2WGAHelper.LogScreen("Chapter 2");
			G2WGAHelper.LogTiming("Load", 120, "Chapter", "2");
			G2WGAHelper.LogRichEvent("purchase", "level", "3", "mode", "hard");
		});
		Assert.Contains("GA session started", log);
		Assert.Contains("GA event: Menu / Tapped /  / 0", log);
		Assert.Contains("GA event: Store / Bought / Pack 1 / 3", log);
		Assert.Contains("GA screen: Chapter 2", log);
		Assert.Contains("GA timing: Load / 120 / Chapter / 2", log);
		Assert.Contains("AppsFlyer event: purchase {level:3, mode:hard}", log);
	}
}
