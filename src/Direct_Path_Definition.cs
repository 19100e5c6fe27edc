/*
 * Defines a straight path through the Points transforms, walked from Points[0] onward. Get_Point
 * returns the point at an index (the camera stepper asks by bowl number) or null past the ends.
 */
using UnityEngine;

public class Direct_Path_Definition : MonoBehaviour
{
	public Transform[] Points;

	public int Total_Points()
	{
		return Points == null ? 0 : Points.Length;
	}

	public Transform Get_Point(int index)
	{
		if (index < 0 || index >= Total_Points()) return null;
		return Points[index];
	}

	void OnDrawGizmos()
	{
		for (int i = 0; i < Total_Points() - 1; i++)
		{
			if (Points[i] != null && Points[i + 1] != null) Gizmos.DrawLine(Points[i].position, Points[i + 1].position);
		}
	}
}
