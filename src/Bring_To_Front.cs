/*
 * Moves this object to the second-to-last place among its parent's children each time it is
 * enabled.
 */
using UnityEngine;

public class Bring_To_Front : MonoBehaviour
{
	private void OnEnable()
	{
		// Example: with five children, the index becomes 3.
		transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);
	}
}
