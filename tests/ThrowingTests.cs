/*
 * Tests for the flick shooter, the tap and mouse shooter, and what happens to a thrown piece.
 * Flick and Thrown rename each fired piece, so the next Play.Find("Sushi(Clone)") returns the next
 * stocked one. Shots are checked through velocities built by Direction, and their cost through
 * coinCount and shootCount.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 8-10: the flick shooter, the tap/mouse shooter and a piece's outcome.</summary>
public class ThrowingTests
{
	// Where the shooter's collider shows on the 800x500 screen once the camera is in place.
	const float ShooterX = 400, ShooterY = 93;

	/// <summary>
	/// Angles run from +x toward +z in the ground plane, so 90° points straight along z.
	/// </summary>
	static Vector3 Direction(float degrees) => new Vector3(Mathf.Cos(degrees * Mathf.Deg2Rad), 0, Mathf.Sin(degrees * Mathf.Deg2Rad));

	/// <summary>
	/// The stocked piece is found before the touch. If its collider stays off, it was not fired and
	/// keeps its name, so later lookups still find it.
	/// </summary>
	static GameObject Flick(float dx, float dy, float hold = 0)
	{
		var piece = Play.Find("Sushi(Clone)");
		Play.Touch(TouchPhase.Began, ShooterX, ShooterY);
		Host.Seconds(hold);
		Play.Touch(TouchPhase.Ended, ShooterX + dx, ShooterY + dy);
		if (!piece.collider.enabled) return piece;
		piece.name = "Thrown";
		return piece;
	}

	[Fact]
	public void FlickFromTheShooterFiresTheStockedPiece()
	{
		var status = Play.Game();
		var shooter = Play.Get<CoinShooter>();
		// The curtain opens and a 0.5 s wait lets the first piece settle on start point 0.
		Play.OpenCurtain();
		Host.Seconds(0.5f);
		var piece = Play.Find("Sushi(Clone)");
		Assert.Equal(shooter.startPoint[0].position, piece.transform.position);
		Assert.False(piece.collider.enabled);
		Assert.True(piece.rigidbody.isKinematic);
		Assert.Equal(3, status.stockCoinCount);

		// By default a 45° swipe leaves at 75°, at coinForce times the fixed time step. It costs
		// one coin and adds one shot.
		Flick(100, 100);
		Play.Near(Direction(75) * (shooter.coinForce * Time.fixedDeltaTime), piece.rigidbody.velocity);
		Assert.True(piece.collider.enabled);
		Assert.False(piece.rigidbody.isKinematic);
		Assert.Equal((199, 1, 1), (status.coinCount, status.shootCount, shooter.audio.timesPlayed));

		// The pieces behind move up a place, a unit a frame, and a new one fills the last start point.
		Host.Frames(1);
		var next = Play.Find("Sushi(Clone)");
		// One frame later the next piece has moved one unit in z from start point 1. After 0.2 s
		// it reaches start point 0.
		Assert.Equal(shooter.startPoint[1].position.z + 1, next.transform.position.z);
		Host.Seconds(0.2f);
		Assert.Equal(shooter.startPoint[0].position, next.transform.position);
		Assert.Equal(3, status.stockCoinCount);

		// Right-handed: a 135° swipe leaves at 105°; a flat swipe is clamped to 150°.
		shooter.isLeft = false;
		Play.Near(Direction(105) * 200, Flick(-100, 100).rigidbody.velocity);
		Host.Seconds(0.2f);
		Play.Near(Direction(150) * 200, Flick(-100, 0).rigidbody.velocity);
		Host.Seconds(0.2f);

		// A touch that begins off the shooter, or is held over a second, fires nothing.
		Play.Touch(TouchPhase.Began, 100, 400);
		Play.Touch(TouchPhase.Ended, 200, 500);
		Flick(100, 100, 1.2f);
		// With time stopped a flick fires nothing. Only three shots happened, so the counts stay
		// at 197 and 3.
		Time.timeScale = 0;
		Flick(100, 100);
		Assert.Equal((197, 3), (status.coinCount, status.shootCount));
	}

	/// <summary>
	/// Builds a CoinSpawner that borrows the shooter's piece prefab and the main camera. The frame
	/// lets Unity run its startup callbacks before any input.
	/// </summary>
	static CoinSpawner Spawner()
	{
		var spawner = new GameObject("Spawner").AddComponent<CoinSpawner>();
		spawner.coin = Play.Get<CoinShooter>().coin;
		spawner.mainCamera = Camera.main;
		Host.Frames(1);
		return spawner;
	}

	static GameObject Thrown()
	{
		var piece = Play.Find("Sushi(Clone)");
		piece.name = "Thrown";
		return piece;
	}

	[Fact]
	public void TapShooterThrowsOnMouseReleaseAndSwipesFromEitherHalf()
	{
		var status = Play.Game();
		var spawner = Spawner();
		// A bare mouse release throws from the left start point at (0.2, 0, 1) times 200.
		Engine.MouseUp();
		Host.Frames(1);
		var piece = Thrown();
		Play.Near(spawner.coinStartPosL, piece.transform.position);
		Play.Near(new Vector3(0.2f, 0, 1) * 200, piece.rigidbody.velocity);

		// A swipe starting in the left half of the 800-wide screen fires from the left start point
		// at 75°. One in the right half fires from the right start point at 105°, with spawner.up
		// added to both.
		Play.Touch(TouchPhase.Began, 100, 100);
		Play.Touch(TouchPhase.Ended, 200, 200);
		piece = Thrown();
		Play.Near(spawner.coinStartPosL, piece.transform.position);
		Play.Near((Direction(75) + spawner.up) * 200, piece.rigidbody.velocity);

		Play.Touch(TouchPhase.Began, 700, 100);
		Play.Touch(TouchPhase.Ended, 600, 200);
		piece = Thrown();
		Play.Near(spawner.coinStartPosR, piece.transform.position);
		Play.Near((Direction(105) + spawner.up) * 200, piece.rigidbody.velocity);
		Assert.Equal((197, 3), (status.coinCount, status.shootCount));

		// With no coins, a release spawns nothing and the shot count stays at 3.
		status.coinCount = 0;
		Engine.MouseUp();
		Host.Frames(1);
		Assert.Null(Play.Find("Sushi(Clone)"));
		Assert.Equal(3, status.shootCount);
	}

	[Fact]
	public void PieceCountsSuccessOnThePlateAndFailureOnTheTableOrAFall()
	{
		var status = Play.Game();
		var piece = Play.Piece(new Vector3(0, 0, 6), kind: 1);
		Assert.Equal("kappa", piece.renderer.material.name);
		Engine.Contact(piece, Play.Find("Plate"));
		Host.Frames(1);
		Assert.False(piece);
		Assert.NotNull(Play.Find("SuccessParticle(Clone)"));
		// Kind 1 lands on the plate, raising exp by 1 and setting both distances to 6, the length
		// of its position.
		Assert.Equal(new[] { 0, 1, 0 }, status.coinSuccessList);
		Assert.Equal((1f, 6f, 6f), (status.myExp, status.distanceMax, status.distanceMin));

		Engine.Contact(Play.Piece(new Vector3(0, 0, 3), kind: 2), Play.Find("Table"));
		Engine.Contact(Play.Piece(new Vector3(0, 0, 9), kind: 2), Play.Find("Shooter"));
		Play.Piece(new Vector3(0, -1.6f, 0), kind: 0);
		Host.Frames(1);
		// A table contact and a shooter contact for kind 2, plus a fall for kind 0, are all
		// failures. Exp rises 0.5 each, 1 to 2.5, and the distances stretch to 9 and 1.6.
		Assert.Equal(new[] { 1, 0, 2 }, status.coinFailureList);
		Assert.Equal((2.5f, 9f, 1.6f), (status.myExp, status.distanceMax, status.distanceMin));
		Assert.NotNull(Play.Find("FailureParticle(Clone)"));

		piece = Play.Piece(new Vector3(12, 1, 5));
		// Touching the wall neither destroys the piece nor changes exp.
		Engine.Contact(piece, Play.Find("Wall"));
		Host.Frames(1);
		Assert.True(piece);
		Assert.Equal(2.5f, status.myExp);
	}
}
