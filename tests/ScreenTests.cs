/*
 * Checks the screens around play: the splash fade and hand-off to the main scene, letterboxing of
 * the camera and GUI for other screen sizes, the two-finger curtain swipe that starts play, and
 * the record panel, options and info windows. Tests act through Engine's simulated touches, key
 * releases and clicks on drawn labels, step time with Host, and read Engine.Drawn,
 * Engine.OpenedUrls and Engine.QuitRequested to see what the GUI showed and did.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 1-6: splash, letterbox, curtain, record panel, options and info windows.</summary>
public class ScreenTests
{
	/// <summary>
	/// Unlike Play.Game, this runs no frame, so a test sees the splash from its very start.
	/// </summary>
	static void Splash(int width = 800, int height = 500)
	{
		Engine.Reset();
		Screen.width = width;
		Screen.height = height;
		Scenes.Load("Splash");
	}

	[Fact]
	public void SplashFadesInHoldsFadesOutThenLoadsTheMainGame()
	{
		Splash();
		var picture = Play.Find("Splash").renderer.material;
		// The times add up: half faded in at 1 s, fully shown at 3 s, half faded out at 5 s, and
		// by 6.1 s the main scene has replaced the splash.
		Host.Seconds(1);
		Assert.InRange(picture.color.a, 0.3f, 0.7f);
		Host.Seconds(2);
		Assert.Equal(1, picture.color.a, 3);
		Host.Seconds(2);
		Assert.InRange(picture.color.a, 0.3f, 0.7f);
		Assert.Null(Play.Get<MyStatus>());
		Host.Seconds(1.1f);
		Assert.NotNull(Play.Get<MyStatus>());
		Assert.Null(Play.Find("Splash"));

		Splash();
		Engine.KeyUp("escape");
		Host.Frames(1);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void LetterboxFitsTheCameraAndGuiToTheScreen()
	{
		Splash(1280, 1024);
		Host.Frames(1);
		var rect = Camera.main.rect;
		// A 1280x1024 screen is taller than 800:500, so the view keeps the full width and takes
		// 1280 / 1.6 = 800 rows. That is 0.78125 of the height, centred with 0.109375 above and
		// below, and the GUI scales by 1280 / 800 = 1.6.
		Assert.Equal((0f, 0.109375f, 1f, 0.78125f), (rect.x, rect.y, rect.width, rect.height));
		Assert.Equal(1.6f, GUI.matrix.m00, 4);

		Play.Game(1920, 1080);
		rect = Camera.main.rect;
		// 1920x1080 is wider than 800:500, so the height is kept and the view takes 1080 * 1.6 =
		// 1728 columns. That is 0.9 of the width, with 0.05 on each side, and the GUI scales by
		// 1080 / 500 = 2.16.
		Play.Near(new Vector3(0.05f, 0, 0.9f), new Vector3(rect.x, rect.y, rect.width));
		Assert.Equal(1, rect.height);
		Assert.Equal(2.16f, GUI.matrix.m11, 4);
	}

	[Fact]
	public void OutwardSwipesOnBothHalvesOpenTheCurtainAndStartTheGame()
	{
		var status = Play.Game();
		var gui = Play.Get<GUIScript>();
		var noren = Play.Find("Noren");
		var speedLine = Play.Get<NorenScript>().speedLine;
		var camera = Camera.main;
		// Finger 0 on the right half of the 800-wide screen moves right and finger 1 on the left
		// half moves left; this outward swipe opens the curtain.
		Engine.Touch(0, TouchPhase.Moved, new Vector2(600, 250), new Vector2(8, 0));
		Engine.Touch(1, TouchPhase.Moved, new Vector2(200, 250), new Vector2(-8, 0));
		Host.Frames(2);
		Assert.True(speedLine.active);
		Assert.False(gui.isInfoButton);
		Assert.Equal(1, noren.audio.timesPlayed);
		Host.Seconds(1.5f);
		Assert.InRange(speedLine.renderer.material.color.a, 0, 0.01f);
		Assert.False(status.isGameStart);
		Host.Seconds(1.5f);
		Assert.True(status.isGameStart);
		Assert.False(speedLine.active);
		Assert.Equal(1, camera.audio.timesPlayed);
		Assert.Equal(30, AdBannerObserver.refreshSeconds);
		Play.Near(new Vector3(0, 31.67322f, -37.44654f), camera.transform.position);
		Assert.Equal(33.90417f, camera.transform.eulerAngles.x, 3);
		Assert.True(noren);
		Host.Seconds(2.1f);
		Assert.False(noren);

		// One half alone, or both while the info window is open, start nothing.
		status = Play.Game();
		Engine.Touch(0, TouchPhase.Moved, new Vector2(600, 250), new Vector2(8, 0));
		Host.Seconds(3);
		Assert.False(status.isGameStart);
		// The info button is drawn with an empty label, so clicking "" opens the info window.
		Engine.Click("");
		Host.Frames(1);
		Play.OpenCurtain();
		Assert.False(status.isGameStart);
		Assert.Equal(0, Play.Find("Noren").audio.timesPlayed);
	}

	[Fact]
	public void RecordPanelShowsTheRecordsThatAreToggledOn()
	{
		var status = Play.Game();
		Play.OpenCurtain();
		Assert.Equal(new[] { "☆しゃり\n  200/200", "☆Lv 1\n  Exp 0/10" }, Engine.Drawn);
		Engine.KeyUp("escape");
		Host.Frames(1);
		Engine.Click("失敗");
		Engine.Click("職人Hit数");
		Engine.Click("しゃり");
		Host.Frames(1);
		Engine.Click("　戻る　");
		Host.Frames(1);
		status.coinFailureList[2] = 4;
		status.hitCount = 3;
		Host.Frames(1);
		Assert.Equal(new[] { "☆Lv 1\n  Exp 0/10", "☆失敗…\n  鉄火:0\n  河童:0\n  しんこ:4", "☆職人に\n  3Hit！" }, Engine.Drawn);
	}

	[Fact]
	public void EscapeInPlayOpensTheOptionsAndPausesUntilBackOrEscape()
	{
		var status = Play.Game();
		Play.OpenCurtain();
		Engine.KeyUp("escape");
		Host.Frames(1);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(new[] { "おぷしょん", "プレイタイム　0秒", "しゃり", "れべる", "成功", "失敗", "飛距離", "投げた寿司", "職人Hit数", "　終了　", "　戻る　" },
			Engine.Drawn.GetRange(2, 11));
		float played = status.totalTime;
		Host.Seconds(1);
		Assert.Equal(played, status.totalTime);
		Engine.Click("　戻る　");
		Host.Frames(2);
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("おぷしょん", Engine.Drawn);

		Engine.KeyUp("escape");
		Host.Frames(1);
		Engine.KeyUp("escape");
		Host.Frames(1);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, Play.Get<GUIScript>().activeWindowID);

		Engine.KeyUp("escape");
		Host.Frames(1);
		Engine.Click("　終了　");
		Host.Frames(1);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void InfoButtonOpensTheInfoWindowWithItsThreeLinks()
	{
		Play.Game();
		Assert.Equal(new[] { "start_Txt", "" }, Engine.Drawn);
		Engine.Click("");
		Host.Frames(2);
		Assert.Equal(new[] { "いんふぉめーしょん", "info_other", "info_recruit", "info_HP" }, Engine.Drawn);
		Engine.Click("info_other");
		Engine.Click("info_recruit");
		Engine.Click("info_HP");
		Host.Frames(1);
		Assert.Equal(new[] { "https://play.google.com/store/apps/developer?id=Example+Studio", "http://www.studio.example/recruit.html", "http://www.studio.example/" },
			Engine.OpenedUrls);
		Engine.KeyUp("escape");
		Host.Frames(2);
		Assert.False(Engine.QuitRequested);
		Assert.Equal(new[] { "start_Txt", "" }, Engine.Drawn);
		Engine.KeyUp("escape");
		Host.Frames(1);
		Assert.True(Engine.QuitRequested);
	}
}
