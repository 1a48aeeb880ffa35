/*
 * Combines several meshes into one skinned mesh on this object, using each source mesh's transform
 * as a bone. Start gathers the mesh filters (children if none are assigned), totals the vertex,
 * normal, triangle and UV counts, copies all data into concatenated arrays and binds every vertex
 * fully to its source mesh's bone. It then hides the source renderers and adds a
 * SkinnedMeshRenderer with the new mesh and the first material found.
 */
using UnityEngine;

public class MeshMerger : MonoBehaviour {

	public MeshFilter[] meshFilters;
	public Material material;

	// Use this for initialization
	void Start ()
	{
	
		// An empty inspector array means every MeshFilter in this object and its children is
		// merged.
		if ( meshFilters.Length == 0 ) {
			Component[] filters = GetComponentsInChildren( typeof( MeshFilter ) );
			
			meshFilters = new MeshFilter[filters.Length];
			
			int i = 0;
			foreach ( Component filter in filters ) {
				meshFilters[i++] = (MeshFilter)filter;
			}
		}


		int vertexCount = 0;
		int normalCount = 0;
		int triangleCount = 0;
		int uvCount = 0;
		foreach ( MeshFilter meshFilter in meshFilters ) {
			vertexCount += meshFilter.mesh.vertices.Length;
			normalCount += meshFilter.mesh.normals.Length;
			triangleCount += meshFilter.mesh.triangles.Length;
			uvCount += meshFilter.mesh.uv.Length;

			// With no material assigned, the first mesh filter's renderer material is used for the
			// whole merged mesh.
			if ( material == null ) {
				material = meshFilter.gameObject.renderer.material;
			}
		}

		Vector3[] vertices = new Vector3[ vertexCount ];
		Vector3[] normals = new Vector3[ normalCount ];
		Transform[] bones = new Transform[ meshFilters.Length ];
		Matrix4x4[] bindPoses = new Matrix4x4[ meshFilters.Length ];
		BoneWeight[] weights = new BoneWeight[ vertexCount ];
		int[] triangles = new int[ triangleCount ];
		Vector2[] uvs = new Vector2[ uvCount ];


		int vertexOffset = 0;
		int normalOffset = 0;
		int trianglesOffset = 0;
		int uvOffset = 0;
		int meshFilterIndex = 0;
		foreach( MeshFilter meshFilter in meshFilters ) {
			//Tri
			foreach( int triangle in meshFilter.mesh.triangles ) {
				// Indices are shifted by the vertices already copied; this loop runs before the
				// vertex loop advances vertexOffset, so if the first mesh has 24 vertices, the
				// second mesh's index 0 becomes 24.
				triangles[ trianglesOffset++ ] = triangle + vertexOffset;
			}

			//Bone
			bones[ meshFilterIndex ] = meshFilter.transform;
			bindPoses[ meshFilterIndex ] = Matrix4x4.identity;


			
			//Vert
			foreach( Vector3 vertex in meshFilter.mesh.vertices ) {
				// Every vertex gets weight 1 on its own mesh's bone; with an identity bind pose it
				// keeps its source-local coordinates and follows that transform.
				weights[ vertexOffset ].weight0 = 1;
				weights[ vertexOffset ].boneIndex0 = meshFilterIndex;
				vertices[ vertexOffset++ ] = vertex;
			}

			//Normal
			foreach( Vector3 normal in meshFilter.mesh.normals ) {
				normals[ normalOffset++ ] = normal;
			}

			//UV
			foreach( Vector2 tmpUV in meshFilter.mesh.uv ) {
				uvs[ uvOffset++ ] = tmpUV;
			}

			meshFilterIndex++;

			MeshRenderer meshRenderer = meshFilter.gameObject.GetComponent( typeof( MeshRenderer ) ) as MeshRenderer;
			// Source renderers are hidden so only the merged mesh is drawn; their transforms still
			// drive it as bones.
			if ( meshRenderer ) {
				meshRenderer.enabled = false;
			}
		}

		Mesh mesh = new Mesh();
		mesh.name = gameObject.name;
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.boneWeights = weights;
		mesh.uv = uvs;
		// Triangles are assigned after vertices because Unity checks their indices against the
		// vertex count already set.
		mesh.triangles = triangles;
		mesh.bindposes = bindPoses;


		SkinnedMeshRenderer skinnedMeshRenderer = gameObject.AddComponent( typeof(SkinnedMeshRenderer) ) as SkinnedMeshRenderer;
		skinnedMeshRenderer.sharedMesh = mesh;
		skinnedMeshRenderer.bones = bones;

		renderer.material = material;



	}


}
