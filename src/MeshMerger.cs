/*
 * Combines the meshes of this object's MeshFilters, or of a list set beforehand, into one mesh
 * drawn by a SkinnedMeshRenderer added in Start. Each source mesh becomes one bone: its transform
 * is the bone, its vertices are weighted fully to it, and its triangle indices are shifted past
 * the vertices already copied. The original MeshRenderers are then disabled so only the merged
 * mesh is drawn, using the first source's material.
 */
using System;
using UnityEngine;
public class MeshMerger : MonoBehaviour
{
    //Meshfilters of children will be merged by  Start()
    [NonSerialized]
	public MeshFilter[] meshFilters;
	
	//This material  is used in merged mesh
	private Material material;      
	
	void Start () {
	// If meshFilters have been  defined use those.
    // otherwise  use any meshFilters that are on the children
	if (meshFilters==null || meshFilters.Length==0){
		Component[] filters = GetComponentsInChildren (typeof(MeshFilter));
		meshFilters = new MeshFilter[filters.Length];
		int i=0;
		foreach(Component filter in filters){
			meshFilters[i++]=(MeshFilter) filter;
		}
		 
	} 
	
	// count vertices, normals, triangle indices and uv needed 
    int vertexCount = 0; 
    int normalCount = 0;
	int indexCount = 0;
	int uvCount = 0;
	// Totals are counted first so that each array below is allocated once at its final size.
	// Normals and uvs keep their own counters and write positions.
	foreach (MeshFilter meshFilter in meshFilters) {    
       vertexCount += meshFilter.mesh.vertices.Length;
	   normalCount +=meshFilter.mesh.normals.Length;
	   indexCount += meshFilter.mesh.triangles.Length;
	   uvCount += meshFilter.mesh.uv.Length;
	   if (material == null)
	   {
			// Only the first source's material is kept.
			material = meshFilter.gameObject.renderer.material;
	   }
		
	}	
	
	// allocate arrays for vertices normals, find transform indices, bindposes and triangle indicies
	Vector3[] vertices = new Vector3[vertexCount];
	Vector3[] normals = new Vector3[normalCount];
	Transform[] transforms = new Transform[meshFilters.Length];
	Matrix4x4[] bindPoses = new Matrix4x4[meshFilters.Length];
	BoneWeight[] weights = new BoneWeight[vertexCount];
	int[] triangleIndices = new int[indexCount];
	Vector2[] uvs = new Vector2[uvCount];

	// build transforms, vertices normals, bindPoses, weights and triangle indices
	int baseVertex = 0;
	int normalIndex = 0;
	int triangleIndex = 0;
	int uvIndex = 0;
	int currTransformIndex = 0;
	
	foreach (MeshFilter meshFilter in meshFilters) {
		for (int i=0; i<meshFilter.mesh.triangles.Length;i++){
		  // Example: if the first mesh has 4 vertices, index 0 of the second mesh becomes 4, which
		  // points at the second mesh's first copied vertex.
		  triangleIndices[triangleIndex++] = meshFilter.mesh.triangles[i] + baseVertex;  
		}
		
		transforms[currTransformIndex] = meshFilter.transform;
		// With an identity bind pose, each vertex stays in its child's local space and is placed
		// by that child's transform at render time, so moving a child moves its part.
		bindPoses[currTransformIndex] = Matrix4x4.identity;
		
		foreach (Vector3 vertex in meshFilter.mesh.vertices) {
		   weights[baseVertex].weight0 = 1;
		   weights[baseVertex].boneIndex0 = currTransformIndex;
		   vertices[baseVertex++] = vertex;
		}
		foreach (Vector3 normal in meshFilter.mesh.normals) {
		   normals[normalIndex++] = normal;
		}
		foreach (Vector2 uvValue in meshFilter.mesh.uv) {
		   uvs[uvIndex++] = uvValue;
		}
	
		currTransformIndex++;
		MeshRenderer meshRenderer = meshFilter.gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
	 	if (meshRenderer) {
				    meshRenderer.enabled = false;
	     }
	}
	
	 // Assign mesh properties from merged meshes
    Mesh mesh = new Mesh();
    mesh.name = gameObject.name;
    mesh.vertices = vertices;	
    mesh.normals = normals;
    mesh.boneWeights = weights;
	mesh.uv = uvs;
    mesh.triangles = triangleIndices;
    mesh.bindposes = bindPoses;
	
	Component skinnedMeshRenderer = gameObject.AddComponent (typeof(SkinnedMeshRenderer));
	(skinnedMeshRenderer as SkinnedMeshRenderer).sharedMesh = mesh;
	(skinnedMeshRenderer as SkinnedMeshRenderer).bones = transforms;
	// apply the parent's  material to the merged mesh	
	renderer.material = material;
	}
}
