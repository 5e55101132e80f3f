/*
 * Holds a polygon of up to nine vertices with a normal and tangent for each, and clips it against
 * a plane. Each vertex counts as behind when dot(v, n) + w < 0; all behind returns null, none
 * behind returns the same input instance. Otherwise the edges are walked in order, keeping front
 * vertices and inserting a crossing point wherever an edge changes side, so the winding order is
 * preserved.
 */
using UnityEngine;

public class DecalPolygon
{
	public int verticeCount;
	public Vector3[] normal;
	public Vector3[] vertice;
	public Vector4[] tangent;
	
	public DecalPolygon ()
	{
		verticeCount = 0; 
		vertice = new Vector3[9];
		normal = new Vector3[9];
		tangent = new Vector4[9];
	}
	
	public static DecalPolygon ClipPolygonAgainstPlane (DecalPolygon polygon, Vector4 plane)
	{
		bool[] vertice_back = new bool[10];
		int backCount = 0;
		Vector3 clippingPlane = new Vector3 (plane.x, plane.y, plane.z);
		for (int i = 0; i < polygon.verticeCount; i++) 
		{
			vertice_back [i] = Vector3.Dot (polygon.vertice [i], clippingPlane) + plane.w < 0;
			if (vertice_back [i])
				backCount++;
		}
		
		if (backCount == polygon.verticeCount)
			return null;
		if (backCount == 0)
			return polygon;
		
		DecalPolygon outpolygon = new DecalPolygon ();
		outpolygon.verticeCount = 0;		
		for (int i = 0; i < polygon.verticeCount; i++) 
		{
			// Index 0 pairs with the last vertex so the closing edge is tested too.
			int previousIdx = i == 0 ? polygon.verticeCount - 1 : i - 1;
			if (vertice_back [i]) 
			{
				if (!vertice_back [previousIdx]) 
				{
					Vector3 p1 = polygon.vertice [i];
					Vector3 p2 = polygon.vertice [previousIdx];
					Vector3 dir = (p2 - p1).normalized;
					// Distance from the back vertex p1 along the unit edge direction to the plane:
					// with n = (0,1,0), w = 0, p1 = (0,-1,0) and p2 = (0,1,0), distance = -(-1)/1
					// = 1, giving (0,0,0); tangent and normal move by the same fraction of the
					// edge, distance / |p2 - p1| = 1/2.
					float distance = -(Vector3.Dot (clippingPlane, p1) + plane.w) / Vector3.Dot (clippingPlane, dir);
					outpolygon.tangent [outpolygon.verticeCount] = polygon.tangent [i] + (polygon.tangent [previousIdx] - polygon.tangent [i]) * (distance / (p2 - p1).magnitude);
					outpolygon.vertice [outpolygon.verticeCount] = p1 + (p2 - p1).normalized * distance;
					outpolygon.normal [outpolygon.verticeCount] = polygon.normal [i] + (polygon.normal [previousIdx] - polygon.normal [i]) * (distance / (p2 - p1).magnitude);
					outpolygon.verticeCount++;
				}
			} 
			else 
			{
				// Here the crossing point is added before the kept front vertex, matching edge
				// order.
				if (vertice_back [previousIdx]) 
				{
					Vector3 p1 = polygon.vertice [previousIdx];
					Vector3 p2 = polygon.vertice [i];
					Vector3 dir = (p2 - p1).normalized;
					float distance = -(Vector3.Dot (clippingPlane, p1) + plane.w) / Vector3.Dot (clippingPlane, dir);
					outpolygon.tangent [outpolygon.verticeCount] = polygon.tangent [previousIdx] + (polygon.tangent [i] - polygon.tangent [previousIdx]) * (distance / (p2 - p1).magnitude);
					outpolygon.vertice [outpolygon.verticeCount] = p1 + (p2 - p1).normalized * distance;
					outpolygon.normal [outpolygon.verticeCount] = polygon.normal [previousIdx] + (polygon.normal [i] - polygon.normal [previousIdx]) * (distance / (p2 - p1).magnitude);
					outpolygon.verticeCount++;
				}

				outpolygon.tangent [outpolygon.verticeCount] = polygon.tangent [i];
				outpolygon.vertice [outpolygon.verticeCount] = polygon.vertice [i];
				outpolygon.normal [outpolygon.verticeCount] = polygon.normal [i];
				outpolygon.verticeCount++;
			}
		}
		
		return outpolygon;
	}
}
