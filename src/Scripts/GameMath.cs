/*
 * Static vector helpers for 2D gameplay. Several of them ignore z and work only in the xy plane.
 */
using UnityEngine;
public static class GameMath
{
	public static float DistanceCalculate(Vector3 v1, Vector3 v2)
	{
		float squareX = Mathf.Pow(v2.x - v1.x, 2f);
		float squareY = Mathf.Pow(v2.y - v1.y, 2f);
		return Mathf.Abs(Mathf.Sqrt(squareX + squareY));
	}

	public static Vector3 DirectionCalculate(Vector3 v1, Vector3 v2)
	{
		// Returns v2 minus v1, the vector from v1 to v2.
		return -new Vector3(v1.x - v2.x, v1.y - v2.y, v1.z - v2.z);
	}

	public static Vector3 MedianOfVector(Vector3 v1, Vector3 v2)
	{
		Vector3 direction = DirectionCalculate(v1, v2);
		// Returns the midpoint. For example, (0,0,0) and (4,2,0) give (2,1,0).
		return v1 + new Vector3(direction.x / 2f, direction.y / 2f, direction.z / 2f);
	}

	public static Vector2 HeuristicVector(Vector3 center, Vector3 mousePos, float r)
	{
		// Scales the xy direction from center to mousePos to length r.
		return new Vector2(r * (mousePos.x - center.x) / DistanceCalculate(center, mousePos), r * (mousePos.y - center.y) / DistanceCalculate(center, mousePos));
	}

	public static float AngleOfPoints(Vector3 v1, Vector3 v2)
	{
		// Acos yields 0 to 180 degrees from the x axis regardless of the sign of y, so the result
		// spans -90 to 90.
		return Mathf.Acos(VectorDot(v2: new Vector3(1f, 0f, 0f), v1: new Vector3(v2.x - v1.x, v2.y - v1.y, v2.z - v1.z)) / (VectorNorm(new Vector3(v2.x - v1.x, v2.y - v1.y, v2.z - v1.z)) * VectorNorm(new Vector3(1f, 0f, 0f)))) * 57.295776f - 90f;
	}

	public static float AngleOfVectors(Vector3 v1, Vector3 v2)
	{
		float dot = VectorDot(v1, v2);
		float norms = VectorNorm(v1) * VectorNorm(v2);
		return dot / norms;
	}

	public static float AngleRotation(Vector3 v)
	{
		// Subtracting 90 makes straight up zero: v (0,1) gives 0.
		return Mathf.Rad2Deg * Mathf.Atan2(v.y, v.x) - 90f;
	}

	public static float VectorDot(Vector3 v1, Vector3 v2)
	{
		return v1.x * v2.x + v1.y * v2.y + v1.z * v2.z;
	}

	public static float VectorNorm(Vector3 v)
	{
		return Mathf.Sqrt(Mathf.Pow(v.x, 2f) + Mathf.Pow(v.y, 2f) + Mathf.Pow(v.z, 2f));
	}

	public static Vector2[] PolygonCreator(int edgeCount, float radius = 1f)
	{
		// The extra slot repeats the first vertex to close the outline. For example, edgeCount 4
		// gives about (1,0), (0,1), (-1,0), (0,-1), (1,0).
		Vector2[] points = new Vector2[edgeCount + 1];
		for (int i = 0; i < edgeCount; i++)
		{
			float angle = 6.2831855f * i / edgeCount;
			float x = radius * Mathf.Cos(angle);
			float y = radius * Mathf.Sin(angle);
			points[i] = new Vector2(x, y);
		}
		points[edgeCount] = points[0];
		return points;
	}
}
