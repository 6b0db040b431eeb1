/*
 * Builds a flat ribbon mesh that follows the scene's air waypoints and gives it to this object's
 * MeshFilter. Awake caches the filter, and InitPathMark, which needs Awake to have run, walks the
 * waypoints three at a time. At each middle waypoint it places pairs of edge points two units to
 * either side of the path and joins them into triangles. The closing pair of one window becomes
 * the opening pair of the next, so neighbouring pieces share edges.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[ExecuteInEditMode]

public class AirPathMark : MonoBehaviour
{
    private MeshFilter meshFilter;

    private Vector3[] vertices;
    private int[] triangles;
    private Vector2[] uv;

    private void Awake()
    {
        meshFilter = GetComponent<MeshFilter>();
    }
    public void InitPathMark()
    {
        int airWayPointsLength = SceneManager.Instance.airWayPoints.Length;	
        // With fewer than three waypoints nothing is built, and any mesh already on the filter
        // stays as it was.
        if (airWayPointsLength < 3)
            return;

        // Each window of three waypoints gets six vertices: 0 and 1 open the strip, 2 and 3 sit at
        // the middle waypoint across the incoming leg, and 4 and 5 sit at the same waypoint across
        // the outgoing leg.
        vertices = new Vector3[(airWayPointsLength - 2) * 6 + 2];
        triangles = new int[(airWayPointsLength - 2) * 12 + 6];
        uv = new Vector2[(airWayPointsLength - 2) * 6 + 2];

        Vector3 v5 = Vector3.zero;
        Vector3 v6 = Vector3.zero;

        bool v5Defined = false;
        bool v6Defined = false;

        for (int i = 0; i < airWayPointsLength - 2; i++)
        {
            Vector3 v1 = SceneManager.Instance.airWayPoints[i + 0].position;
            Vector3 v2 = SceneManager.Instance.airWayPoints[i + 1].position;
            Vector3 v3 = SceneManager.Instance.airWayPoints[i + 2].position;

            // Находим единичный вектор направления:
            Vector3 vector = v2 - v1;
            vector.Normalize();

            // Находим перпендикулярный к вектору направления:
            Vector3 perVect = Vector3.Cross(vector, Vector3.up);
            perVect.Normalize();

            // Only the first window takes its opening pair from v1; later windows reuse the pair
            // saved at the end of the previous one.
            if (!v5Defined)
            {
                v5 = v1 + perVect * 2.0f;
                v5Defined = true;
            }

            if (!v6Defined)
            {
                v6 = v1 + -1.0f * perVect * 2.0f;
                v6Defined = true;
            }


            vertices[i * 6 + 0] = v5;
            vertices[i * 6 + 1] = v6;
            vertices[i * 6 + 2] = v2 + 1.0f * perVect * 2.0f;
            vertices[i * 6 + 3] = v2 + -1.0f * perVect * 2.0f;

            // Находим единичный вектор направления для следующей группы вершин:
            vector = v3 - v2;
            vector.Normalize();

            // Находим перпендикулярный к вектору направления:
            perVect = Vector3.Cross(vector, Vector3.up);
            perVect.Normalize();

            vertices[i * 6 + 4] = v2 + 1.0f * perVect * 2.0f;
            vertices[i * 6 + 5] = v2 + -1.0f * perVect * 2.0f;

            // Задаем вершины треугольников:
            triangles[i * 12 + 0] = i * 6 + 0;
            triangles[i * 12 + 1] = i * 6 + 5;
            triangles[i * 12 + 2] = i * 6 + 1;

            triangles[i * 12 + 3] = i * 6 + 0;
            triangles[i * 12 + 4] = i * 6 + 2;
            triangles[i * 12 + 5] = i * 6 + 5;

            triangles[i * 12 + 6] = i * 6 + 2;
            triangles[i * 12 + 7] = i * 6 + 3;
            triangles[i * 12 + 8] = i * 6 + 5;

            triangles[i * 12 + 9] = i * 6 + 2;
            triangles[i * 12 + 10] = i * 6 + 4;
            triangles[i * 12 + 11] = i * 6 + 3;

            v5 = vertices[i * 6 + 4];
            v6 = vertices[i * 6 + 5];

            // Задаем UV координаты:
            uv[i * 6 + 0] = new Vector2(0, 0);
            uv[i * 6 + 1] = new Vector2(0, 1);
            uv[i * 6 + 2] = new Vector2(0, 0);
            uv[i * 6 + 3] = new Vector2(0, 1);
            uv[i * 6 + 4] = new Vector2(0, 0);
            uv[i * 6 + 5] = new Vector2(0, 1);
        }

        // Each call makes a new Mesh, and meshFilter must already be set by Awake, or the
        // assignment below throws.
        Mesh meshObj = new Mesh();

        meshObj.vertices = vertices;
        meshObj.triangles = triangles;
        meshObj.uv = uv;

        meshFilter.mesh = meshObj;
    }
}
