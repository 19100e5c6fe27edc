/*
 * Holds an ordered array of waypoint transforms, hands out an endless enumerator that cycles
 * through them, and draws the route as editor gizmos.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Circling_Path_Definition : MonoBehaviour
{
    public Transform[] Points;
    private Transform Next_Point;

    void Start()
    {
    }

    /// <summary>
    /// The enumerator never ends on its own. With points A, B, C it yields A, B, C, A, B and so on.
    /// With a single point it yields that point forever, and with a null or empty array it yields
    /// nothing.
    /// </summary>
    public IEnumerator<Transform> Get_Path_Enumerator()
    {
        if (Points == null || Points.Length < 1)
            yield break;

        var i = 0;

        do
        {
            
            yield return Points[i];
            if (Points.Length < 2)
                continue;

            if (i >= Points.Length - 1)
            {
                // increment or loop you can do whatever you want the next cycle of the path
                i = 0;
            }
            else
            {
                ++i;
            }
        } while (true);
    }

    void OnDrawGizmos()
    {
        if (Points == null || Points.Length < 2)
            return;

        for (var i = 0; i < Points.Length - 1; ++i)
        {
            Gizmos.DrawLine(Points[i].position, Points[i + 1].position);
        }

        // The closing segment from the last point back to the first is drawn only with three or
        // more points, since with two it would retrace the same line.
        if (Points.Length >= 3)
        {
            Gizmos.DrawLine(Points[Points.Length - 1].position, Points[0].position);
        }
    }
}
