/*
 * Builds a layered Unity mesh from a closed outline and cuts it again and again. Init turns the
 * outline into a sub layer with bevelled convex corners and an inset supper layer, then
 * BuildFacesOverVertices triangulates the layer caps, stitches quads between consecutive edges,
 * fills three submeshes and derives UVs. Cut slices each layer along a line that moves further
 * toward the processed shape the deeper the layer lies. It replaces the removed vertex run with
 * the two intersection points, stores the cut-away run in the cp_ lists and rebuilds the mesh.
 * Another instance adopts that piece through Create(MeshCreator), which clears the cp_ lists on
 * the source, so each piece is handed over once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using iSlash;
using MCShape;

/// <summary>
/// The MeshFilter is required because BuildFacesOverVertices replaces its mesh on every rebuild;
/// the MeshRenderer draws the three submeshes built there.
/// </summary>
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class MeshCreator : MonoBehaviour
{
	/// <summary>
	/// Horizontal shift of the cut line per unit of layer depth in Cut: with 0.75 and a layer 0.2
	/// deep, the line moves 0.15 toward the shape being processed, which slopes the cut face.
	/// </summary>
	public float cutSlope = 0.75f;
	
    /// <summary>
    /// Layer dimensions read by Init (heights, insets, corner bevel) and by Cut (baseHeight).
    /// </summary>
    public MeshCreatorSettings settings = new MeshCreatorSettings(0.1f, 0f, 0.05f, 0.05f, 0.1f, 0.04f);

	/// <summary>
	/// Layer outlines as ordered polygons: subVertices is the bevelled outline and supperVertices
	/// the inset outline at z = -supperHeight. Cut keeps each list's order so that positions match
	/// the index ranges it computes.
	/// </summary>
	public List<MCShape.MCVertex> subVertices;
	public List<MCShape.MCVertex> downVertices;
	public List<MCShape.MCVertex> upperVertices;
	public List<MCShape.MCVertex> supperVertices;

    /// <summary>
    /// BuildFacesOverVertices turns each edge and its successor into one quad, with the last edge
    /// pairing with the first, so list order is the order of the side strip.
    /// </summary>
    public List<MCShape.MCEdge> subEdges = new List<MCShape.MCEdge>(10);
    public List<MCShape.MCEdge> firstEdges = new List<MCShape.MCEdge>(10);
    public List<MCShape.MCEdge> secondEdges = new List<MCShape.MCEdge>(10);
    
    /// <summary>
    /// Hand-over slot for the piece removed by Cut. Cut fills the sub, upper and supper copies when
    /// that layer's cut succeeded, and Create(MeshCreator) on another instance takes them and nulls
    /// them here.
    /// </summary>
    public List<MCShape.MCVertex> cp_subVertices;
    public List<MCShape.MCVertex> cp_downVertices;
    public List<MCShape.MCVertex> cp_upperVertices;
    public List<MCShape.MCVertex> cp_supperVertices;
    public List<MCShape.MCEdge> cp_subEdges;
    public List<MCShape.MCEdge> cp_firstEdges;
    public List<MCShape.MCEdge> cp_secondEdges;

	public Vector3[] debugDrawVertices;

    /// <summary>
    /// Nulling marks that no piece is pending, which is what the null check at the start of
    /// Create(MeshCreator) relies on; the lists now belong to the adopting instance.
    /// </summary>
    public void CleanUpRemovePieceData()
    {
        cp_subVertices = null;
        cp_downVertices = null;
        cp_upperVertices = null;
        cp_supperVertices = null;
        cp_subEdges = null;
        cp_firstEdges = null;
        cp_secondEdges = null;
    }

    /// <summary>
    /// Adopts the piece left by the other instance's last Cut. If no piece is pending
    /// (cp_subVertices is null), it returns null and leaves this instance untouched. Otherwise it
    /// takes the lists by reference, clears them on the source so a second call gets nothing,
    /// rebuilds this mesh and returns the piece's sub-layer positions.
    /// </summary>
    public Vector3[] Create(MeshCreator mainMeshCreator)
    {
        subVertices = mainMeshCreator.cp_subVertices;
        
        if(subVertices == null)
            return null;

        subEdges = mainMeshCreator.cp_subEdges;
        downVertices = mainMeshCreator.cp_downVertices;
        upperVertices = mainMeshCreator.cp_upperVertices;
        supperVertices = mainMeshCreator.cp_supperVertices;

        firstEdges = mainMeshCreator.cp_firstEdges;
        secondEdges = mainMeshCreator.cp_secondEdges;

        // Must come after every cp_ field has been read, since it nulls all of them.
        mainMeshCreator.CleanUpRemovePieceData();

        // Any edge list that arrived null is skipped by BuildFacesOverVertices.
        BuildFacesOverVertices();

        return MCHelper.ConvertToVectorArray(subVertices);
    }

    /// <summary>
    /// Copies the down, upper and supper vertex lists and the first and second edge lists of the
    /// other instance into new list containers; sub vertices and sub edges are not taken. A null
    /// argument does nothing, while a null list on the source makes the List constructor throw
    /// ArgumentNullException.
    /// </summary>
    public void CloneFrom(MeshCreator mainMeshCreator)
    {
        if(mainMeshCreator != null)
        {
            downVertices = new List<MCShape.MCVertex>(mainMeshCreator.downVertices);
            upperVertices = new List<MCShape.MCVertex>(mainMeshCreator.upperVertices);
            supperVertices = new List<MCShape.MCVertex>(mainMeshCreator.supperVertices);

            firstEdges = new List<MCShape.MCEdge>(mainMeshCreator.firstEdges);
            secondEdges = new List<MCShape.MCEdge>(mainMeshCreator.secondEdges);
        }
    }

    /// <summary>
    /// Builds a fresh shape from an outline and returns its sub-layer positions: two per convex
    /// corner and one per reflex corner.
    /// </summary>
    public Vector3[] Create(Vector3[] someInputVertices)
	{
		Init(someInputVertices);
		
		return MCHelper.ConvertToVectorArray(subVertices);
	}

    /// <summary>
    /// Turns a closed outline into the starting layers and renders them. The depths derived here
    /// (realUpperHeight, supperHeight, supperInset) are reused by every later Cut, so changes to
    /// the settings they come from only take effect on the next Init.
    /// </summary>
    public void Init(Vector3[] baseVertices)
    {
        // Runs first so that the reflex test, the bevels and the insets all see the order
        // MCHelper.Reverse leaves; the sign of the reflex test depends on that winding.
        MCHelper.Reverse(baseVertices);

        // Forcing baseHeight to 0 makes realUpperHeight equal upperHeight and skips the
        // base-height shift in Cut unless baseHeight is raised later. Example: upperHeight 0.2,
        // bevelHeight 0.1, upperInset 0.05 and bevelInset 0.02 give realUpperHeight 0.2,
        // supperHeight 0.3 and supperInset 0.07.
        settings.baseHeight = 0f;
        realUpperHeight = settings.baseHeight + settings.upperHeight;
        supperHeight = realUpperHeight + settings.bevelHeight;
        supperInset = settings.upperInset + settings.bevelInset;

        // Each corner's reflex flag decides whether it stays as one sub vertex or splits into two
        // bevel points, so the flags also size the lists below.
        bool[] reflexAngles = new bool[baseVertices.Length];

        for (int i = 0; i < reflexAngles.Length; i++)
        {
            reflexAngles[i] = IsReflexAngle(MCHelper.Prev(baseVertices, i), baseVertices[i], MCHelper.Next(baseVertices, i));
        }

        // Example: a square has four convex corners, so vertexCount is 8; an L-shape with five
        // convex corners and one reflex corner gives 11.
        int vertexCount = 0;
        int baseVertexCount = baseVertices.Length;

        foreach (bool isReflex in reflexAngles)
        {
            if (isReflex)
                vertexCount++;
            else
                vertexCount += 2;
        }

        firstEdges = new List<MCShape.MCEdge>(vertexCount);
        secondEdges = new List<MCShape.MCEdge>(vertexCount);
        subEdges = new List<MCShape.MCEdge>(vertexCount);
        subVertices = new List<MCShape.MCVertex>(vertexCount);
        downVertices = new List<MCShape.MCVertex>(vertexCount);

        for (int i = 0; i < baseVertices.Length; i++)
        {
            // Bevel points sit on both edges at distance cornerBevel / (2 sin(angle/2)) from the
            // corner. Example: a 90° corner with cornerBevel 0.1 gives a factor of 1/sin 45° ≈
            // 1.414 and a distance of ≈ 0.0707. Very sharp corners make the factor large, but
            // MoveTowards never goes past the neighbouring vertex.
            float angle = Vector3.Angle(MCHelper.Prev(baseVertices, i) - baseVertices[i], MCHelper.Next(baseVertices, i) - baseVertices[i]);
            float angleRad = Mathf.Deg2Rad * angle;
            float bevelFactor = 1f / Mathf.Sin(angleRad / 2f);
            float bevelDistance = settings.cornerBevel * bevelFactor / 2f;

            // Reflex corners are not bevelled and keep a single vertex at their original position.
            if (reflexAngles[i])
            {
                subVertices.Add(new MCShape.MCVertex(baseVertices[i]));
            }
            else
            {
                // The point toward the previous vertex is added before the one toward the next, so
                // the sub outline keeps the input's direction.
                Vector3 prevBevelPoint = Vector3.MoveTowards(baseVertices[i], MCHelper.Prev(baseVertices, i), bevelDistance);
                Vector3 nextBevelPoint = Vector3.MoveTowards(baseVertices[i], MCHelper.Next(baseVertices, i), bevelDistance);
                subVertices.Add(new MCShape.MCVertex(prevBevelPoint));
                subVertices.Add(new MCShape.MCVertex(nextBevelPoint));
            }
        }

        // One supper vertex per base corner with no bevel splitting, so supper indices do not line
        // up with sub indices.
        supperVertices = new List<MCShape.MCVertex>(baseVertexCount);

        for (int i = 0; i < baseVertices.Length; i++)
        {
            Vector3 prev = MCHelper.Prev(baseVertices, i);
            Vector3 next = MCHelper.Next(baseVertices, i);

            // Each supper vertex lies supperInset from both adjacent edges along the corner
            // bisector; the argument order decides which side the inset goes to (see UpperPoint's
            // sign check).
            Vector3 supperPoint = UpperPoint(prev, baseVertices[i], next, supperInset);
            // The supper layer sits at negative z, the same sign Cut uses for the upper and supper
            // intersection vertices.
            supperPoint.z = -supperHeight;

            supperVertices.Add(new MCShape.MCVertex(supperPoint));
        }

        // The upper layer starts empty, and BuildFacesOverVertices has no pass for it. The edge
        // lists are also empty here, so the first render holds only the sub and supper caps.
        upperVertices = new List<MCShape.MCVertex>(vertexCount);

        BuildFacesOverVertices();
    }

	/// <summary>
	/// Depths derived in Init: realUpperHeight for the upper layer and supperHeight for the deepest
	/// layer. Cut uses them both as z values and to scale the cut-line shift.
	/// </summary>
	protected float realUpperHeight;
    protected float supperHeight;
    protected float supperInset;

    /// <summary>
    /// Allowed range for the extra UV offset, computed once by the first BuildFacesOverVertices so
    /// that every UV stays within 0.05..0.95.
    /// </summary>
    public Vector2 minTextureOffset;
    public Vector2 maxTextureOffset;
    /// <summary>
    /// Depth reference for UVs: maxZ is minZ plus the mesh's z extent until
    /// InitMainShapeExtraTextureOffset freezes it.
    /// </summary>
    public float minZ;
    public float maxZ;

    /// <summary>
    /// Rebuilds the whole Unity mesh from the current layer lists. The sub positions go first, and
    /// their cap triangles (indices2) refer to them by position, so they must stay at the front of
    /// the combined vertex array. The supper cap and the sub, first and second edge quads are
    /// appended after them in that order. All normals are negated at the end, and UVs are projected
    /// from x and y with a depth-dependent shift along each normal's horizontal part.
    /// </summary>
    private void BuildFacesOverVertices()
    {
        int[] indices;
        int[] indices2;
        int[] indices3;

        // Destroying the old mesh first stops rebuilds from piling up mesh objects; reading mesh
        // again then yields a fresh empty mesh, because the MeshFilter.mesh getter creates one
        // when none is assigned.
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        Destroy(meshFilter.mesh);
        meshFilter.mesh = null;

        Mesh m = meshFilter.mesh;

        List<int> backFaceIndexes = new List<int>();

        // Perimeter pairs walk the outline backwards and close the loop. Example with four sub
        // vertices: 3,2, 2,1, 1,0, 0,3.
        for (int index = subVertices.Count - 1; index >= 0; index--)
        {
            backFaceIndexes.Add(index);
            if (index - 1 < 0)
                backFaceIndexes.Add(subVertices.Count - 1);
            else
                backFaceIndexes.Add(index - 1);
        }

        Triangulator triangulator = new Triangulator(MCHelper.ConvertToVectorArray(subVertices), backFaceIndexes, new Vector3(0f, 0f, 1f));

        // Only indices2 from this fill is used, as submesh 2.
        triangulator.Fill(out indices, out indices2, out indices3);

        Vector3[] subVerticesNormals = new Vector3[subVertices.Count];

        for (int i = 0; i < subVertices.Count; i++)
        {
            // Set to -z here and turned into +z by the final negation.
            subVerticesNormals[i] = new Vector3(0f, 0f, -1f);
        }

        // The sub vertices enter with no triangles of their own; their cap is drawn only through
        // submesh 2.
        MCShape.Meshling mainMeshTriangles = new MCShape.Meshling(MCHelper.ConvertToVectorArray(subVertices), null, subVerticesNormals, null);
        
        #region supperVertices

        // Needs at least one supper vertex, since the first one is read unconditionally.
        if (supperVertices != null)
        {
            int[] supperIndices;
            int[] supperIndices2;
            int[] supperIndices3;

            List<Vector3> supperTrisVectors = new List<Vector3>(MCHelper.ConvertToVectorArray(supperVertices));

            // Drops any vertex equal to the one just before it, so zero-length edges do not reach
            // the triangulator; only neighbours are compared, not the last with the first.
            // Example: A, A, B, C gives distinct A, B, C with original indices 0, 2, 3.
            List<Vector3> distinctSupperTrisVectors = new List<Vector3>();
            distinctSupperTrisVectors.Add(supperTrisVectors[0]);

            List<int> sameSupperVectorIndices = new List<int>();

            sameSupperVectorIndices.Add(0);

            for (int index = 1; index < supperTrisVectors.Count; index++)
            {
                if (supperTrisVectors[index] != supperTrisVectors[index - 1])
                {
                    distinctSupperTrisVectors.Add(supperTrisVectors[index]);

                    sameSupperVectorIndices.Add(index);
                }
            }
            
            List<int> distinctSupperPerimeterTriangleIndices = new List<int>();

            // Unlike the sub perimeter, this one runs forwards, pairs the last vertex back to 0
            // and is triangulated with normal -z.
            for (int index = 0; index < distinctSupperTrisVectors.Count; index++)
            {
                distinctSupperPerimeterTriangleIndices.Add(index);
                if (index + 1 == distinctSupperTrisVectors.Count)
                    distinctSupperPerimeterTriangleIndices.Add(0);
                else
                    distinctSupperPerimeterTriangleIndices.Add(index + 1);
            }

            triangulator = new Triangulator(distinctSupperTrisVectors.ToArray(), distinctSupperPerimeterTriangleIndices, new Vector3(0f, 0f, -1f));
            triangulator.Fill(out supperIndices, out supperIndices2, out supperIndices3);

            // remap distinct to original supper vertex indice order
            for (int index = 0; index < supperIndices2.Length; index++)
            {
                // Maps distinct indices back to positions in supperVertices; with the example
                // above, distinct index 1 becomes 2, so the duplicate at 1 is never referenced.
                supperIndices2[index] = sameSupperVectorIndices[supperIndices2[index]];
            }

            Vector3[] normals = new Vector3[supperVertices.Count];

            for (int i = 0; i < supperVertices.Count; i++)
            {
                // Set to +z, which the final negation turns into -z, the opposite of the sub cap.
                normals[i] = new Vector3(0f, 0f, 1f);
            }

            mainMeshTriangles = MCHelper.AppendMeshling(mainMeshTriangles, new MCShape.Meshling(MCHelper.ConvertToVectorArray(supperVertices), supperIndices2, normals, null));
        }
        #endregion
        
        #region subEdges
        // Each edge and its successor bound one side quad with corners this.v1, next.v1, next.v2,
        // this.v2; the last edge pairs with the first.
        if (subEdges != null)
        {
            for (int index = 0; index < subEdges.Count; index++)
            {
                int[] subIndices;
                Vector3[] subNormals;
                MCShape.MCEdge thisEdge = subEdges[index];
                MCShape.MCEdge nextEdge = subEdges[(index + 1) % subEdges.Count];
                Vector3[] points = new Vector3[4] { thisEdge.v1.pos, nextEdge.v1.pos, nextEdge.v2.pos, thisEdge.v2.pos };

                MCHelper.MakeQuad(out subIndices, out subNormals, points);

                MCShape.Meshling edgeMeshling = new MCShape.Meshling(points, subIndices, subNormals, null);

                // A clockwise-cut edge followed by a counter-clockwise-cut one are the pair
                // HandleEdges places at the two ends of a cut, so this quad spans the cut. Its
                // indices go in the last Meshling argument instead of the second, which keeps them
                // apart from the ordinary side quads.
                if (thisEdge.IsCutClockWise() && nextEdge.IsCutCounterClockWise())
                    edgeMeshling = new MCShape.Meshling(points, null, subNormals, subIndices);
                
                mainMeshTriangles = MCHelper.AppendMeshling(mainMeshTriangles, edgeMeshling);
            }
        }
        #endregion

        #region firstEdges

        if (firstEdges != null)
        {
            for (int index = 0; index < firstEdges.Count; index++)
            {
                int[] firstTrisIndices;
                Vector3[] firstTrisNormals;
                MCShape.MCEdge thisEdge = firstEdges[index];
                MCShape.MCEdge nextEdge = firstEdges[(index + 1) % firstEdges.Count];
                Vector3[] points = new Vector3[4] { thisEdge.v1.pos, nextEdge.v1.pos, nextEdge.v2.pos, thisEdge.v2.pos };

                MCHelper.MakeQuad(out firstTrisIndices, out firstTrisNormals, points);

                MCShape.Meshling edgeMeshling = new MCShape.Meshling(points, firstTrisIndices, firstTrisNormals, null);
                // Same cut-spanning rule as for the sub edges.
                if (thisEdge.IsCutClockWise() && nextEdge.IsCutCounterClockWise())
                    edgeMeshling = new MCShape.Meshling(points, null, firstTrisNormals, firstTrisIndices);

                mainMeshTriangles = MCHelper.AppendMeshling(mainMeshTriangles, edgeMeshling);
            }
        }
        #endregion

        #region secondEdges

        if (secondEdges != null)
        {
            for (int index = 0; index < secondEdges.Count; index++)
            {
                int[] secondTrisIndices;
                Vector3[] secondTrisNormals;
                MCShape.MCEdge thisEdge = secondEdges[index];
                MCShape.MCEdge nextEdge = secondEdges[(index + 1) % secondEdges.Count];
                Vector3[] points = new Vector3[4] { thisEdge.v1.pos, nextEdge.v1.pos, nextEdge.v2.pos, thisEdge.v2.pos };

                MCHelper.MakeQuad(out secondTrisIndices, out secondTrisNormals, points);

                MCShape.Meshling edgeMeshling = new MCShape.Meshling(points, secondTrisIndices, secondTrisNormals, null);
                // Same cut-spanning rule as for the sub edges.
                if (thisEdge.IsCutClockWise() && nextEdge.IsCutCounterClockWise())
                    edgeMeshling = new MCShape.Meshling(points, null, secondTrisNormals, secondTrisIndices);

                mainMeshTriangles = MCHelper.AppendMeshling(mainMeshTriangles, edgeMeshling);
            }
        }
        #endregion

        // Every normal is flipped exactly once here, so the signs chosen above are the opposite of
        // those that end up in the mesh.
        for (int index = 0; index < mainMeshTriangles.normals.Length; index++)
        {
            mainMeshTriangles.normals[index] = mainMeshTriangles.normals[index] * -1f;
        }

        #region Build Sub Mesh

        m.vertices = mainMeshTriangles.vertices;
        m.normals = mainMeshTriangles.normals;

        // Submesh 0 takes the triangles gathered as main triangles, 1 those gathered as sub-mesh
        // triangles (the cut-spanning quads), and 2 the sub cap.
        m.subMeshCount = 3;
        
        m.SetTriangles(mainMeshTriangles.triangles, 0);

        // SetTriangles needs an array, so a missing list becomes an empty one and submesh 1 stays
        // empty.
        if (mainMeshTriangles.subMeshTriangles == null)
            mainMeshTriangles.subMeshTriangles = new int[0];

        m.SetTriangles(mainMeshTriangles.subMeshTriangles, 1);
        m.SetTriangles(indices2, 2);
        #endregion
        #region texture
        int len = m.vertices.Length;
        Vector2[] uvs = new Vector2[len];

        // Until InitMainShapeExtraTextureOffset runs, maxZ follows the current mesh depth;
        // afterwards it stays fixed, so later cuts keep the same UV reference. Example: minZ 0 and
        // a mesh spanning z 0 to -0.3 give maxZ 0.3.
        if (!textureOffsetSet)
        {
            m.RecalculateBounds();
            maxZ = minZ + m.bounds.size.z;
        }

        Vector3[] verts = m.vertices;
        for (int i = 0; i < len; i++)
        {
            Vector2 uv = Vector2.zero;
            uv.x = verts[i].x;
            uv.y = verts[i].y;
            // Depth is measured from maxZ down to the vertex. With maxZ 0.3, a vertex at z = -0.3
            // gets 0 and one at z = 0 gets 0.3, which moves its UV 0.6 units against its
            // horizontal normal before scaling. Cap vertices have no horizontal normal part, and
            // normalizing a zero vector gives zero, so they are not moved.
            float depth = maxZ - Mathf.Abs(mainMeshTriangles.vertices[i].z);
            Vector3 normalShift = mainMeshTriangles.normals[i];
            normalShift.z = 0f;
            normalShift = normalShift.normalized * depth * -2f;
            uv.x += normalShift.x;
            uv.y += normalShift.y;
            // Scaling and then recentring: with textureScale 0.1 and no extra offset, a point at x
            // 2, y -1 maps to 0.7, 0.4; the added 0.5 matches baseTextureOffset.
            uv *= textureScale;
            uv.x += 0.5f + extraTextureOffset.x;
            uv.y += 0.5f + extraTextureOffset.y;
            uvs[i] = uv;
        }

        // Computed once, from the UVs of the first build. The two offsets bound the extra offset
        // so that every UV stays inside 0.05..0.95. Example: x UVs spanning 0.3 to 0.8 give -0.25
        // and 0.15.
        if (!textureOffsetLimitsSet)
        {
            float minX = 10;
            float maxX = -10;
            float minY = 10;
            float maxY = -10;
            for (int i = 0; i < len; i++)
            {
                Vector2 tmpuv = uvs[i];
                if (tmpuv.x > maxX)
                    maxX = tmpuv.x;
                if (tmpuv.x < minX)
                    minX = tmpuv.x;
                if (tmpuv.y > maxY)
                    maxY = tmpuv.y;
                if (tmpuv.y < minY)
                    minY = tmpuv.y;
            }
            minTextureOffset = new Vector2(-minX + 0.05f, -minY + 0.05f);
            // Non-finite results fall back to 0.01, so the limits are always finite numbers.
            if (float.IsInfinity(minTextureOffset.x) || float.IsNaN(minTextureOffset.x))
                minTextureOffset.x = 0.01f;
            if (float.IsInfinity(minTextureOffset.y) || float.IsNaN(minTextureOffset.y))
                minTextureOffset.y = 0.01f;

            maxTextureOffset = new Vector2(0.95f - maxX, 0.95f - maxY);
            if (float.IsInfinity(maxTextureOffset.x) || float.IsNaN(maxTextureOffset.x))
                maxTextureOffset.x = 0.01f;
            if (float.IsInfinity(maxTextureOffset.y) || float.IsNaN(maxTextureOffset.y))
                maxTextureOffset.y = 0.01f;

            textureOffsetLimitsSet = true;
        }

        m.uv = uvs;
        #endregion
    }

    /// <summary>
    /// baseTextureOffset matches the 0.5 recentring in the UV loop; extraTextureOffset is added on
    /// top and is set once by InitMainShapeExtraTextureOffset.
    /// </summary>
    private Vector2 baseTextureOffset = new Vector2(0.5f, 0.5f);
    private Vector2 extraTextureOffset = new Vector2(0f, 0f);

    /// <summary>
    /// Total UV shift of every vertex: 0.5 plus the extra offset on each axis.
    /// </summary>
    public Vector2 totalTextureOffset
    {
        get { return extraTextureOffset + baseTextureOffset; }
    } 

    /// <summary>
    /// textureOffsetSet makes InitMainShapeExtraTextureOffset one-shot and freezes maxZ;
    /// textureOffsetLimitsSet makes the UV limit computation one-shot.
    /// </summary>
    private bool textureOffsetSet = false;
    private bool textureOffsetLimitsSet = false;

    /// <summary>
    /// Scale from positions to UV units; 0.1 maps ten position units to one texture width.
    /// </summary>
    public float textureScale = 0.1f;
    /// <summary>
    /// Read by HandleLayer as the removal range whenever useOverrideCutResult is true.
    /// </summary>
    private MeshCreator.CutResult overrideCutResult;

    /// <summary>
    /// Shifts the current UVs once by the given offset and stores it, so every later rebuild
    /// includes it through the UV formula without another shift. It also stops maxZ from following
    /// the mesh depth. Example: UV 0.7, 0.4 with offset 0.1, -0.05 becomes 0.8, 0.35. Later calls
    /// do nothing.
    /// </summary>
    public void InitMainShapeExtraTextureOffset(Vector2 anExtraTextureOffset)
    {
        if (!textureOffsetSet)
        {
            textureOffsetSet = true;
            Mesh m = GetComponent<MeshFilter>().mesh;
            
            Vector2[] uv = m.uv;
            extraTextureOffset = anExtraTextureOffset;
            // move 
            for (int i = 0, len = m.uv.Length; i < len; i++)
            {
                uv[i].x = uv[i].x + extraTextureOffset.x;
                uv[i].y = uv[i].y + extraTextureOffset.y;
            }

            m.uv = uv;
        }
    }

    /// <summary>
    /// Dry run of a cut. The sub layer must split with both ends of the removed run found, and then
    /// the supper layer must not report a tangled main shape. Both tests run with initialTest set,
    /// so nothing is logged and no fallback line is tried; both use the unshifted line with z 0.
    /// </summary>
    public bool DoesAllowCut(Vector3 cutPointOne, Vector3 cutPointTwo, bool usingFirstShape, bool firstShapeIsToTheRightOfCut)
    {
        MCHelper.Indexify(subVertices);
        MCHelper.Indexify(downVertices);
        MCHelper.Indexify(upperVertices);
        MCHelper.Indexify(supperVertices);

        // Lengthens the line by 1% past each end, as Cut does, so the test sees the same line.
        // Example: 0,0 to 10,0 becomes -0.1,0 to 10.1,0.
        MultiplyLineSegment(ref cutPointOne, ref cutPointTwo, 1.01f);

        
        HandleLayerData handleLayerData = new HandleLayerData(cutPointOne, cutPointTwo, cutPointOne, cutPointTwo, 0f, 
                                                              usingFirstShape, firstShapeIsToTheRightOfCut);

        LayerCutInfo subLayerCutInfo = HandleLayer(handleLayerData, null, 
                                                   subVertices, false, "subLayer", MCShape.ShapeLayer.SubLayer,  true);

        // A success with a -1 index means no removable run was found, which also refuses the cut.
        bool allowCut = subLayerCutInfo.valid && subLayerCutInfo.cutSuccess && subLayerCutInfo.cutStartIndex != -1 && subLayerCutInfo.cutEndIndex != -1;

        if (allowCut)
        {
            handleLayerData = new HandleLayerData(cutPointOne, cutPointTwo, cutPointOne, cutPointTwo, 0f, 
                                                  usingFirstShape, firstShapeIsToTheRightOfCut);
            
            LayerCutInfo supLayerCutInfo = HandleLayer(handleLayerData, null, 
                                                   supperVertices, false, "supperLayer", MCShape.ShapeLayer.SupperLayer,  true);   
                        
            if (supLayerCutInfo.mainShapeTangled)
                allowCut = false;
        }

        return allowCut;
    }

    /// <summary>
    /// Cuts all layers and rebuilds. The sub layer is cut on the given line, while the supper and
    /// upper lines move toward the processed shape by cutSlope times their depth, so deeper layers
    /// lose more. A first supper pass probes the cut: if it fails or tangles, upper and supper fall
    /// back to the unshifted line. Each layer that succeeds hands its removed run and two
    /// intersection points to the cp_ lists, while the layer itself gets the run replaced by the
    /// two points.
    /// </summary>
    public void Cut(Vector3[] remainingBaseVertices, ShapePoint[] removedBoundaryShapePoints, 
        Vector3 cutPointOne, Vector3 cutPointTwo, bool usingFirstShape, bool firstShapeIsToTheRightOfCut)
    {
        LayerCutInfo subLayerCutInfo;
        LayerCutInfo upperLayerCutInfo;
        LayerCutInfo supperLayerCutInfo;
        
        HandleLayerData handleLayerData;

        // HandleEdges and IsEdgeProblem compare each vertex's index field with cut ranges, so
        // indices are refreshed before ranges are computed and after the lists change.
        MCHelper.Indexify(subVertices);
        MCHelper.Indexify(downVertices);
        MCHelper.Indexify(upperVertices);
        MCHelper.Indexify(supperVertices);

        MultiplyLineSegment(ref cutPointOne, ref cutPointTwo, 1.01f);

        Vector3 cutPointUsedOne;
        Vector3 cutPointUsedTwo;
        Vector3 backupCutPointOne;
        Vector3 backupCutPointTwo;
        // The extended line is also the fallback; for the sub layer both are the same line, and
        // each later layer falls back to the line that the layer before it actually used.
        backupCutPointOne = cutPointOne;
        backupCutPointTwo = cutPointTwo;

        handleLayerData = new HandleLayerData(cutPointOne, cutPointTwo, backupCutPointOne, backupCutPointTwo, 0f,
                                              usingFirstShape, firstShapeIsToTheRightOfCut);

        subLayerCutInfo = HandleLayer(handleLayerData, removedBoundaryShapePoints,
                                                            subVertices, false, "subLayer", MCShape.ShapeLayer.SubLayer);

        // The line the sub slice actually used becomes the fallback for the probe and the upper
        // layer.
        cutPointUsedOne = subLayerCutInfo.actualCutPointUsed1;
        cutPointUsedTwo = subLayerCutInfo.actualCutPointUsed2;

        #region compute dir. vector
        // Perpendicular in the xy plane, to the left of the direction from point one to point two:
        // a cut along +x gives +y. The flip below makes dirVector point toward the shape being
        // processed; for example, using the first shape with it on the right gives -y.
        Vector3 normalDir = Vector3.Cross(new Vector3(0f, 0f, 1f), cutPointTwo - cutPointOne).normalized;
        Vector3 dirVector;

        if (firstShapeIsToTheRightOfCut == usingFirstShape)
            dirVector = (-1f) * normalDir;
        else
            dirVector = normalDir;
        #endregion

        #region effect of base height
        Vector3 tempCutPointOne = cutPointOne;
        Vector3 tempCutPointTwo = cutPointTwo;

        if (settings.baseHeight > 0f)
        {
            Vector3 heightDiff = dirVector * (cutSlope * settings.baseHeight);

            tempCutPointOne = cutPointOne + heightDiff;
            tempCutPointTwo = cutPointTwo + heightDiff;

            // hack for platform pieces
            MultiplyLineSegment(ref tempCutPointOne, ref tempCutPointTwo, 1.02f);
        }
        #endregion
        #region effect of supper height

        bool cutSuccess = true;

        Vector3 diff = dirVector * (cutSlope * supperHeight);
        Vector3 supperCutPoint1 = cutPointOne + diff;
        Vector3 supperCutPoint2 = cutPointTwo + diff;

        MultiplyLineSegment(ref supperCutPoint1, ref supperCutPoint2, 1.01f);

        // This pass only probes success and tangling; the supper layer is sliced again below, with
        // the upper layer's line as fallback.
        handleLayerData = new HandleLayerData(supperCutPoint1, supperCutPoint2, cutPointUsedOne, cutPointUsedTwo, -supperHeight,
                                              usingFirstShape, firstShapeIsToTheRightOfCut);

        supperLayerCutInfo = HandleLayer(handleLayerData, removedBoundaryShapePoints, 
                                                            supperVertices, true, "supperLayer", MCShape.ShapeLayer.SupperLayer, true);

        // A failed probe switches the upper and supper cuts to the unshifted line, which makes the
        // cut face vertical instead of sloped.
        if (!supperLayerCutInfo.cutSuccess || supperLayerCutInfo.mainShapeTangled)
            cutSuccess = false;
        #endregion
        #region effect of upper height

        diff = dirVector * (cutSlope * realUpperHeight);
        Vector3 upperCutPoint1 = cutPointOne + diff;
        Vector3 upperCutPoint2 = cutPointTwo + diff;

        MultiplyLineSegment(ref upperCutPoint1, ref upperCutPoint2, 1.01f);

        // Set after the lengthening, so the replacement is the sub line exactly as extended at the
        // start.
        if (!cutSuccess)
        {
            upperCutPoint1 = cutPointOne;
            upperCutPoint2 = cutPointTwo;
        }
        
        handleLayerData = new HandleLayerData(upperCutPoint1, upperCutPoint2, cutPointUsedOne, cutPointUsedTwo, -realUpperHeight,
                                              usingFirstShape, firstShapeIsToTheRightOfCut);

        upperLayerCutInfo = HandleLayer(handleLayerData, removedBoundaryShapePoints, 
                                             upperVertices, true, "upperLayer", MCShape.ShapeLayer.UpperLayer);

        // The upper slice's actual line becomes the fallback for the final supper pass, chaining
        // fallbacks sub → upper → supper.
        cutPointUsedOne = upperLayerCutInfo.actualCutPointUsed1;
        cutPointUsedTwo = upperLayerCutInfo.actualCutPointUsed2;
        #endregion
        #region effect of supper height
        diff = dirVector * (cutSlope * supperHeight);
        supperCutPoint1 = cutPointOne + diff;
        supperCutPoint2 = cutPointTwo + diff;

        MultiplyLineSegment(ref supperCutPoint1, ref supperCutPoint2, 1.01f);

        if (!cutSuccess)
        {
            supperCutPoint1 = cutPointOne;
            supperCutPoint2 = cutPointTwo;
        }

        handleLayerData = new HandleLayerData(supperCutPoint1, supperCutPoint2, cutPointUsedOne, cutPointUsedTwo, -supperHeight,
                                              usingFirstShape, firstShapeIsToTheRightOfCut);

        supperLayerCutInfo = HandleLayer(handleLayerData, removedBoundaryShapePoints, 
                                             supperVertices, true, "supperLayer", MCShape.ShapeLayer.SupperLayer);
        #endregion

        MCHelper.Indexify(subVertices);
        MCHelper.Indexify(downVertices);
        MCHelper.Indexify(upperVertices);
        MCHelper.Indexify(supperVertices);
        
        // Intersections are placed on their layer's z: 0, -realUpperHeight and -supperHeight.
        MCShape.MCVertex subIntersection1 = new MCShape.MCVertex(new Vector3(subLayerCutInfo.intersection1.x, 
                                                                          subLayerCutInfo.intersection1.y, 
                                                                          0f));
        MCShape.MCVertex subIntersection2 = new MCShape.MCVertex(new Vector3(subLayerCutInfo.intersection2.x, 
                                                                          subLayerCutInfo.intersection2.y, 
                                                                          0f));

        MCShape.MCVertex upperIntersection1 = new MCShape.MCVertex(new Vector3(upperLayerCutInfo.intersection1.x, 
                                                                            upperLayerCutInfo.intersection1.y, 
                                                                            -realUpperHeight));
        MCShape.MCVertex upperIntersection2 = new MCShape.MCVertex(new Vector3(upperLayerCutInfo.intersection2.x, 
                                                                            upperLayerCutInfo.intersection2.y, 
                                                                            -realUpperHeight));

        MCShape.MCVertex supperIntersection1 = new MCShape.MCVertex(new Vector3(supperLayerCutInfo.intersection1.x, 
                                                                             supperLayerCutInfo.intersection1.y, 
                                                                             -supperHeight));
        MCShape.MCVertex supperIntersection2 = new MCShape.MCVertex(new Vector3(supperLayerCutInfo.intersection2.x, 
                                                                             supperLayerCutInfo.intersection2.y, 
                                                                             -supperHeight));

        MCHelper.Indexify(subVertices);
        MCHelper.Indexify(downVertices);
        MCHelper.Indexify(upperVertices);
        MCHelper.Indexify(supperVertices);

        if (subLayerCutInfo.cutSuccess)
        {
            // The removed run is closed by the two intersections in the order 2 then 1; the
            // remaining outline receives them as 1 then 2, since the two outlines run along the
            // cut in opposite directions.
            cp_subVertices = MCHelper.CircularCopyRange(subVertices, subLayerCutInfo.cutStartIndex, subLayerCutInfo.cutEndIndex);
            cp_subVertices.Add(subIntersection2);
            cp_subVertices.Add(subIntersection1);
        }
        if (upperLayerCutInfo.cutSuccess)
        {
            cp_upperVertices = MCHelper.CircularCopyRange(upperVertices, upperLayerCutInfo.cutStartIndex, upperLayerCutInfo.cutEndIndex);
            cp_upperVertices.Add(upperIntersection2);
            cp_upperVertices.Add(upperIntersection1);
        }
        if (supperLayerCutInfo.cutSuccess)
        {
            cp_supperVertices = MCHelper.CircularCopyRange(supperVertices, supperLayerCutInfo.cutStartIndex, supperLayerCutInfo.cutEndIndex);
            cp_supperVertices.Add(supperIntersection2);
            cp_supperVertices.Add(supperIntersection1);
        }

		// replace cut out vertices with 2 new intersection vertices
        MCHelper.CircularRemoveRangeAndAdd(subVertices, subLayerCutInfo.cutStartIndex, subLayerCutInfo.cutEndIndex
                                            , subIntersection1, subIntersection2);

        MCHelper.CircularRemoveRangeAndAdd(upperVertices, upperLayerCutInfo.cutStartIndex, upperLayerCutInfo.cutEndIndex
                                            , upperIntersection1, upperIntersection2);

        MCHelper.CircularRemoveRangeAndAdd(supperVertices, supperLayerCutInfo.cutStartIndex, supperLayerCutInfo.cutEndIndex
                                            , supperIntersection1, supperIntersection2);

        // Re-index after the outlines changed length, then render the new outline.
        MCHelper.Indexify(subVertices);
        MCHelper.Indexify(downVertices);
        MCHelper.Indexify(upperVertices);
        MCHelper.Indexify(supperVertices);

        BuildFacesOverVertices();
    }

    /// <summary>
    /// Forwards the shared arguments to the six-argument Cut.
    /// </summary>
    public void Cut(Vector3[] someInputVertices, ShapePoint[] removedShapePoints, int[] areVerticesCut, Vector3 point1, Vector3 point2,
        bool usingFirstShape, bool firstShapeIsToTheRightOfCut, MeshCreator mainMeshCreator = null)
    {
        Cut(someInputVertices, removedShapePoints, point1, point2, usingFirstShape, firstShapeIsToTheRightOfCut);
	}

    /// <summary>
    /// Lengthens a segment by lengthToAdd in total, half past each end. Example: length 10 and
    /// lengthToAdd 2 give a multiplier of 1.1, so each end moves 1 and the length becomes 12. A
    /// zero-length segment divides by zero.
    /// </summary>
    public static void AddLengthToLineSegment(ref Vector2 point1, ref Vector2 point2, float lengthToAdd)
    {
        float length = Vector2.Distance(point1, point2);
        float multiplier = 1f + lengthToAdd / length * 0.5f;

        MultiplyLineSegment(ref point1, ref point2, multiplier);
    }

    public static void AddLengthToLineSegment(ref Vector3 point1, ref Vector3 point2, float lengthToAdd)
    {
        float length = Vector3.Distance(point1, point2);
        float multiplier = 1f + lengthToAdd / length * 0.5f;

        MultiplyLineSegment(ref point1, ref point2, multiplier);
    }

    /// <summary>
    /// Scales a segment about its midpoint; each new end is computed from both old ends before
    /// either is overwritten. Example: 0,0 to 10,0 with 1.01 gives -0.1,0 to 10.1,0, and a
    /// multiplier below 1 shortens it.
    /// </summary>
    public static void MultiplyLineSegment(ref Vector2 point1, ref Vector2 point2, float multiplier)
    {
        Vector2 newPoint2 = point1 + multiplier * (point2 - point1);
        Vector2 newPoint1 = point2 + multiplier * (point1 - point2);

        point1 = newPoint1;
        point2 = newPoint2;
    }

    public static void MultiplyLineSegment(ref Vector3 point1, ref Vector3 point2, float multiplier)
    {
        Vector3 newPoint2 = point1 + multiplier * (point2 - point1);
        Vector3 newPoint1 = point2 + multiplier * (point1 - point2);

        point1 = newPoint1;
        point2 = newPoint2;
    }

    /// <summary>
    /// Classifies a point taken to lie on the segment's line: 1 at or before linePoint1, 0 within
    /// the segment, 2 beyond it. Only the dot sign and the distance from linePoint1 are checked.
    /// Example with segment 0,0 to 4,0: 2,0 gives 0, -1,0 gives 1 and 5,0 gives 2.
    /// </summary>
    public static int PointOnWhichSideOfLineSegment(Vector3 linePoint1, Vector3 linePoint2, Vector3 point)
    {
        Vector3 lineVec = linePoint2 - linePoint1;
        Vector3 pointVec = point - linePoint1;

        if (Vector3.Dot(pointVec, lineVec) <= 0f)
            return 1;

        if (pointVec.magnitude <= lineVec.magnitude)
            return 0;

        return 2;
    }

    /// <summary>
    /// lineVec must be unit length for t to be a distance along it; ProjectPointOnLineSegment
    /// normalizes it before calling.
    /// </summary>
    public static Vector3 ProjectPointOnLine(Vector3 linePoint, Vector3 lineVec, Vector3 point)
    {
        Vector3 linePointToPoint = point - linePoint;
        float t = Vector3.Dot(linePointToPoint, lineVec);

        return linePoint + lineVec * t;
    }

    /// <summary>
    /// Closest point on the segment: projects onto the line, then clamps to the nearer end.
    /// Example: segment 0,0,0 to 4,0,0 and point 6,3,0 give 4,0,0.
    /// </summary>
    public static Vector3 ProjectPointOnLineSegment(Vector3 linePoint1, Vector3 linePoint2, Vector3 point)
    {
        Vector3 vector = linePoint2 - linePoint1;
        Vector3 projectedPoint = ProjectPointOnLine(linePoint1, vector.normalized, point);

        switch (PointOnWhichSideOfLineSegment(linePoint1, linePoint2, projectedPoint))
        {
            case 0:
                return projectedPoint;
            case 1:
                return linePoint1;
            case 2:
                return linePoint2;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// An edge touches the cut when its first vertex lies in the lower layer's range or its second
    /// vertex in the higher layer's range; the ranges are circular, and the vertex indices must be
    /// current.
    /// </summary>
    private bool IsEdgeProblem(LayerCutInfo lowerCutInfo, LayerCutInfo upperCutInfo, MCShape.MCEdge edge)
    {
        return MCHelper.CircularContainedInRange(edge.v1.index, lowerCutInfo.cutStartIndex, lowerCutInfo.cutEndIndex)
            || MCHelper.CircularContainedInRange(edge.v2.index, upperCutInfo.cutStartIndex, upperCutInfo.cutEndIndex);
    }

    /// <summary>
    /// Takes the z of (next - current) × (prev - current). Example: prev 1,0, current 0,0 and next
    /// 0,1 give z = -1, so not reflex; collinear points give 0 and count as convex.
    /// </summary>
    private bool IsReflexAngle(Vector3 v1, Vector3 v2, Vector3 v3)
    {
		return Vector3.Cross(v3 - v2, v1 - v2).z > 0f;
    }

	/// <summary>
	/// Point at perpendicular distance inset from both edges, along the corner bisector.
	/// RotateTowards turns one edge direction halfway onto the other, the cross-product sign picks
	/// the side, and the length is inset / sin(half angle). Example: a 90° corner with inset 0.07
	/// gives ≈ 0.099. A zero angle divides by zero.
	/// </summary>
	private Vector3 UpperPoint(Vector3 next, Vector3 current, Vector3 prev, float inset)
    {
		float angle = Vector3.Angle(prev - current, next - current);

		float half_A_Angle_Rad = Mathf.PI * (angle / 2f / 180f);

		float insetLength = inset;

		float lengthOfDrivedVector = insetLength / Mathf.Sin(half_A_Angle_Rad);

		Vector3 dirVectorEnd = Vector3.RotateTowards(prev - current, next - current, half_A_Angle_Rad, 0);
		if(Vector3.Cross(prev- current, next - current).z < 0f)
			dirVectorEnd *= -1f;

		dirVectorEnd = dirVectorEnd / dirVectorEnd.magnitude;

		dirVectorEnd *= lengthOfDrivedVector;
		
        return current - dirVectorEnd;
    }

    /// <summary>
    /// Point lying at given distances from the two edges at a corner, built from one of the edges.
    /// next and prev swap along with their insets, and usePrev is inverted, then inverted again for
    /// angles over 90°, which picks the edge the result is built from. If one inset is zero, the
    /// result slides along that edge until it is the other inset away from the other edge; with
    /// both zero it is the corner itself.
    /// </summary>
    private Vector3 UpperPointCutEdge(Vector3 next, float tmpNextInset,
       Vector3 current,
       Vector3 prev, float tmpPrevInset, bool usePrev, bool debug = false)
    {
        double nextInset = tmpNextInset;
        double prevInset = tmpPrevInset;

        usePrev = !usePrev;

        Vector3 tmpvector = next;
        double tmpd = nextInset;
        next = prev;
        nextInset = prevInset;
        prev = tmpvector;
        prevInset = tmpd;

        double angle = Vector3.Angle(prev - current, next - current);

        float gk = 1f;

        if (angle > 90)
            usePrev = !usePrev;

        Vector3 tmpNext = next - current;
        Vector3 tmpPrev = prev - current;

        tmpNext.Normalize();
        tmpPrev.Normalize();

        // All three branches give inset / sin(angle), since cos(angle - 90°) equals sin(angle).
        // Example: angle 30° and nextInset 0.1 give 0.2 along the prev edge.
        if (prevInset == 0 && (nextInset != 0))
        {
            if (angle > 90)
            {
                angle = angle - 90;
                float ff = (float)(nextInset / System.Math.Cos(Mathf.Deg2Rad * angle));
                return current + tmpPrev * ff;
            }
            else if (angle == 90)
            {
                float ff = (float)(nextInset);
                return current + tmpPrev * ff;
            }
            else
            {
                float ff = (float)(nextInset / System.Math.Sin(Mathf.Deg2Rad * angle));
                return current + tmpPrev * ff;
            }

        }
        else if (nextInset == 0 && (prevInset != 0))
        {
            if (angle > 90)
            {
                angle = angle - 90;
                float ff = (float)(prevInset / System.Math.Cos(Mathf.Deg2Rad * angle));
                return current + tmpNext * ff;
            }
            else if (angle == 90)
            {
                float ff = (float)(prevInset);
                return current + tmpNext * ff;
            }
            else
            {
                float ff = (float)(prevInset / System.Math.Sin(Mathf.Deg2Rad * angle));
                return current + tmpNext * ff;
            }
        }
        else if (nextInset == 0 && (prevInset == 0))
        {
            return current;
        }

        // q is the squared distance from the corner to the point lying prevInset from one edge and
        // nextInset from the other; the two square roots are the distances along each edge to that
        // point's foot. Example: a 90° corner with both insets 0.1 gives q = 0.02 and both lengths
        // 0.1.
        double alpha = (180 - angle) * Mathf.Deg2Rad;

        double q = (Math.Pow(prevInset, 2) + Math.Pow(nextInset, 2) - 2 * prevInset * nextInset * Math.Cos(alpha)) / Math.Pow(Math.Sin(alpha), 2);

        double lengthNtoC2 = Math.Sqrt(q - Math.Pow(nextInset, 2));

        double lengthPtoC = Math.Sqrt(q - Math.Pow(prevInset, 2));

        Vector3 dirNormal = new Vector3(0, 0, 1f);

        Vector3 dn = Vector3.Cross(dirNormal, tmpNext);
        Vector3 dp = Vector3.Cross(-dirNormal, tmpPrev);

        dn.Normalize();
        dp.Normalize();

        // p2 and n2 reach that point from the prev and the next edge respectively, stepping along
        // the edge and then sideways by its inset.
        Vector3 p2 = current + tmpPrev * (float)lengthPtoC + dp * (float)prevInset * gk;
        Vector3 n2 = current + tmpNext * (float)lengthNtoC2 + dn * (float)nextInset * gk;
        return usePrev ? n2 : p2;
    }

    #region private methods

    /// <summary>
    /// Circular neighbours: with length 5, NextIndex(4) is 0 and PrevIndex(0) is 4.
    /// </summary>
    private int NextIndex(int index, int length)
    {
        return (index + 1) % length;
    }

    private int PrevIndex(int index, int length)
    {
        int returnVal = index - 1;

        if (returnVal < 0)
            returnVal += length;

        return returnVal;
    }

    #endregion

    /// <summary>
    /// Inputs for one HandleLayer call: the line to slice with, the line to retry with, and the
    /// layer's z, which is 0 for the sub layer and negative for deeper layers. HandleLayer widens
    /// its slice test radius to 5 × -z.
    /// </summary>
    public struct HandleLayerData
    {
        public Vector3 cutPointOne;
        public Vector3 cutPointTwo;

        public Vector3 backupCutPointOne;
        public Vector3 backupCutPointTwo;

        public float z;

        public bool usingFirstShape;
        public bool firstShapeIsToTheRightOfCut;

        public HandleLayerData(Vector3 _cutPointOne, Vector3 _cutPointTwo, Vector3 _backupCutPointOne, Vector3 _backupCutPointTwo,
            float _z, bool _usingFirstShape, bool _firstShapeIsToTheRightOfCut)
        {
            cutPointOne = _cutPointOne;
            cutPointTwo = _cutPointTwo;
            backupCutPointOne = _backupCutPointOne;
            backupCutPointTwo = _backupCutPointTwo;
            z = _z;
            usingFirstShape = _usingFirstShape;
            firstShapeIsToTheRightOfCut = _firstShapeIsToTheRightOfCut;
        }
    }

    /// <summary>
    /// Removal range that HandleLayer uses instead of its own when an override is requested.
    /// </summary>
    private struct CutResult
    {
        public int removeStartIndex;
        public int removeEndIndex;
    }

	/// <summary>
	/// Holds copies of the layer and edge lists so that a mesh state can be restored later.
	/// </summary>
	public class MeshSnapShot
	{
		public List<MCShape.MCVertex> subVertices;
		public List<MCShape.MCVertex> downVertices;
		public List<MCShape.MCVertex> upperVertices;
		public List<MCShape.MCVertex> supperVertices;

		public List<MCShape.MCEdge> subEdges;
		public List<MCShape.MCEdge> firstEdges;
		public List<MCShape.MCEdge> secondEdges;
	}

	/// <summary>
	/// New list containers, so later adds and removes on the live lists leave the snapshot alone; a
	/// null live list makes the List constructor throw.
	/// </summary>
	public MeshSnapShot GetSnapShot()
	{
		MeshSnapShot snapShot = new MeshSnapShot();

		snapShot.subVertices = new List<MCShape.MCVertex>(subVertices);
		snapShot.downVertices = new List<MCShape.MCVertex>(downVertices);
		snapShot.upperVertices = new List<MCShape.MCVertex>(upperVertices);
		snapShot.supperVertices = new List<MCShape.MCVertex>(supperVertices);

        snapShot.subEdges = new List<MCShape.MCEdge>(subEdges);
        snapShot.firstEdges = new List<MCShape.MCEdge>(firstEdges);
        snapShot.secondEdges = new List<MCShape.MCEdge>(secondEdges);

		return snapShot;
	}

    /// <summary>
    /// Copies again, so the same snapshot can be loaded more than once; with render false the lists
    /// are restored without rebuilding the mesh.
    /// </summary>
    public void LoadSnapShot(MeshSnapShot snapShot, bool render = true)
	{
        subVertices = new List<MCShape.MCVertex>(snapShot.subVertices);
        downVertices = new List<MCShape.MCVertex>(snapShot.downVertices);
        upperVertices = new List<MCShape.MCVertex>(snapShot.upperVertices);
        supperVertices = new List<MCShape.MCVertex>(snapShot.supperVertices);

        subEdges = new List<MCShape.MCEdge>(snapShot.subEdges);
        firstEdges = new List<MCShape.MCEdge>(snapShot.firstEdges);
        secondEdges = new List<MCShape.MCEdge>(snapShot.secondEdges);

		if (render)
			BuildFacesOverVertices();
	}

    /// <summary>
    /// Rewires a layer's edge list around a cut. It finds the circular run of edges touching the
    /// cut, from the first touching edge after an untouched one to the last touching edge before an
    /// untouched one. When both layers were cut, edges with both ends inside are removed and two
    /// new edges join the lower and higher intersection points, while edges with one end inside are
    /// moved onto those points. complementEdges gets the removed edges followed by the new ones in
    /// reverse.
    /// </summary>
    private List<MCShape.MCEdge> HandleEdges(
        List<MCShape.MCEdge> mainEdges,
        LayerCutInfo lowerCutInfo, LayerCutInfo higherCutInfo,
        MCShape.MCVertex lowerAdd1, MCShape.MCVertex lowerAdd2,
        MCShape.MCVertex higherAdd1, MCShape.MCVertex higherAdd2,
        List<MCShape.MCVertex> lowerVertices, List<MCShape.MCVertex> higherVertices, out List<MCShape.MCEdge> complementEdges)
    {
        List<MCShape.MCEdge> outEdges = new List<MCShape.MCEdge>(mainEdges);

        List<MCShape.MCEdge> newEdges = new List<MCShape.MCEdge>(2);

        complementEdges = null;
        int startAtIndex = -1, stopAtIndex = -1;
        bool doInsert = true;

        // find start
        if (!IsEdgeProblem(lowerCutInfo, higherCutInfo, mainEdges[mainEdges.Count - 1]) 
            && IsEdgeProblem(lowerCutInfo, higherCutInfo, mainEdges[0]))
        {
            startAtIndex = 0;
        }

        for (int index = 1;
            index < mainEdges.Count && startAtIndex == -1;
            index++)
        {
            if (!IsEdgeProblem(lowerCutInfo, higherCutInfo, mainEdges[index - 1]) && IsEdgeProblem(lowerCutInfo, higherCutInfo, mainEdges[index]))
            {
                startAtIndex = index;
            }
        }

        // find end
        if (IsEdgeProblem(lowerCutInfo, higherCutInfo, mainEdges[mainEdges.Count - 1])
            && !IsEdgeProblem(lowerCutInfo, higherCutInfo, mainEdges[0]))
        {
            stopAtIndex = mainEdges.Count - 1;
        }

        for (int index = 0;
            index < mainEdges.Count - 1 && stopAtIndex == -1;
            index++)
        {
            if (!IsEdgeProblem(lowerCutInfo, higherCutInfo, mainEdges[index + 1]) && IsEdgeProblem(lowerCutInfo, higherCutInfo, mainEdges[index]))
            {
                stopAtIndex = index;
            }
        }

        // Both stay -1 when no edge touches the cut, and also when every edge does; mainEdges
        // itself is then returned, not the copy.
        if (startAtIndex == -1 && stopAtIndex == -1)
            return mainEdges;

        MCShape.MCEdge prevEdge = mainEdges[startAtIndex];
        MCShape.MCEdge nextEdge = mainEdges[stopAtIndex];

        bool useLower = lowerCutInfo.cutSuccess;
        bool useHigher = higherCutInfo.cutSuccess;

        List<MCShape.MCEdge> edgesToRemove = new List<MCShape.MCEdge>(2);

        bool doInsertNothing = false;

		//useLower && useHigher 
		if (useLower && useHigher)
		{
            for (int index = 0; index < mainEdges.Count; index++)
            {
                int mcIndex = MCHelper.CircularIndexMove(mainEdges, startAtIndex, index);

                MCShape.MCEdge currentEdge = mainEdges[mcIndex];

                bool mcIndexInvolved = MCHelper.CircularContainedInRange(currentEdge.v1.index, lowerCutInfo.cutStartIndex, lowerCutInfo.cutEndIndex);
                bool mcIndexInvolved2 = MCHelper.CircularContainedInRange(currentEdge.v2.index, higherCutInfo.cutStartIndex, higherCutInfo.cutEndIndex);

                if (mcIndexInvolved2 && mcIndexInvolved)
                {
                    // doInsert switches after the first inserted pair, so edges met before it are
                    // attached to the add1 points with clockwise types, and edges after it to the
                    // add2 points with counter-clockwise types.
                    if (doInsert)
                    {
                        MCShape.MCEdge newEdge1 = new MCShape.MCEdge(lowerAdd1, higherAdd1, MCShape.MCEdge.CombineCutTypes(prevEdge.cutType, MCShape.CutType.Clockwise));
                        MCShape.MCEdge newEdge2 = new MCShape.MCEdge(lowerAdd2, higherAdd2, MCShape.MCEdge.CombineCutTypes(nextEdge.cutType, MCShape.CutType.CounterClockwise));

                        // Inserting shifts later positions in outEdges, which is why single-end
                        // edges below are found with IndexOf rather than mcIndex.
                        outEdges.Insert(mcIndex, newEdge1);
                        outEdges.Insert(mcIndex + 1, newEdge2);

                        doInsert = false;

                        newEdges.Add(newEdge1);
                        newEdges.Add(newEdge2);
                    }
                    edgesToRemove.Add(currentEdge);
                }
                else if (mcIndexInvolved2)
                {
                    int indexInMainToChangeIfInvolved = -1;
                    indexInMainToChangeIfInvolved = outEdges.IndexOf(currentEdge);

					currentEdge = new MCShape.MCEdge(currentEdge.v1,
						(doInsert) ? higherAdd1 : higherAdd2, MCShape.MCEdge.CombineCutTypes(currentEdge.cutType, (doInsert) ? MCShape.CutType.Clockwise : MCShape.CutType.CounterClockwise));

                    outEdges[indexInMainToChangeIfInvolved] = currentEdge;
                }
                else if (mcIndexInvolved)
                {
                    int indexInMainToChangeIfInvolved = -1;
                    indexInMainToChangeIfInvolved = outEdges.IndexOf(currentEdge);

					currentEdge = new MCShape.MCEdge((doInsert) ? lowerAdd1 : lowerAdd2, currentEdge.v2, MCShape.MCEdge.CombineCutTypes(currentEdge.cutType, (doInsert) ? MCShape.CutType.Clockwise : MCShape.CutType.CounterClockwise));

                    outEdges[indexInMainToChangeIfInvolved] = currentEdge;
                }
            }
		} else if (useLower || useHigher) // useLower != useHigher = true
		{
			// Only one layer was cut: each edge's vertex on that layer is tested against that
			// layer's range, and both replacement points come from it.
			LayerCutInfo cutInfo = (useLower == false) ? higherCutInfo : lowerCutInfo;

			MCShape.MCVertex add1 = (useLower == false) ? higherAdd1 : lowerAdd1;
			MCShape.MCVertex add2 = (useLower == false) ? higherAdd2 : lowerAdd2;

			bool isLower = useLower;
			List<MCShape.MCEdge> edges = new List<MCShape.MCEdge>(2);
			List<int> indexOfEdge = new List<int>(2);

			for (int index = 0; index < mainEdges.Count; index++)
			{
				int mcIndex = MCHelper.CircularIndexMove(mainEdges, startAtIndex, index);

				MCShape.MCEdge currentEdge = mainEdges[mcIndex];

                bool mcIndexInvolved = MCHelper.CircularContainedInRange(currentEdge.GetVertex(isLower).index, cutInfo.cutStartIndex, cutInfo.cutEndIndex);
                if (mcIndexInvolved)
				{
					edges.Add(currentEdge);
					indexOfEdge.Add(mcIndex);
				}
			}

			// A single touching edge is split in two: its end on the cut layer moves to add1, and
			// a new edge from add2 to its other vertex is inserted right after it.
			if (edges.Count == 1)
			{
				int indexInMainToChangeIfInvolved = -1;
				indexInMainToChangeIfInvolved = outEdges.IndexOf(edges[0]);
				edges[0] = edges[0].CopyWithChangedVertex(isLower, add1);
				edges[0].cutType = MCShape.MCEdge.CombineCutTypes(edges[0].cutType, MCShape.CutType.Clockwise);
				outEdges[indexInMainToChangeIfInvolved] = edges[0];


				outEdges.Insert(indexInMainToChangeIfInvolved + 1, new MCShape.MCEdge(add2, edges[0].GetVertex(!isLower), MCShape.MCEdge.CombineCutTypes(edges[0].cutType, MCShape.CutType.CounterClockwise)));
				
				newEdges.Add(edges[0]);
			}
			else if (edges.Count >= 2)
			{
				// With two or more touching edges, the first is attached to add1, the last to
				// add2, and every edge between them is dropped.
				int indexInMainToChangeIfInvolved = -1;
				// handle first
				indexInMainToChangeIfInvolved = outEdges.IndexOf(edges[0]);
				MCShape.MCEdge firstEdgeCopy = edges[0].CopyWithChangedVertex(isLower, add1);
				firstEdgeCopy.cutType = MCShape.MCEdge.CombineCutTypes(edges[0].cutType, MCShape.CutType.Clockwise);

				outEdges[indexInMainToChangeIfInvolved] = firstEdgeCopy;

				// handle last
				indexInMainToChangeIfInvolved = outEdges.IndexOf(edges[edges.Count - 1]);
				MCShape.MCEdge lastEdgeCopy = edges[edges.Count - 1].CopyWithChangedVertex(isLower, add2);
				lastEdgeCopy.cutType = MCShape.MCEdge.CombineCutTypes(edges[edges.Count - 1].cutType, MCShape.CutType.CounterClockwise);

				outEdges[indexInMainToChangeIfInvolved] = lastEdgeCopy;

                newEdges.Add(firstEdgeCopy);
                newEdges.Add(lastEdgeCopy);

				// handle middle
				for (int index = 1; index < edges.Count - 1; index++)
				{
					outEdges.Remove(edges[index]);
				}
			}
		} else   // !mainEdges[startAt].inAnyLayer && !mainEdges[stopAt].inAnyLayer
		{
            // Neither layer was cut, so complementEdges stays null and outEdges is an unchanged
            // copy.
            doInsertNothing = true;
		}

        if (!doInsertNothing)
        {
            // The complement lists the removed edges, then the new edges in reverse order, so it
            // runs back along the cut.
            complementEdges = new List<MCShape.MCEdge>(edgesToRemove); 

            for (int index = newEdges.Count - 1; index >= 0; index--)
            {
                complementEdges.Add(newEdges[index]);
            }
        }

        foreach (var item in edgesToRemove)
        {
            outEdges.Remove(item);
        }

        return outEdges;
    }

	/// <summary>
	/// Slices one layer and turns the result into a vertex index range. If the slice fails outside
	/// a probe, it is retried with the fallback line, and actualCutPointUsed records which line was
	/// used; without the override, a failure returns an invalid result. Runs are found by exact x,
	/// y matches against computedResults1. The sub layer reports the run from the non-override
	/// branch and every other layer the run from the override branch, so those layers need
	/// useOverrideCutResult set to get any range.
	/// </summary>
	private LayerCutInfo HandleLayer(HandleLayerData handleLayerData, ShapePoint[] removedBoundaryShapePoints, List<MCShape.MCVertex> inVertices,
		bool useOverrideCutResult, string layerName, MCShape.ShapeLayer shapeLayer, bool initialTest = false)
	{
		IntersectionPoint intersection1, intersection2;
		ShapePoint[] computedResults1;
		ShapePoint[] computedResults2;
		Vector3 cutPoint1 = handleLayerData.cutPointOne;
		Vector3 cutPoint2 = handleLayerData.cutPointTwo;
		Vector3 backupCutPoint1 = handleLayerData.backupCutPointOne;
		Vector3 backupCutPoint2 = handleLayerData.backupCutPointTwo;
		float z = handleLayerData.z;
		bool usingFirstShape = handleLayerData.usingFirstShape;
		bool firstShapeIsToTheRightOfCut = handleLayerData.firstShapeIsToTheRightOfCut;

		ShapePoint[] inVerticesShapePoints = MCHelper.ShapePointsFromMCVertexList(inVertices, false);

        LayerCutInfo cutInfo;
        cutInfo = new LayerCutInfo();

        float testRadius = 0;
        // Example: z = -0.3 gives a test radius of 1.5; the sub layer at z 0 uses 0.
        if (z < 0)
        {
            float sphereFactor=1f;
            testRadius = -z * (5f * sphereFactor);
        }
		
		MeshCreatorHelper.SliceResult sliceResult = MeshCreatorHelper.Slice(cutPoint1, cutPoint2, 
		                                                usingFirstShape, firstShapeIsToTheRightOfCut,
		                                                inVerticesShapePoints, removedBoundaryShapePoints,
		                                                out computedResults1, out computedResults2, out intersection1, out intersection2,
                                                shapeLayer, this, testRadius);
				
		#region handle if tangled
        cutInfo.mainShapeTangled = sliceResult.mainShapeTangled;
		// Probes (initialTest) skip the retry, so DoesAllowCut sees the first result as it is.
		if (!initialTest && !sliceResult.success)
		{
			// retry with backup cut points
			sliceResult = MeshCreatorHelper.Slice(backupCutPoint1, backupCutPoint2, 
		                                      usingFirstShape, firstShapeIsToTheRightOfCut,
		                                      inVerticesShapePoints, removedBoundaryShapePoints,
		                                      out computedResults1, out computedResults2, out intersection1, out intersection2,shapeLayer,this, testRadius);
			cutInfo.mainShapeTangled = sliceResult.mainShapeTangled;

            cutInfo.actualCutPointUsed1 = backupCutPoint1;
            cutInfo.actualCutPointUsed2 = backupCutPoint2;
		} else
        {
            cutInfo.actualCutPointUsed1 = cutPoint1;
            cutInfo.actualCutPointUsed2 = cutPoint2;
        }
		#endregion

		// With the override, a failed slice still goes on to compute ranges, and cutSuccess
		// carries the failure.
		if (!sliceResult.success && !useOverrideCutResult)
		{
            if (!initialTest)
                Debug.LogError(layerName + ": MeshCreatorHelper - No success, no override");

            cutInfo.valid = false;
            cutInfo.cutSuccess = false;
            cutInfo.mainShapeTangled = sliceResult.mainShapeTangled;
            return cutInfo;
        }

        int finalRemoveStartIndex = -1;
        int finalRemoveEndIndex = -1;
        int finalRepeatStartIndex = -1;
        int finalRepeatEndIndex = -1;

        if(useOverrideCutResult)
        {
            finalRemoveStartIndex = overrideCutResult.removeStartIndex;
            finalRemoveEndIndex = overrideCutResult.removeEndIndex;
            bool[] results = new bool[inVerticesShapePoints.Length];

            // check for repeat parts
            if (computedResults1 != null)
            {
                int count = 0;

                for (int index = 0; index < inVerticesShapePoints.Length; index++)
                {
                    ShapePoint point = inVerticesShapePoints[index];
                    results[index] = false;

                    foreach (ShapePoint shapePoint in computedResults1)
                    {
                        // Exact float equality: only vertices whose coordinates come back
                        // unchanged from Slice count as matched.
                        if (point.x == shapePoint.x && point.y == shapePoint.y)
                        {
                            results[index] = true;
                            count++;
                        }
                    }
                }

                for (int i = 0, len = results.Length; i < len; i++)
                {
                    // A matched vertex followed by an unmatched one starts the run, and a matched
                    // vertex preceded by an unmatched one ends it. Example with six vertices
                    // matched as yes, yes, no, no, yes, yes: the run is 2..3. With several runs
                    // the last transition found wins; with none, both stay -1.
                    if (results[i] && !results[NextIndex(i, len)])
                        finalRepeatStartIndex = NextIndex(i, len);
                    if (results[i] && !results[PrevIndex(i, len)])
                        finalRepeatEndIndex = PrevIndex(i, len);
                }
            }
        } else
        {
            bool[] results = new bool[inVerticesShapePoints.Length];
            
            for (int index = 0; index < inVerticesShapePoints.Length; index++)
            {
                ShapePoint point = inVerticesShapePoints[index];
                results[index] = false;

                foreach (ShapePoint shapePoint in computedResults1)
                {
                    if (point.x == shapePoint.x && point.y == shapePoint.y)
                    {
                        results[index] = true;
                    }
                }
            }

            for (int i = 0, len = results.Length; i < len; i++)
            {
                if (results[i] && !results[NextIndex(i, len)])
                    finalRemoveStartIndex = NextIndex(i, len);
                if (results[i] && !results[PrevIndex(i, len)])
                    finalRemoveEndIndex = PrevIndex(i, len);

            }
        }

        // Other layers report the repeat run, which stays -1 unless useOverrideCutResult was set.
        if(shapeLayer == MCShape.ShapeLayer.SubLayer)
        {
            cutInfo.cutStartIndex = finalRemoveStartIndex;
            cutInfo.cutEndIndex = finalRemoveEndIndex;
        }
        else
        {
            cutInfo.cutStartIndex = finalRepeatStartIndex;
            cutInfo.cutEndIndex = finalRepeatEndIndex;
        }

        cutInfo.cutSuccess = sliceResult.success;
		cutInfo.mainShapeTangled = sliceResult.mainShapeTangled;

        cutInfo.intersection1 = intersection1;
        cutInfo.intersection2 = intersection2;

        // These flags and repeat indices are only reset here; nothing in this method sets them
        // otherwise.
        cutInfo.addChildIntersection1 = false;
        cutInfo.addChildIntersection2 = false;
        cutInfo.repeatStartIndex = -1;
        cutInfo.repeatEndIndex = -1;

        cutInfo.valid = true;

        // A successful slice with no run found is logged outside probes but still returned as
        // valid; callers check the indices themselves, as DoesAllowCut does.
        if(cutInfo.cutSuccess)
        {
            if (cutInfo.cutStartIndex == -1
                 || cutInfo.cutEndIndex == -1)
            {
                if(!initialTest)
                    Debug.LogWarning("cutSuccess but -1 index, " +
                    "mainShapeTangled: " + cutInfo.mainShapeTangled);
            }
        }

        return cutInfo;
    }
}
