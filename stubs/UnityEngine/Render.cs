// Stand-in for the Unity engine: renderers, materials, meshes, sound, particles, cloth and
// animation. Nothing is drawn or heard: they keep the state that the scripts and the host read.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public byte[] bytes = new byte[0];
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
		public Color color = new Color(1, 1, 1, 1);

		public Material(string name = "") { this.name = name; }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public Vector2 mainTextureScale
		{
			get => scales.TryGetValue("_MainTex", out var v) ? v : new Vector2(1, 1);
			set => SetTextureScale("_MainTex", value);
		}
		public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out var v) ? v : Vector2.zero;
		public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
		public void SetTextureScale(string property, Vector2 scale) => scales[property] = scale;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public BoneWeight[] boneWeights = new BoneWeight[0];
		public Matrix4x4[] bindposes = new Matrix4x4[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		/// <summary>
		/// A plain field, so every reader shares the assigned Material, where Unity's
		/// Renderer.material copies the shared material for this renderer on first read.
		/// </summary>
		public Material material;
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones;
	}

	public class AudioClip : Object
	{
		/// <summary>Host side: how often PlayClipAtPoint played it.</summary>
		public int timesPlayed;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		/// <summary>Host side: how often Play was called.</summary>
		public int timesPlayed;

		public void Play()
		{
			isPlaying = true;
			timesPlayed++;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => clip.timesPlayed++;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class InteractiveCloth : Component
	{
		public Vector3 externalAcceleration;
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		/// <summary>
		/// An unknown name makes and keeps a new state with speed 1, where Unity's Animation
		/// returns null.
		/// </summary>
		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
	}
}
