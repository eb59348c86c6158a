/*
 * Builds a flat mesh of nine quads that covers a square of side Values.Instance.GridSize centred
 * on the origin. Eight of the quads form a semi-transparent red ring around a centre quad that
 * keeps the default transparent colour. Generate lays out a 4x4 table of corner points, copies
 * them into per-quad vertices, and sets the triangles, UVs and colours once. SetInnerSize later
 * moves only the four inner points and rebuilds the vertices, so it can move the ring's inner
 * edge. Awake creates the mesh and the table, so it must run before SetInnerSize.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class ClosingArea : MonoBehaviour
{
    private Mesh mesh;

    /// <summary>
    /// These are the corners of the full square, in the order (-,-), (+,-), (-,+), (+,+).
    /// SetTablePoints pairs each inner point with the outer corner at the same index.
    /// </summary>
    private Vector3[] outers;
    public string sortingLayerName;
    public int sortingOrder;

    // Table Points
    private int xSize = 4;
    private int ySize = 4;
    /// <summary>
    /// table[i][j] is a 4x4 grid of points: i picks the row, whose y comes from the outer corners,
    /// and j picks the column, whose x comes from them.
    /// </summary>
    private Vector3[][] table;

    // Mesh Informations
    private Vector3[] vertices;
    private int[] triangles;
    private Vector2[] uv;
    private Vector2[] uvs;
    private Color32[] colors;

    private void Awake()
    {
        uv = new Vector2[4];
        uv[0] = new Vector2(0.0f, 1.0f);
        uv[1] = new Vector2(1.0f, 1.0f);
        uv[2] = new Vector2(0.0f, 0.0f);
        uv[3] = new Vector2(1.0f, 0.0f);

        Generate();
        // The sorting values are applied to the renderer so that this mesh is ordered among 2D
        // sprite renderers.
        GetComponent<MeshRenderer>().sortingLayerName = sortingLayerName;
        GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
    }

    void Generate()
    {
        // The cast truncates toward zero. A GridSize of 25 gives (int)(-12.5) = -12, so the square
        // spans -12 to 12.
        int x = (int)(-Values.Instance.GridSize / 2f);
        int y = x;

        outers = new Vector3[] { new Vector3(x, y),
                                 new Vector3(-x, y),
                                 new Vector3(x, -y) ,
                                 new Vector3(-x, -y) };

        // Cache Mesh information
        GetComponent<MeshFilter>().mesh = mesh = new Mesh();
        mesh.name = "ClosingArea";

        // Structure the area
        table = new Vector3[xSize][];
        for (int i = 0; i < xSize; i++)
        {
            table[i] = new Vector3[ySize];
        }

        // Generate vertices and cache them for later usage
        vertices = new Vector3[(xSize - 1) * (ySize - 1) * 4];
        uvs = new Vector2[vertices.Length];
        colors = new Color32[vertices.Length];

        triangles = new int[(xSize - 1) * (ySize - 1) * 6];

        // Passing outers as the inner points collapses every inner point onto its corner. The
        // eight ring quads then have zero area, and only the centre quad, which spans the whole
        // square, is visible until SetInnerSize is called.
        SetTablePoints(outers);
        SetVertices();
        SetTriangles();
        SetUVandColor();
    }

    /// <summary>
    /// Each block fills the 2x2 cell at one corner of the table: the outer corner, the inner point,
    /// and two mixed points that take x from one and y from the other, so every ring edge stays
    /// axis-aligned. Set writes into the array element in place, because an array element of struct
    /// type is a variable. The inners array needs four points in the same corner order as outers.
    /// </summary>
    private void SetTablePoints(Vector3[] inners)
    {
        table[0][0] = outers[0];
        table[0][1].Set(inners[0].x, outers[0].y, 0);
        table[1][0].Set(outers[0].x, inners[0].y, 0);
        table[1][1] = inners[0];

        table[0][3] = outers[1];
        table[0][2].Set(inners[1].x, outers[1].y, 0);
        table[1][3].Set(outers[1].x, inners[1].y, 0);
        table[1][2] = inners[1];

        table[3][0] = outers[2];
        table[3][1].Set(inners[2].x, outers[2].y, 0);
        table[2][0].Set(outers[2].x, inners[2].y, 0);
        table[2][1] = inners[2];

        table[3][3] = outers[3];
        table[3][2].Set(inners[3].x, outers[3].y, 0);
        table[2][3].Set(outers[3].x, inners[3].y, 0);
        table[2][2] = inners[3];
    }

    private void SetVertices()
    {
        int index = 0;
        // Quad (i,j) starts at vertex 4*(3i+j). For example, the centre quad (1,1) starts at
        // vertex 16.
        for (int i = 0; i < xSize - 1; i++)
        {
            for (int j = 0; j < ySize - 1; j++)
            {
                vertices[index    ] = table[i    ][j    ];
                vertices[index + 1] = table[i    ][j + 1];
                vertices[index + 2] = table[i + 1][j    ];
                vertices[index + 3] = table[i + 1][j + 1];
                index += 4;
            }
        }

        mesh.vertices = vertices;
    }

    private void SetTriangles()
    {
        int vert = 0;
        for (int tris = 0; tris < triangles.Length; tris += 6, vert += 4)
        {
            // The index patterns (0,2,1) and (1,2,3) split each quad along its v1-v2 diagonal, and
            // both triangles have the same winding.
            triangles[tris   ] = vert;
            triangles[tris+1 ] = vert + 2;
            triangles[tris+2 ] = vert + 1;

            triangles[tris+3 ] = vert + 1;
            triangles[tris+4 ] = vert + 2;
            triangles[tris+5 ] = vert + 3;
        }

        mesh.triangles = triangles;
    }

    private void SetUVandColor()
    {
        Color32 color = Color.red;
        // An alpha of 128 out of 255 makes the ring roughly half transparent.
        color.a = 128;
        for (int i = 0; i < vertices.Length; i += 4)
        {
            uvs[i    ] = uv[0];
            uvs[i + 1] = uv[1];
            uvs[i + 2] = uv[2];
            uvs[i + 3] = uv[3];

            // Index 16 is the centre quad. Skipping it leaves its colours at the all-zero Color32
            // default, which is fully transparent.
            if (i != 16 )
            {
                colors[i] = color;
                colors[i + 1] = color;
                colors[i + 2] = color;
                colors[i + 3] = color;
            }
        }

        mesh.uv = uvs;
        mesh.colors32 = colors;
    }

    public void SetInnerSize(Vector3[] inner)
    {
        // Only the positions change here, so the triangles, UVs and colours set by Generate stay
        // valid.
        SetTablePoints(inner);
        SetVertices();
    }
}
