/*
 * Builds a one-by-one quad mesh centred on the local origin and assigns it to the MeshFilter on
 * Awake, in edit mode as well.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class ScreenQuadCentered : MonoBehaviour
{
	private MeshFilter meshFilter;
	private MeshRenderer meshRenderer;
	/// <summary>
	/// Corners run top-left, top-right, bottom-right, bottom-left, each half a unit from the centre
	/// on both axes, matching UVs (0,1), (1,1), (1,0), (0,0).
	/// </summary>
	private Vector3[] vertices =
	{
		Vector3.up / 2 - Vector3.right / 2,
		Vector3.up / 2 + Vector3.right / 2,
		-Vector3.up / 2 + Vector3.right / 2,
		-Vector3.up / 2 - Vector3.right / 2
	};

	private Vector2[] uv =
	{
		Vector2.up,
		Vector2.up + Vector2.right,
		Vector2.right,
		Vector2.zero
	};

	private int[] triangles =
	{
		 0, 2, 3,
		 0, 1, 2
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
