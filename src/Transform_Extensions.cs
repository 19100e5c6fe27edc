/*
 * Transform.Clear(): destroys every child, so a list (the rankings) can be filled anew.
 */
using UnityEngine;

public static class Transform_Extensions
{
	public static void Clear(this Transform transform)
	{
		foreach (Transform child in transform)
		{
			Object.Destroy(child.gameObject);
		}
	}
}
