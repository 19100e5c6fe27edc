/*
 * Keeps the object within a path defined by a Ping_Bong_Path_Definition. Start places the object
 * at the first path point, and for a two-point path each frame clamps its local position into the
 * box spanned by the two points. Check_Position separately tests whether a world position lies
 * inside the bounding box of all the path points.
 */
using UnityEngine;

public class Constrain_Motion_Within_A_Path : MonoBehaviour
{
    public Ping_Bong_Path_Definition _Path;

    int Num_Of_Points;
    Rigidbody _Rigidbody;

    void Awake()
    {
        _Rigidbody = GetComponent<Rigidbody>();
    }

    void Start()
    {
        Num_Of_Points = _Path.Num_Of_Points();
        // The point's local coordinates are copied as this object's local coordinates, which puts
        // the two in the same place only when both share the same parent space.
        transform.localPosition = _Path.Points[0].localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // Only two-point paths are constrained; with any other count the position is left alone.
        if (Num_Of_Points == 2)
        {
            Vector3 newPosition;
            newPosition = transform.localPosition;
            // Each axis is clamped on its own between the two points, so the object stays inside
            // their axis-aligned box rather than on the straight segment. Example: points (0,0,0)
            // and (4,2,0) allow (4,0,0).
            float _clampedX = Mathf.Clamp(newPosition.x, Mathf.Min(_Path.Points[0].localPosition.x, _Path.Points[1].localPosition.x), Mathf.Max(_Path.Points[0].localPosition.x, _Path.Points[1].localPosition.x));
            float _clampedY = Mathf.Clamp(newPosition.y, Mathf.Min(_Path.Points[0].localPosition.y, _Path.Points[1].localPosition.y), Mathf.Max(_Path.Points[0].localPosition.y, _Path.Points[1].localPosition.y));
            float _clampedZ = Mathf.Clamp(newPosition.z, Mathf.Min(_Path.Points[0].localPosition.z, _Path.Points[1].localPosition.z), Mathf.Max(_Path.Points[0].localPosition.z, _Path.Points[1].localPosition.z));
            newPosition = new Vector3(_clampedX, _clampedY, _clampedZ);
            transform.localPosition = newPosition;
        }
    }

    /// <summary>
    /// Uses world positions, unlike Update. The bounds are inclusive. Example: points at (0,1,0)
    /// and (4,3,0) make (2,2,0) inside and (2,2,1) outside.
    /// </summary>
    public bool Check_Position(Vector3 _position)
    {
        bool _isInside = false;

        float _MaxX = _Path.Points[0].position.x;
        float _MaxY = _Path.Points[0].position.y;
        float _MaxZ = _Path.Points[0].position.z;
        float _MinX = _Path.Points[0].position.x;
        float _MinY = _Path.Points[0].position.y;
        float _MinZ = _Path.Points[0].position.z;

        for (int i = 1; i < _Path.Num_Of_Points(); i++)
        {
            _MaxX = Mathf.Max(_MaxX, _Path.Points[i].position.x);
            _MaxY = Mathf.Max(_MaxY, _Path.Points[i].position.y);
            _MaxZ = Mathf.Max(_MaxZ, _Path.Points[i].position.z);
            _MinX = Mathf.Min(_MinX, _Path.Points[i].position.x);
            _MinY = Mathf.Min(_MinY, _Path.Points[i].position.y);
            _MinZ = Mathf.Min(_MinZ, _Path.Points[i].position.z);
        }

        if (_position.x >= _MinX && _position.x <= _MaxX && _position.y >= _MinY && _position.y <= _MaxY && _position.z >= _MinZ && _position.z <= _MaxZ)
        {
            _isInside = true;
        }

        return _isInside;
    }
}
