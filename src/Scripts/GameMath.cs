using UnityEngine;
public static class GameMath
{
	public static float DistanceCalculate(Vector3 v1, Vector3 v2)
	{
		float num = Mathf.Pow(v2.x - v1.x, 2f);
		float num2 = Mathf.Pow(v2.y - v1.y, 2f);
		return Mathf.Abs(Mathf.Sqrt(num + num2));
	}

	public static Vector3 DirectionCalculate(Vector3 v1, Vector3 v2)
	{
		Vector3 zero = Vector3.zero;
		Vector3 vector = v1;
		Vector3 vector2 = v2;
		return -(zero = new Vector3(vector.x - vector2.x, vector.y - vector2.y, vector.z - vector2.z));
	}

	public static Vector3 MedianOfVector(Vector3 v1, Vector3 v2)
	{
		Vector3 vector = DirectionCalculate(v1, v2);
		float num = vector.x / 2f;
		float num2 = vector.y / 2f;
		float num3 = vector.z / 2f;
		return v1 + new Vector3(num, num2, num3);
	}

	public static Vector2 HeuristicVector(Vector3 center, Vector3 mousePos, float r)
	{
		return new Vector2(r * (mousePos.x - center.x) / DistanceCalculate(center, mousePos), r * (mousePos.y - center.y) / DistanceCalculate(center, mousePos));
	}

	public static float AngleOfPoints(Vector3 v1, Vector3 v2)
	{
		return Mathf.Acos(VectorDot(v2: new Vector3(1f, 0f, 0f), v1: new Vector3(v2.x - v1.x, v2.y - v1.y, v2.z - v1.z)) / (VectorNorm(new Vector3(v2.x - v1.x, v2.y - v1.y, v2.z - v1.z)) * VectorNorm(new Vector3(1f, 0f, 0f)))) * 57.295776f - 90f;
	}

	public static float AngleOfVectors(Vector3 v1, Vector3 v2)
	{
		float num = VectorDot(v1, v2);
		float num2 = VectorNorm(v1) * VectorNorm(v2);
		return num / num2;
	}

	public static float AngleRotation(Vector3 v)
	{
		return 57.29578f * Mathf.Atan2(v.y, v.x) - 90f;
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
		Vector2[] array = new Vector2[edgeCount + 1];
		for (int i = 0; i < edgeCount; i++)
		{
			float f = 6.2831855f * (float)i / (float)edgeCount;
			float x = radius * Mathf.Cos(f);
			float y = radius * Mathf.Sin(f);
			array[i] = new Vector2(x, y);
		}
		array[edgeCount] = array[0];
		return array;
	}
}
