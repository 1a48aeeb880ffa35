// The example host's scenes. Scenes are not files here: each is built in code, with the objects
// that it holds wired as the inspector would wire them. Materials and textures are blank named
// placeholders. The tests build their scenes with this same code.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Any name other than "MainGame" builds the splash scene. Engine.ClearScene also sets
	/// LevelToLoad back to null, so the host's frame loop loads the requested level only once.
	/// </summary>
	public static void Load(string name)
	{
		Engine.ClearScene();
		if (name == "MainGame") MainGame();
		else Splash();
	}

	/// <summary>
	/// The GameObject constructor adds the new object to the scene. The position is set after
	/// parenting, so it is relative to the parent: Num2 at local (1,0,0) under LvDisplay at
	/// (-10,12,20) ends up at world (-9,12,20).
	/// </summary>
	static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
	{
		var g = new GameObject(name);
		if (parent) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

	/// <summary>
	/// Adds a MeshRenderer with a fresh material of that name and returns the object, so calls can
	/// be chained.
	/// </summary>
	static GameObject Shown(GameObject g, string material)
	{
		Add<MeshRenderer>(g).material = new Material(material);
		return g;
	}

	/// <summary>A box collider of that size, with a tag.</summary>
	static GameObject Solid(GameObject g, float sx, float sy, float sz, string tag = "Untagged")
	{
		g.transform.localScale = new Vector3(sx, sy, sz);
		g.tag = tag;
		Add<Collider>(g);
		return g;
	}

	static Texture2D Tex(string name) => new Texture2D { name = name };

	/// <summary>
	/// The emitter object is turned into a prefab at once. It never appears in the scene; only its
	/// Instantiate clones do.
	/// </summary>
	static Transform Particle(string name)
	{
		var emitter = Add<ParticleEmitter>(Obj(name));
		emitter.emit = true;
		return Engine.MakePrefab(emitter.gameObject).transform;
	}

	/// <summary>
	/// A unit square in the XY plane from (0,0) to (1,1), with normals along +Z. The two triangles,
	/// 0-1-2 and 1-0-3, share the diagonal from vertex 0 to vertex 1. Each uv equals its vertex's x
	/// and y.
	/// </summary>
	static Mesh Quad() => new Mesh
	{
		vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 1, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0) },
		normals = new[] { Vector3.forward, Vector3.forward, Vector3.forward, Vector3.forward },
		uv = new[] { new Vector2(0, 0), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 1) },
		triangles = new[] { 0, 1, 2, 1, 0, 3 },
	};

	/// <summary>
	/// The "MainCamera" tag is what Camera.main looks for. The scene's AudioSource for general
	/// sounds sits on the same object.
	/// </summary>
	static void MainCamera(float y, float z)
	{
		var camera = Obj("Main Camera", 0, y, z);
		camera.tag = "MainCamera";
		Add<Camera>(camera);
		Add<AudioSource>(camera);
	}

	public static void Splash()
	{
		MainCamera(0, -10);
		// The splash material's colour starts with alpha 0, so it is fully transparent.
		Add<SplashScript>(Shown(Obj("Splash"), "splash")).renderer.material.color = new Color(1, 1, 1, 0);
		var title = Add<GUIScript_Title>(Obj("Title"));
		title.guiSkin = new GUISkin { name = "titleSkin" };
		title.bgImage = Tex("bg");
	}

	public static void MainGame()
	{
		MainCamera(10, -60);

		var status = Add<MyStatus>(Obj("GameStatus"));
		Add<AudioSource>(status.gameObject);
		var prizeEffect = Add<PrizeEffectScript>(Obj("PrizeEffect")).gameObject;
		Particle("PrizeSpark").parent = prizeEffect.transform;
		// PrizeSpark is already a prefab, and making PrizeEffect a prefab afterwards recurses
		// through its children. Cloning the effect therefore copies the spark along with it.
		status.prizeEffect = Engine.MakePrefab(prizeEffect);
		status.lvupLogo = Engine.MakePrefab(Add<LvUpEffectScript>(Obj("LvUpLogo", 0, 20, 5)).gameObject);
		status.lvUpBonus = Engine.MakePrefab(Add<Rigidbody>(Obj("LvUpBonus", 0, 10, 0)).gameObject);
		var lvDisplay = Add<LvDisplayScript>(Obj("LvDisplay", -10, 12, 20));
		// The two digits sit at local x 0 and 1 under the level display. Each digit keeps its own
		// renderer's material object as originalMaterial.
		for (int i = 0; i < 2; i++)
		{
			var digit = Add<NumSetting>(Shown(Obj("Num" + (i + 1), i, 0, 0, lvDisplay.gameObject), "numbers"));
			digit.originalMaterial = digit.renderer.material;
			lvDisplay.nums[i] = digit.transform;
		}
		status.lvDisplay = lvDisplay.gameObject;
		status.lvUpEffect = Add<ParticleSystem>(Shown(Obj("LvUpEffect"), "flame0"));
		status.effectMaterials = new[] { new Material("flame0"), new Material("flame1"), new Material("flame2") };
		// The gauge has local position 0, so it sits at the frame's world position (14,12,20).
		status.expGauge = Add<AudioSource>(Obj("ExpGauge", 0, 0, 0, Obj("ExpGaugeFrame", 14, 12, 20))).gameObject;
		// The prizes form a grid four columns wide. i % 4 gives x = -12, -10, -8 or -6, and i / 4
		// raises y by 2 for each row. For example, Prize6 (i = 5) lands at (-10,10,30). The prizes
		// start inactive, so Engine.Live and the frame loop skip them until they are activated.
		for (int i = 0; i < status.prizeList.Length; i++)
		{
			var prize = Shown(Obj("Prize" + (i + 1), -12 + i % 4 * 2, 8 + i / 4 * 2, 30), "prizes");
			Add<MeshFilter>(prize).mesh = Quad();
			prize.active = false;
			status.prizeList[i] = prize;
		}
		status.explodeObj = Engine.MakePrefab(Add<Detonator>(Obj("Explosion")).gameObject);
		status.syariObj = Obj("SyariGauge");
		status.chargeEffect = Add<ParticleEmitter>(Obj("ChargeEffect")).gameObject;

		var gui = Add<GUIScript>(Obj("GUI"));
		gui.gameSkin = new GUISkin { name = "gameSkin" };
		gui.infoSkin = new GUISkin { name = "infoSkin" };
		gui.titleSkin = new GUISkin { name = "titleSkin" };
		gui.fieldSusi = new GameObject[3];
		// Three sushi prefabs at x -4, 0 and 4. They are taken out of the scene and exist only as
		// templates.
		for (int i = 0; i < 3; i++) gui.fieldSusi[i] = Engine.MakePrefab(Shown(Obj("FieldSushi" + i, -4 + i * 4, 0, 12), "tekka"));
		gui.start_Txt = Tex("start_Txt");
		gui.info_other = Tex("info_other");
		gui.info_recruit = Tex("info_recruit");
		gui.info_HP = Tex("info_HP");
		gui.logoTex = Tex("logo");

		// The two cloth halves are children 3 units either side of the curtain. The speed line is
		// a separate object that starts inactive.
		var noren = Add<NorenScript>(Obj("Noren", 0, 10, -45));
		Add<AudioSource>(noren.gameObject);
		Add<InteractiveCloth>(Obj("Cloth_R", 3, 0, 0, noren.gameObject));
		Add<InteractiveCloth>(Obj("Cloth_L", -3, 0, 0, noren.gameObject));
		noren.speedLine = Shown(Obj("SpeedLine", 0, 10, -55), "speedLine");
		noren.speedLine.active = false;

		Solid(Obj("Plate", 0, 0, 10), 6, 1, 6, "Plate");
		Solid(Obj("Table", 0, -1, 0), 40, 1, 80, "Table");

		// The three start points are top-level scene objects in a line at z -14, -17 and -20, not
		// children of the shooter.
		var shooter = Add<CoinShooter>(Solid(Obj("Shooter", 0, 1, -15), 4, 2, 4, "Shooter"));
		Add<AudioSource>(shooter.gameObject);
		shooter.startPoint = new[] { Obj("StartPoint0", 0, 2, -14).transform, Obj("StartPoint1", 0, 2, -17).transform, Obj("StartPoint2", 0, 2, -20).transform };
		// The coin template is built in the scene and then made a prefab. Clones copy its public
		// fields, including the particle prefabs and the materials array, which is copied as a new
		// array.
		var coin = Add<CoinStatus>(Solid(Shown(Obj("Sushi"), "tekka"), 1, 1, 1, "Coin"));
		Add<Rigidbody>(coin.gameObject);
		coin.successParticle = Particle("SuccessParticle");
		coin.failureParticle = Particle("FailureParticle");
		coin.materials = new[] { new Material("tekka"), new Material("kappa"), new Material("shinko") };
		shooter.coin = Engine.MakePrefab(coin.gameObject).transform;

		// With no tag passed, the boss stays "Untagged". The hit effect is the boss's own particle
		// prefab, while the success particle is shared with the coin.
		var boss = Add<BossStatus>(Solid(Obj("Maguro", 8, 2, 15), 4, 2, 4));
		Add<AudioSource>(boss.gameObject);
		Add<Rigidbody>(boss.gameObject);
		boss.hitEffect = Particle("HitEffect");
		boss.successParticle = coin.successParticle;
		// For each meat, a marker child is placed on the boss in a grid six wide with 0.5 spacing.
		// x runs from -1.5 to 1.0, and y rises by 0.5 every six markers: i = 7 gives (-1.0, 0.5,
		// 0). The meat itself becomes a separate prefab, not a child.
		for (int i = 0; i < boss.meats.Length; i++)
		{
			Obj("BossPiecePrefab" + (i + 1), i % 6 * 0.5f - 1.5f, i / 6 * 0.5f, 0, boss.gameObject);
			var meat = Add<BossPieceStatus>(Solid(Shown(Obj("Meat" + (i + 1)), "meat"), 1, 1, 1));
			Add<Rigidbody>(meat.gameObject);
			meat.successParticle = coin.successParticle;
			meat.failureParticle = coin.failureParticle;
			boss.meats[i] = Engine.MakePrefab(meat.gameObject);
		}

		var taisyo = Add<TaisyoScript>(Solid(Obj("Taisyo", -8, 2, 20), 3, 4, 3));
		Add<Animation>(taisyo.gameObject);
		Add<AudioSource>(taisyo.gameObject);
		var sushi = Add<SushiStatus>(Shown(Obj("PrizeSushi"), "tekka"));
		Add<Rigidbody>(sushi.gameObject);
		sushi.addCountParticle = Particle("AddCountParticle");
		sushi.subCountParticle = Particle("SubCountParticle");
		taisyo.maguroObj = Engine.MakePrefab(sushi.gameObject);

		var dora = Add<DoraScript>(Solid(Obj("Dora", 0, 6, 25), 3, 3, 1));
		// Because the gong's collider is a trigger, Engine.Contact with it sends OnTriggerEnter to
		// both objects instead of OnCollisionEnter.
		dora.collider.isTrigger = true;
		Add<Rigidbody>(dora.gameObject).isKinematic = true;
		dora.doraSound = new AudioClip { name = "dora" };
		dora.slotObject = Add<SlotTest>(Shown(Obj("Slot", 0, 10, 25), "slot")).transform;

		Add<Rigidbody>(Add<MoveWall>(Solid(Obj("Wall", 12, 1, 5), 1, 2, 6)).gameObject);
		Add<UVAnimation>(Shown(Obj("Lantern", -14, 6, 25), "lantern"));
		var counter = Add<MeshMerger>(Obj("Counter", 0, -0.5f, 18));
		counter.meshFilters = new MeshFilter[0];
		// Two wood quads sit at local x 0 and 2 under the counter, each with its own MeshFilter.
		for (int i = 0; i < 2; i++) Add<MeshFilter>(Shown(Obj("CounterPart" + (i + 1), i * 2, 0, 0, counter.gameObject), "wood")).mesh = Quad();

		var upTag = Add<UpAvailableEffect>(Solid(Obj("UpTag", -12, 4, 10), 2, 2, 0.5f));
		// The info sign's renderer starts disabled, so it is hidden until a script enables it.
		Shown(Obj("Info", 0, 1.5f, 0, upTag.gameObject), "info").renderer.enabled = false;
	}
}
