/*
 * Defines a path through the Points transforms. Start spawns one marker prefab per segment. Update
 * keeps each marker aimed at the next point and stretches its "Leg" child to the segment.
 * Get_Path_Enumerator hands out the points endlessly, either looping round or bouncing back and
 * forth.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ping_Bong_Path_Definition : MonoBehaviour
{

	public bool EnablePathmesh = true;
	public GameObject PathmeshPrefab;
	public bool CircularMotion;
	public Transform[] Points;


	GameObject[] PathmeshClones;
	Transform[] LegCloneTransform;

	int _NumOfClones;
	Transform Next_Point;

	void Start ()
	{
		//		Instantiate Clone Gameobjects
		if (PathmeshPrefab == null)
		{
			Debug.LogError ("please assign PathmeshPrefab");
			Debug.Break ();
		}

		if (Points.Length > 1)
		{
			_NumOfClones = Points.Length - 1;
			PathmeshClones = new GameObject[_NumOfClones];
			LegCloneTransform = new Transform[_NumOfClones];
			for (int clone_ID = 0; clone_ID < _NumOfClones; clone_ID++)
			{
				// One clone per segment, placed at the segment's start point; the prefab must have
				// a child named "Leg".
				PathmeshClones[clone_ID] = Instantiate (PathmeshPrefab, Points[clone_ID].position, Points[clone_ID].rotation);
				PathmeshClones[clone_ID].name = "Pathmesh_Clone_" + (clone_ID + 1);
				PathmeshClones[clone_ID].transform.parent = this.transform;

				PathmeshClones[clone_ID].SetActive (EnablePathmesh);
				LegCloneTransform[clone_ID] = PathmeshClones[clone_ID].transform.Find ("Leg").GetComponent<Transform> ();
			}

		}

		CalculateTotalDistance ();
	}



	void Update ()
	{
		if (Points.Length > 1 && EnablePathmesh)
		{

			for (int clone_ID = 0; clone_ID < _NumOfClones; clone_ID++)
			{
				// The shared Path_Showers switch overrides visibility every frame, so
				// EnablePathmesh only sets the initial state and decides whether this loop runs at
				// all.
				bool environentalState = Level_Controller._Extras_Manager.Path_Showers._isSwitched;
				PathmeshClones[clone_ID].SetActive (environentalState);

				PathmeshClones[clone_ID].transform.LookAt (Points[clone_ID + 1]);
				float x, y, z;
				x = LegCloneTransform[clone_ID].localScale.x;
				y = LegCloneTransform[clone_ID].localScale.y;
				// The leg's local z scale becomes half the segment length, e.g. points 6 units
				// apart give z = 3.
				z = (Vector3.Distance (Points[clone_ID].position, Points[clone_ID + 1].position) / 2) - 0;
				LegCloneTransform[clone_ID].localScale = new Vector3 (x, y, z);
			}
		}
	}



	/// <summary>
	/// Never ends for one or more points, so the caller must stop pulling; a single point is
	/// returned forever. With three points, circular mode gives 0,1,2,0,1,… and the other mode
	/// gives 0,1,2,1,0,1,…
	/// </summary>
	public IEnumerator<Transform> Get_Path_Enumerator ()
	{
		if (Points == null || Points.Length < 1)
			yield break;


		int index = 0;
		int direction = 1;
		while (true)
		{
			yield return Points[index];

			if (Points.Length < 2)
			{
				continue;
			}


			if (CircularMotion)
			{
				if (index >= Points.Length - 1)
				{
					index = 0;
				}
				else
				{
					index++;
				}
			}
			else
			{
				if (index <= 0)
				{
					direction = 1;
				}
				if (index >= Points.Length - 1)
				{
					direction = -1;
				}
				index += direction;
			}
		}
	}



	void OnDrawGizmos ()
	{
		if (Points == null || Points.Length < 2)
			return;

		if (this.enabled)
		{
			for (int i = 0; i < Points.Length - 1; i++)
			{
				Gizmos.DrawLine (Points[i].position, Points[i + 1].position);
			}
		}
	}

	public int Num_Of_Points ()
	{
		return Points.Length;
	}

	public float CalculateTotalDistance ()
	{
		float totalDistance = 0.0f;

		// Adds consecutive segments only, without a closing segment from the last point back to
		// the first; points at x = 0, 3 and 7 give 7.
		for (int i = 0; i < Points.Length - 1; i++)
		{

			float dist = Vector3.Distance (Points[i].position, Points[i + 1].position);
			totalDistance += dist;
		}

		return totalDistance;

	}



}
