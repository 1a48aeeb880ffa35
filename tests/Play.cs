using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example host's scenes as a player and the physics engine would.</summary>
static class Play
{
	/// <summary>A fresh main scene on a screen of that size, after its first frame.</summary>
	public static MyStatus Game(int width = 800, int height = 500)
	{
		Engine.Reset();
		Screen.width = width;
		Screen.height = height;
		Scenes.Load("MainGame");
		Host.Frames(1);
		return Get<MyStatus>();
	}

	public static T Get<T>() where T : Object => (T)Object.FindObjectOfType(typeof(T));

	public static GameObject Find(string name) => Engine.Find(name);

	/// <summary>One touch of finger 0, then a frame.</summary>
	public static void Touch(TouchPhase phase, float x, float y)
	{
		Engine.Touch(0, phase, new Vector2(x, y));
		Host.Frames(1);
	}

	/// <summary>Swipes both curtain halves outward and waits for the camera to arrive.</summary>
	public static void OpenCurtain()
	{
		Engine.Touch(0, TouchPhase.Moved, new Vector2(600, 250), new Vector2(8, 0));
		Engine.Touch(1, TouchPhase.Moved, new Vector2(200, 250), new Vector2(-8, 0));
		Host.Seconds(3);
	}

	/// <summary>A thrown piece of that kind, as the shooters make it, moving at that speed.</summary>
	public static GameObject Piece(Vector3 position, int kind = 0, float speed = 0)
	{
		var piece = ((Transform)Object.Instantiate(Get<CoinShooter>().coin, position, Quaternion.identity)).gameObject;
		((CoinStatus)piece.GetComponent("CoinStatus")).setMaterial(kind);
		piece.rigidbody.velocity = new Vector3(0, 0, speed);
		return piece;
	}

	public static void Near(Vector3 expected, Vector3 actual)
	{
		for (int i = 0; i < 3; i++) Assert.Equal(expected[i], actual[i], 3);
	}
}
