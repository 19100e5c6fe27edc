/*
 * Every frame, takes one world coordinate of the Delimiter object, clamps it to the range from
 * minValue to maxValue, and writes it onto this object. The other two coordinates keep this
 * object's own values. This object therefore follows the Delimiter along that single axis and
 * stops at the ends of the range.
 */
using UnityEngine;

public class Clamp_Motion_By_Delimiter : MonoBehaviour
{
    public GameObject Delimiter;
    public float minValue;
    public float maxValue;
    public clampAxis Selected_Axis = clampAxis.y;

    public enum clampAxis
    {
        x,
        y,
        z
    }

    void Start()
    {

    }

    void Update()
    {
        Clamping();
    }

    void Clamping()
    {
        if (Selected_Axis == clampAxis.x)
        {
            // Example: with x selected and a range of -2 to 2, a Delimiter at x 3.5 puts this
            // object at x 2, and a Delimiter at x 1 puts it at x 1. Delimiter must be assigned,
            // since it is read every frame.
            float newValue = Mathf.Clamp(Delimiter.transform.position.x, minValue, maxValue);
            Vector3 newPosition = new Vector3(newValue, transform.position.y, transform.position.z);
            transform.position = newPosition;
        }
        else if (Selected_Axis == clampAxis.y)
        {
            float newValue = Mathf.Clamp(Delimiter.transform.position.y, minValue, maxValue);
            Vector3 newPosition = new Vector3(transform.position.x, newValue,  transform.position.z);
            transform.position = newPosition;
        }
        else if (Selected_Axis == clampAxis.z)
        {
            float newValue = Mathf.Clamp(Delimiter.transform.position.z, minValue, maxValue);
            Vector3 newPosition = new Vector3(transform.position.x, transform.position.y, newValue);
            transform.position = newPosition;
        }
    }

}
