/*
 * Checks that the player's progress is kept in PlayerPrefs and read back on reload, that coins
 * refill with time and with time away, that levelling up raises the coin cap and plays its
 * effects, and that the level shows as digit cells of a texture atlas. Each test starts a fresh
 * main scene with Play.Game and steps time with Host.Frames or Host.Seconds, then reads MyStatus
 * and the objects it drives; Play.OpenCurtain starts play where a test needs it.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Jobs 16-19: saved progress, refill and gauges, level up, level digits.</summary>
public class ProgressTests
{
	[Fact]
	public void GameSavesEveryFrameResumesAndPaysALogoutBonus()
	{
		var status = Play.Game();
		Assert.Equal((200, 200, 1, 10), (status.coinCount, status.myCoinMax, status.myLv, status.nextMyLvExp));
		Play.OpenCurtain();
		status.coinCount = 100;
		status.myExp = 4.5f;
		status.coinFailureList[1] = 7;
		// One frame is enough for the new count to reach PlayerPrefs, so progress is saved every
		// frame and not only on exit.
		Host.Frames(1);
		Assert.Equal(100, PlayerPrefs.GetInt("CoinCount"));

		// Unlike Play.Game, this reload skips Engine.Reset, so the new MyStatus should read back
		// the values saved above.
		Scenes.Load("MainGame");
		Host.Frames(1);
		status = Play.Get<MyStatus>();
		Assert.Equal((100, 4.5f, 7), (status.coinCount, status.myExp, status.coinFailureList[1]));

		// Five whole minutes away give five coins; a long absence fills up to the cap.
		PlayerPrefs.SetString("LastPlayTime", DateTime.Now.AddMinutes(-5.5).ToFileTimeUtc().ToString());
		Play.OpenCurtain();
		Assert.Equal(105, status.coinCount);
		PlayerPrefs.SetString("LastPlayTime", DateTime.Now.AddDays(-1).ToFileTimeUtc().ToString());
		Scenes.Load("MainGame");
		Host.Frames(1);
		Play.OpenCurtain();
		Assert.Equal(200, Play.Get<MyStatus>().coinCount);
	}

	[Fact]
	public void CoinsRefillBelowTheCapAndTheGaugesFollow()
	{
		var status = Play.Game();
		Play.OpenCurtain();
		var charge = status.chargeEffect.particleEmitter;
		status.coinCount = 150;
		status.myExp = 2.5f;
		Host.Seconds(9.9f);
		Assert.Equal(150, status.coinCount);
		Assert.False(charge.emit);
		Host.Seconds(0.2f);
		Assert.Equal(151, status.coinCount);
		Assert.True(charge.emit);
		// After 10.1 s one coin has been added to the 150, with none after 9.9 s. The coin gauge z
		// is -26.8 plus 12 times the share of the cap: 151 / 200 gives -26.8 + 9.06 = -17.74. The
		// exp gauge y is 0.6 * (1 - 2.5 / 10) = 0.45.
		Assert.Equal(-26.8f + 12 * 151 / 200f, status.syariObj.transform.localPosition.z, 4);
		Assert.Equal(0.6f * (1 - 2.5f / 10), status.expGauge.transform.localPosition.y, 4);
		Host.Seconds(2);
		Assert.False(charge.emit);

		status.coinCount = 200;
		Host.Seconds(11);
		Assert.Equal(200, status.coinCount);
	}

	[Fact]
	public void LevelUpRaisesTheCapRefillsAndPlaysTheGaugeEffect()
	{
		var status = Play.Game();
		Play.OpenCurtain();
		var gauge = status.expGauge.transform;
		status.coinCount = 10;
		// 12 exp against the 10 needed gives level 2 with 2 exp left over; level 2 needs 20, the
		// cap goes from 200 to 220 and the coins fill up to it.
		status.myExp = 12;
		Host.Frames(1);
		Assert.Equal((2, 2f, 220, 20, 220), (status.myLv, status.myExp, status.myCoinMax, status.nextMyLvExp, status.coinCount));
		Assert.NotNull(Play.Find("LvUpBonus(Clone)"));
		var logo = Play.Find("LvUpLogo(Clone)");
		Host.Seconds(0.35f);
		Assert.NotEqual(0, status.lvDisplay.transform.eulerAngles.y);
		Host.Seconds(1.25f);
		Assert.Equal(0.7f, gauge.localScale.y, 2);
		Host.Seconds(0.9f);
		Play.Near(new Vector3(0, 20, logo.transform.position.z), logo.transform.position);
		Assert.Equal(1, gauge.localScale.y, 3);
		Assert.True(Play.Get<Detonator>().exploded);
		Assert.Equal(1, status.expGauge.audio.timesPlayed);
		Assert.Equal(0, gauge.localPosition.y);
		Host.Seconds(3.1f);
		Assert.Equal(0.6f * (1 - 2f / 20), gauge.localPosition.y, 4);
		Assert.True(logo);
		Host.Seconds(0.5f);
		Assert.False(logo);

		// Every fifth level shows the next prize, its cell of the 4x4 atlas, and changes the flame.
		status.myLv = 4;
		status.myExp = 40;
		Host.Frames(1);
		var prize = status.prizeList[0];
		Assert.True(prize.active);
		Assert.False(status.prizeList[1].active);
		var uv = prize.GetComponent<MeshFilter>().mesh.uv;
		Assert.Equal(new[] { new Vector2(0, 0.75f), new Vector2(0.25f, 1), new Vector2(0.25f, 0.75f), new Vector2(0, 1) }, uv);
		Assert.NotNull(Play.Find("PrizeEffect(Clone)"));
		Assert.Equal("flame1", status.lvUpEffect.renderer.material.name);
	}

	[Fact]
	public void LevelDigitsShowTwoDigitsOrOneAndABlank()
	{
		var status = Play.Game();
		var digits = Play.Get<LvDisplayScript>().nums;
		Vector2 Offset(int i) => digits[i].renderer.material.mainTextureOffset;
		// The expected offsets fit cell n of a 4x4 atlas at x = (n % 4) * 0.25, y = 0.75 - (n / 4)
		// * 0.25: level 12 uses cells 1 and 2, and level 7 uses cell 7 and then cell 10 as the
		// blank.
		status.myLv = 12;
		Host.Frames(1);
		Assert.Equal((new Vector2(0.25f, 0.75f), new Vector2(0.5f, 0.75f)), (Offset(0), Offset(1)));
		status.myLv = 7;
		Host.Frames(1);
		Assert.Equal((new Vector2(0.75f, 0.5f), new Vector2(0.5f, 0.25f)), (Offset(0), Offset(1)));
	}
}
