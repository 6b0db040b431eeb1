/*
 * Builds a one-by-one quad mesh and assigns it to the MeshFilter on Awake, in edit mode as well.
 * The quad has one corner at the local origin and extends up and right.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class ScreenQuad : MonoBehaviour
{
	private MeshFilter meshFilter;
	private MeshRenderer meshRenderer;
	private Vector3[] vertices =
	{
		Vector3.up,
		Vector3.up + Vector3.right,
		Vector3.right,
		Vector3.zero
	};
	
	private Vector2[] uv =
	{
		Vector2.up,
		Vector2.up + Vector2.right,
		Vector2.right,
		Vector2.zero
	};

	/// <summary>
	/// Two triangles split along the 0–2 diagonal; each vertex's UV equals its position, so the
	/// texture fills the quad upright.
	/// </summary>
	private int[] triangles =
	{
	    0, 1, 2,
		0, 2, 3
	};

	private void Awake()
	{
		meshFilter = GetComponent<MeshFilter>();

		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.uv = uv;
		meshFilter.mesh = mesh;
	}
}
