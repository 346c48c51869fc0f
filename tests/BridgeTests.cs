/*
 * Tests the link between the game and the native side: one OsAdapter survives scene loads and
 * extra copies, native replies reach the callback registered under their id, and a settings file
 * fetched through an HTTP proxy decides whether the review prompt appears. Serve acts as a
 * one-shot proxy on loopback, and LoadSettings rebuilds the Static scene with http_proxy aimed at
 * it, then steps the engine in real time until idle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Example;
using UnityEngine;
using Xunit;

public class BridgeTests
{
	[Fact]
	public void OneAdapterStaysAcrossSceneLoads ()
	{
		World.New ();
		OsAdapter first = World.Find<OsAdapter> ();
		Game.Command ("restart");
		Game.Command ("yes");
		Assert.NotNull (World.Find<PanelManager> ());

		// The copy only wakes on the next step, and the test expects just the original to remain
		// afterwards.
		UnityEngine.Object.Instantiate (first.gameObject);
		Engine.RunUntilIdle ();

		Assert.Same (first, Assert.Single (UnityEngine.Object.FindObjectsOfType<OsAdapter> ()));
	}

	[Fact]
	public void RepliesReachTheRightCallbackById ()
	{
		World.New ();
		var heard = new List<string> ();
		// These are the ids the next calls will take, and the two review alerts take review and
		// review + 1, as the later replies and the Called check show.
		int review = World.NextId ("reviewComplationNum"), sns = World.NextId ("snsShareComplationNum");
		int select = World.NextId ("selectComplationNum"), share = World.NextId ("shareWithAnyServiceComplationNum");
		OsAdapter.showReviewAlert ("t", "m", "y", "n", "today", ok => heard.Add ("review " + ok));
		OsAdapter.showReviewAlert ("t", "m", "y", "n", "today", ok => heard.Add ("second review " + ok));
		OsAdapter.snsShare ("t", "m", (type, ok) => heard.Add ("sns " + type + " " + ok));
		OsAdapter.showSelectDialog ("t", "m", "y", "n", yes => heard.Add ("select " + yes), false);
		OsAdapter.shareWithAnyService ("url", "image", ok => heard.Add ("share " + ok));
		OsAdapter.twitterShare ("m", "image", ok => heard.Add ("twitter " + ok));

		// The reply goes to review + 1, so only the second review callback hears it; "twitter
		// True" comes first because it is heard before any reply is sent.
		Game.Command ("native didReview {\"complationId\":" + (review + 1) + ",\"isSuccess\":false}");
		Game.Command ("native didSnsShare {\"complationId\":" + sns + ",\"snsType\":3,\"isSuccess\":true}");
		Game.Command ("native didSelectDialog {\"complationId\":" + select + ",\"isYes\":true}");
		Game.Command ("native didShareAnyService {\"complationId\":" + share + ",\"isSuccess\":true}");

		Assert.Equal (new[] { "twitter True", "second review False", "sns LINE True", "select True", "share True" }, heard);
		Assert.True (World.Called ("native jp.co.spaghetti.unity.UnityAdapter.showReviewAlert " + review + " t m y n today"));
		Assert.True (World.Called ("native jp.co.spaghetti.unity.UnityAdapter.shareWithAnyService url image " + share));

		// No callback waits under review + 2, so the reply fails, the command returns the failure
		// text and heard still holds 5 entries.
		Assert.Equal ("native reply failed: NullReferenceException: Object reference not set to an instance of an object.", Game.Command ("native didReview {\"complationId\":" + (review + 2) + ",\"isSuccess\":true}"));
		Assert.StartsWith ("native reply failed: ", Game.Command ("native didReview {oops"));
		Assert.Equal (5, heard.Count);
	}

	/// <summary>Answers one request on 127.0.0.1 (as the proxy that http_proxy names) and hands back its request line.</summary>
	static Task<string> Serve (string body, out int port)
	{
		// Port 0 lets the system choose a free port, which is read back from the endpoint.
		var listener = new TcpListener (IPAddress.Loopback, 0);
		listener.Start ();
		port = ((IPEndPoint)listener.LocalEndpoint).Port;
		return Task.Run (() => {
			using (TcpClient client = listener.AcceptTcpClient ())
			using (var reader = new StreamReader (client.GetStream ())) {
				string request = reader.ReadLine ();
				// Reads and discards the headers up to the blank line that ends them.
				while (!string.IsNullOrEmpty (reader.ReadLine ())) {
				}
				byte[] response = System.Text.Encoding.UTF8.GetBytes ("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
				client.GetStream ().Write (response, 0, response.Length);
				listener.Stop ();
				return request;
			}
		});
	}

	/// <summary>The Static scene with the settings load switched on, run until the load has settled.</summary>
	static OsAdapter LoadSettings (int proxyPort, out bool reviewShown)
	{
		// The finally block clears the variable again, so later tests do not go through the proxy.
		Environment.SetEnvironmentVariable ("http_proxy", "http://127.0.0.1:" + proxyPort);
		try {
			World.New ();
			// Reset destroys every live object, so the Static scene is then built on its own.
			Engine.Reset ();
			Application.LoadLevelAdditive ("Static");
			OsAdapter adapter = World.Find<OsAdapter> ();
			adapter.SettingJsonEnable = true;
			adapter.aplinkId = "app1";
			// Both fields are set before this first Step, which runs the adapter's Awake and
			// Start.
			Engine.Step ();
			int next = World.NextId ("reviewComplationNum");
			adapter.StartCoroutine (OsAdapter.ShowReviewAlertWhenSettingEnable ("t", "m", "y", "n", "today", ok => { }));
			// The HTTP reply arrives on another thread, so frames are stepped with short sleeps
			// for up to 30 real seconds instead of using RunUntilIdle, which counts game time.
			for (var clock = Stopwatch.StartNew (); Engine.Busy && clock.Elapsed.TotalSeconds < 30;) {
				Engine.Step ();
				Thread.Sleep (1);
			}
			Assert.False (Engine.Busy);
			// The prompt counts as shown when exactly one review id was used up.
			reviewShown = World.NextId ("reviewComplationNum") == next + 1;
			return adapter;
		} finally {
			Environment.SetEnvironmentVariable ("http_proxy", null);
		}
	}

	[Fact]
	public void SettingsLoadThroughTheProxyAndGateTheReviewPrompt ()
	{
		int port;
		bool shown;
		Task<string> request = Serve ("{\"ad\":{\"ios\":{\"" + OsAdapter.BuildVersion + "\":{\"review\":1}}}}", out port);
		Assert.True (LoadSettings (port, out shown).ReviewAlertEnable);
		Assert.True (shown);
		// The request line carries the whole URL, as a request sent to a proxy does.
		Assert.StartsWith ("GET http://config.example/appconf/app1.json ", request.Result);

		Serve ("{\"ad\":{\"ios\":{\"" + OsAdapter.BuildVersion + "\":{\"review\":0}}}}", out port);
		Assert.False (LoadSettings (port, out shown).ReviewAlertEnable);
		Assert.False (shown);

		Serve ("not json", out port);
		Assert.False (LoadSettings (port, out shown).ReviewAlertEnable);
		Assert.False (shown);

		// Starting and then stopping a listener yields a port where nothing listens, so the
		// connection is refused and the review setting stays off.
		var closed = new TcpListener (IPAddress.Loopback, 0);
		closed.Start ();
		port = ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop ();
		Assert.False (LoadSettings (port, out shown).ReviewAlertEnable);
		Assert.False (shown);
	}
}
