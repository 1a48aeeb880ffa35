using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Job 7: the promoted-app banner, served by the app-link server stand-in through the proxy setting.</summary>
public class BannerTests
{
	const string Icon = "http://apps.studio.example/sushi/app_link.php?mode=geticon&name=OtherGame";

	/// <summary>Plays frames in real time for up to two seconds, so the requests can answer.</summary>
	static void PlayUntil(System.Func<bool> done)
	{
		for (int i = 0; i < 200 && !done(); i++)
		{
			Host.Frames(1);
			Thread.Sleep(10);
		}
	}

	[Fact]
	public void BannerShowsTheAppIconAndOpensItsWebLinkOnly()
	{
		var app = Path.GetTempFileName();
		File.WriteAllText(app, "2,OtherGame,http://www.studio.example/othergame/");
		var server = AppLinkServer.Start(0, app);
		var proxy = HttpClient.DefaultProxy;
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		try
		{
			Play.Game();
			PlayUntil(() => Engine.Drawn.Contains(Icon));
			Engine.Click(Icon);
			Host.Frames(1);
			Assert.Equal(new[] { "http://www.studio.example/othergame/" }, Engine.OpenedUrls);

			File.WriteAllText(app, "2,OtherGame,javascript:alert(1)");
			Play.Game();
			PlayUntil(() => false);
			Assert.Equal(new[] { "start_Txt", "" }, Engine.Drawn);
		}
		finally
		{
			HttpClient.DefaultProxy = proxy;
			server.Stop();
			File.Delete(app);
		}
	}
}
