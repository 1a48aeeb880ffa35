/*
 * Tests for the boss tuna, the chef, prize landing and the gong with its slot. Each test starts a
 * game with Play.Game, fetches components with Play.Get, fakes collisions with Engine.Contact and
 * advances time with Host.Frames or Host.Seconds. It then checks status fields, sound counts and
 * the clones that were spawned. Destroyed objects are detected through Unity's bool conversion, so
 * Assert.False on an object means it is gone.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Jobs 11-15: the boss tuna and its pieces, the chef, prize landing, the gong and slot.</summary>
public class TargetTests
{
	[Fact]
	public void BossTakesFastHitsSwapsPiecesAndPaysOutAtZeroHp()
	{
		var status = Play.Game();
		var boss = Play.Get<BossStatus>();
		// The boss starts with 20 hit points, a main bonus of 2 and a sub bonus of 1.
		Assert.Equal((20, 2, 1), (boss.nowHp, boss.mainBonus, boss.subBonus));
		var pose = boss.transform.Find("BossPiecePrefab1").position;

		// A speed-10 piece changes nothing and survives, while a speed-11 piece counts, so the hit
		// threshold lies between 10 and 11.
		var slow = Play.Piece(boss.transform.position, speed: 10);
		Engine.Contact(slow, boss.gameObject);
		Host.Frames(1);
		Assert.Equal((20, 0f), (boss.nowHp, status.myExp));
		Assert.True(slow);

		var fast = Play.Piece(boss.transform.position, speed: 11);
		Engine.Contact(fast, boss.gameObject);
		Host.Frames(1);
		// One fast hit costs one hit point, gives one exp and one boss sound, and destroys the
		// piece. It also swaps the first piece child for a Meat1 clone at that child's position.
		Assert.Equal((19, 1f, 1), (boss.nowHp, status.myExp, boss.audio.timesPlayed));
		Assert.False(fast);
		Assert.NotNull(Play.Find("HitEffect(Clone)"));
		Assert.Null(boss.transform.Find("BossPiecePrefab1"));
		Play.Near(pose, Play.Find("Meat1(Clone)").transform.position);

		// The coins start at 100 so the payout shows. Nineteen more hits take the boss from 19 to
		// 0 hit points, and 102 is 100 plus the main bonus of 2.
		status.coinCount = 100;
		for (int hit = 2; hit <= 20; hit++)
		{
			Engine.Contact(Play.Piece(boss.transform.position, speed: 20), boss.gameObject);
			Host.Frames(1);
		}
		Assert.NotNull(Play.Find("Meat18(Clone)"));
		Assert.Equal(0, boss.transform.childCount);
		// Only 19 boss sounds over 20 hits, plus one status sound, show that the killing hit plays
		// the status sound instead.
		Assert.Equal((1, 19), (status.audio.timesPlayed, boss.audio.timesPlayed));
		Assert.False(boss);
		Assert.Equal(102, status.coinCount);
		Assert.NotNull(Play.Find("SuccessParticle(Clone)"));
	}

	[Fact]
	public void BossOnThePlatePaysAndOnTheTableShrinksAway()
	{
		var status = Play.Game();
		var boss = Play.Get<BossStatus>();
		status.coinCount = 100;
		// Landing whole on the plate pays the main bonus of 2 and gives 10 exp at once.
		Engine.Contact(boss.gameObject, Play.Find("Plate"));
		Host.Frames(1);
		Assert.Equal((102, 10f), (status.coinCount, status.myExp));
		Assert.False(boss);

		// A fresh game gives a new boss for the table case.
		Play.Game();
		boss = Play.Get<BossStatus>();
		Engine.Contact(boss.gameObject, Play.Find("Table"));
		// The collider turns off at once, the boss is still part-shrunk after 1 s and gone by 2.1
		// s.
		Assert.False(boss.collider.enabled);
		Host.Seconds(1);
		Assert.InRange(boss.transform.localScale.x, 1.5f, 2.5f);
		Host.Seconds(1.1f);
		Assert.False(boss);
	}

	[Fact]
	public void BossPiecesPayOnThePlateByLevelAndBreakOnTheTableOrAFall()
	{
		var status = Play.Game();
		status.coinCount = 100;
		// At level 25, a plated meat piece pays 3 coins (100 to 103).
		status.myLv = 25;
		var meat = Play.Get<BossStatus>().meats[0];
		var onPlate = (GameObject)Object.Instantiate(meat, Vector3.zero, Quaternion.identity);
		var onTable = (GameObject)Object.Instantiate(meat, Vector3.zero, Quaternion.identity);
		var falling = (GameObject)Object.Instantiate(meat, Vector3.zero, Quaternion.identity);
		// A frame lets the three clones start up before they are touched or moved.
		Host.Frames(1);
		Engine.Contact(onPlate, Play.Find("Plate"));
		Engine.Contact(onTable, Play.Find("Table"));
		// Dropping to y -7.5 counts as a fall and destroys the piece within a frame.
		falling.transform.position = new Vector3(0, -7.5f, 0);
		Host.Frames(1);
		Assert.Equal(103, status.coinCount);
		Assert.False(onPlate || onTable || falling);
		Assert.NotNull(Play.Find("FailureParticle(Clone)"));
	}

	[Fact]
	public void ChefHitCountsShakesThrowsThePrizeAndResumes()
	{
		var status = Play.Game();
		var chef = Play.Get<TaisyoScript>();
		var piece = Play.Piece(chef.transform.position);
		Engine.Contact(piece, chef.gameObject);
		// A hit raises hitCount, freezes the TaisyoMove animation at speed 0 and plays one sound.
		Assert.Equal((1, 0f, 1), (status.hitCount, chef.animation["TaisyoMove"].speed, chef.audio.timesPlayed));
		var prize = Play.Find("PrizeSushi(Clone)");
		// The prize spawns 10 units from the chef along the unit direction toward (0,40,0), with
		// velocity 20 along it.
		var toward = Vector3.Normalize(new Vector3(0, 40, 0) - chef.transform.position);
		Play.Near(chef.transform.position + toward * 10, prize.transform.position);
		Play.Near(toward * 20, prize.rigidbody.velocity);
		Host.Frames(1);
		Assert.False(piece);

		// At 0.25 s a second hit is ignored. By 0.55 s the animation runs again and hits count.
		Host.Seconds(0.25f);
		Engine.Contact(Play.Piece(chef.transform.position), chef.gameObject);
		Assert.Equal(1, status.hitCount);
		Host.Seconds(0.3f);
		Assert.Equal(1, chef.animation["TaisyoMove"].speed);
		Engine.Contact(Play.Piece(chef.transform.position), chef.gameObject);
		Assert.Equal(2, status.hitCount);
	}

	[Fact]
	public void PrizeLandingInsideTheAreaAddsAndOutsideSubtracts()
	{
		Play.Game();
		var prize = Play.Get<TaisyoScript>().maguroObj;
		// A prize at (6,-3.5,-11) lands inside the area, while one at (0,-3.5,-9) lands outside.
		var inside = (GameObject)Object.Instantiate(prize, new Vector3(6, -3.5f, -11), Quaternion.identity);
		Host.Frames(1);
		Assert.False(inside);
		Assert.NotNull(Play.Find("AddCountParticle(Clone)"));
		Assert.Null(Play.Find("SubCountParticle(Clone)"));
		Object.Instantiate(prize, new Vector3(0, -3.5f, -9), Quaternion.identity);
		Host.Frames(1);
		Assert.NotNull(Play.Find("SubCountParticle(Clone)"));
	}

	[Fact]
	public void GongStrikesAfterItsCooldownAndRunsTheSlotToAStop()
	{
		Play.Game();
		var gong = Play.Get<DoraScript>();
		var slot = Play.Get<SlotTest>();
		// The slot state is private, so it is read through reflection.
		var state = typeof(SlotTest).GetField("state", BindingFlags.NonPublic | BindingFlags.Instance);
		var rest = gong.transform.position;
		Engine.Contact(Play.Piece(rest), gong.gameObject);
		// Inside the first 0.5 s of the game, a strike plays no sound and leaves the slot stopped.
		Host.Seconds(0.5f);
		Assert.Equal(0, gong.doraSound.timesPlayed);
		Assert.Equal(SlotTest.SlotState.Stop, state.GetValue(slot));

		// At 2.1 s a strike rings, starts the slot and picks a stop number from 0 to 15.
		Host.Seconds(1.6f);
		Engine.Contact(Play.Piece(rest), gong.gameObject);
		Assert.Equal(1, gong.doraSound.timesPlayed);
		Assert.Equal(SlotTest.SlotState.Start, state.GetValue(slot));
		Assert.InRange(slot.getStopNo(), 0, 15);
		Host.Seconds(0.1f);
		// The gong is mid-swing 0.1 s later, and a strike then is ignored.
		Assert.NotEqual(rest, gong.transform.position);
		Engine.Contact(Play.Piece(rest), gong.gameObject);
		Assert.Equal(1, gong.doraSound.timesPlayed);

		Host.Seconds(2);
		Assert.Equal(rest, gong.transform.position);
		Assert.Equal(SlotTest.SlotState.Stop, state.GetValue(slot));
		// The reel rests on the cell it was aimed at, (14 - stop number) / 16 of a turn.
		float offset = slot.renderer.material.mainTextureOffset.y * 16;
		Assert.Equal(System.Math.Round(offset), offset, 3);
		// Example: cell 4 gives (30 - 4) % 16 = 10, and 14 - 10 = 4 matches the comment above.
		Assert.Equal(slot.getStopNo(), (30 - (float)System.Math.Round(offset) % 16) % 16);
	}
}
