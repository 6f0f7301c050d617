/*
 * Draws a textured polyline as an NGUI texture widget. OnFill adds the base texture's geometry,
 * then one quad for each pair of consecutive points, offset half of lineWidth to each side. At
 * inner points the shared corners move to where the offset edges of neighbouring segments cross,
 * giving mitred joins. Each quad takes an equal horizontal slice of the texture.
 */
using UnityEngine;

/// <summary>
/// Simple line renderer example. Add it to an empty game object and modify the points to make it do something interesting.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Line Renderer")]

public class UILineRenderer : UITexture
{
    [SerializeField] internal float centerY = 0;
    /// <summary>
    /// Clamped to 1..100 on every fill, and the clamped value is written back.
    /// </summary>
    [SerializeField] internal float lineWidth = 10;

    [SerializeField]
    internal Vector3[] points = new Vector3[0];

    public override void MarkAsChanged ()
    {
        base.MarkAsChanged ();
        mChanged = true;
    }

    public bool applyGradient
    {
        get
        {
            return mApplyGradient;
        }
        set
        {
            if (mApplyGradient != value)
            {
                mApplyGradient = value;
                MarkAsChanged();
            }
        }
    }

    public Color gradientTop
    {
        get
        {
            return mGradientTop;
        }
        set
        {
            if (mGradientTop != value)
            {
                mGradientTop = value;
                // Colour changes trigger a rebuild only while the gradient is applied.
                if (mApplyGradient) MarkAsChanged();
            }
        }
    }

    public Color gradientBottom
    {
        get
        {
            return mGradientBottom;
        }
        set
        {
            if (mGradientBottom != value)
            {
                mGradientBottom = value;
                if (mApplyGradient) MarkAsChanged();
            }
        }
    }
    
    public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        // The base texture's vertices come first and line quads are appended after; nothing more
        // is added without a texture or with fewer than two points.
        base.OnFill (verts,uvs,cols);

        Texture tex = mainTexture;
        if (tex != null)
        {
            if (points.Length <= 1)
                return;

            // Converts the 100 by 100 pixel rectangle to UV space: the whole 0 to 1 range on a 100
            // by 100 texture, the left half on a 200-wide one.
            Rect outer = NGUIMath.ConvertToTexCoords(new Rect(0, 0, 100, 100), tex.width, tex.height);

            int c = 0;

            Vector3 oldPoint1 = Vector3.zero;
            Vector3 oldPoint2 = Vector3.zero;

            // All points, and so all vertices, are flattened onto the object's local z.
            points[0].z = transform.localPosition.z;

            lineWidth = Mathf.Clamp (lineWidth, 1, 100);

            for (int i = 1; i < points.Length; i++)
            {
                points[i].z = transform.localPosition.z;

                Vector3 point1 = points[i-1];
                Vector3 point2 = points[i];
                Vector3 point3 = i < points.Length-1 ? points[i+1] : points[i];

                point1.z = point2.z = point3.z = transform.localPosition.z;

                // Rotating by -90 or 90 gives the right or left half-width offset: along +x with
                // width 10, -90 yields (0,-5) and 90 yields (0,5).
                Vector3 v0_1_1 = point1+RotateVector ((point2-point1).normalized * lineWidth * 0.5f, -90);
                Vector3 v0_1_2 = point1+RotateVector ((point2-point1).normalized * lineWidth * 0.5f, 90);

                Vector3 v1_1_1 = point2+RotateVector ((point2-point1).normalized * lineWidth * 0.5f, 90);
                Vector3 v1_1_2 = point2+RotateVector ((point2-point1).normalized * lineWidth * 0.5f, -90);

                Vector3 v1_2_1 = point2+RotateVector ((point3-point2).normalized * lineWidth * 0.5f, -90);
                Vector3 v1_2_2 = point2+RotateVector ((point3-point2).normalized * lineWidth * 0.5f, 90);

                Vector3 v2_1_1 = point3+RotateVector ((point3-point2).normalized * lineWidth * 0.5f, 90);
                Vector3 v2_1_2 = point3+RotateVector ((point3-point2).normalized * lineWidth * 0.5f, -90);

                // At the last point, or a repeated one, the end corners stay square; otherwise
                // each moves to the crossing of that side's edges of this segment and the next.
                if (point3 != point2)
                {
                    v1_1_1 = GetCrossPoint (v0_1_2, v1_1_1, v1_2_2, v2_1_1);
                    v1_1_2 = GetCrossPoint (v0_1_1, v1_1_2, v1_2_1, v2_1_2);
                }

                // Later quads start at the previous quad's end corners, so segments share their
                // joins; the swapped assignment below keeps the -90 side first.
                if (c == 0)
                {
                    verts.Add (v0_1_1);
                    verts.Add (v0_1_2);
                    verts.Add (v1_1_1);
                    verts.Add (v1_1_2);
                }
                else
                {
                    verts.Add (oldPoint1);
                    verts.Add (oldPoint2);
                    verts.Add (v1_1_1);
                    verts.Add (v1_1_2);
                }

                oldPoint1 = v1_1_2;
                oldPoint2 = v1_1_1;

                cols.Add (color);
                cols.Add (color);
                cols.Add (color);
                cols.Add (color);

                c+=2;

                // Each segment gets an equal share of the U range: with 5 points and UVs 0 to 1,
                // the second segment spans 0.25 to 0.5.
                float xMin = outer.xMin+(i-1)*outer.width / (points.Length-1);
                float xMax = outer.xMin+i*outer.width / (points.Length-1);

                uvs.Add (new Vector2 (xMin, outer.yMin));
                uvs.Add (new Vector2 (xMin, outer.yMax));
                uvs.Add (new Vector2 (xMax, outer.yMax));
                uvs.Add (new Vector2 (xMax, outer.yMin));
            }
        }
    }

    /// <summary>
    /// Rotates counterclockwise by angle degrees in the XY plane, keeping z: (1,0) at 90 becomes
    /// (0,1).
    /// </summary>
    public static Vector3 RotateVector (Vector3 v, float angle)
    {
        Vector3 vResult = v;
        float sin = Mathf.Sin (angle * Mathf.Deg2Rad);
        float cos = Mathf.Cos (angle * Mathf.Deg2Rad);

        float tx = vResult.x;
        float ty = vResult.y;
        vResult.x = (cos * tx) - (sin * ty);
        vResult.y = (cos * ty) + (sin * tx);

        return vResult;
    }

    private Vector3 GetCrossPoint (Vector3 v1_1, Vector3 v1_2, Vector3 v2_1, Vector3 v2_2)
    {
        // Both edges are stretched 100 units past each end, so a crossing just beyond the original
        // corners still counts.
        Vector3 point1_1 = v1_1+(v1_1-v1_2).normalized * 100;
        Vector3 point1_2 = v1_2+(v1_2-v1_1).normalized * 100;

        Vector3 point2_1 = v2_1+(v2_1-v2_2).normalized * 100;
        Vector3 point2_2 = v2_2+(v2_2-v2_1).normalized * 100;

        return getPointOfIntersection (point1_1, point1_2, point2_1, point2_2);
    }

    private Vector3 getPointOfIntersection (Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
    {
        float ua = (p1.x - p2.x) * (p4.y - p3.y) - (p1.y - p2.y) * (p4.x - p3.x);
        float ub = (p1.x - p3.x) * (p4.y - p3.y) - (p1.y - p3.y) * (p4.x - p3.x);
        float dem = (p1.x - p2.x) * (p1.y - p3.y) - (p1.y - p2.y) * (p1.x - p3.x);
        
        float ta = ub / ua;
        float tb = dem / ua;
        
        // If either position lies outside 0..1, the extended end p2 is returned. This includes
        // parallel edges, where ua is zero and the ratios become infinite or NaN.
        if (ta >= 0 && ta <= 1 && tb >= 0 && tb <= 1)
        {
            float px = p1.x + ta * (p2.x - p1.x);
            float py = p1.y + ta * (p2.y - p1.y);

            return new Vector3(px, py, transform.localPosition.z);
        }
        else
        {
            return p2;
        }
    }
}
