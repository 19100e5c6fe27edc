/*
 * Swings the object back and forth along x around where it starts. Start picks Left or Right at
 * random and sets two turning points Shift_Distance away on either side. FixedUpdate moves the
 * object at Smoothing units per second, toward the first point while Trip_1 is set and toward the
 * other while Trip_2 is set, swapping when it passes each one.
 */
using UnityEngine;

public class Bowl_Horizontal_Motion : MonoBehaviour
{
	Vector3 Initial_Position;
	string First_Direction;

	public float Shift_Distance = 20;
	public float Smoothing = 5;

	Vector3 Bowl_Future_Position_1;
	Vector3 Bowl_Future_Position_2;

	bool Trip_1;
	bool Trip_2;

    // Start is called before the first frame update
    void Start()
    {
		Trip_1 = true;

		Initial_Position = transform.position;

		First_Direction = Random_First_Direction();

		if (First_Direction == "Right")
		{
			Bowl_Future_Position_1 = transform.position + new Vector3(Shift_Distance, 0, 0);
			Bowl_Future_Position_2 = transform.position - new Vector3(Shift_Distance, 0, 0);
			
		}
		if (First_Direction == "Left")
		{
			Bowl_Future_Position_1 = transform.position - new Vector3(Shift_Distance, 0, 0);
			Bowl_Future_Position_2 = transform.position + new Vector3(Shift_Distance, 0, 0);

		}

	}

    // Update is called once per frame
    void Update()
    {
        
    }

    void FixedUpdate()
    {
		if (First_Direction == "Right")
		{
			if (Trip_1)
			{
				// Aims 5 units past the turning point, and the switch happens once x reaches the
				// point itself. Example: with Shift_Distance 20 from x 0 going Right, it turns at
				// x 20 and x -20, and at Smoothing 5 each 40-unit leg takes 8 seconds.
				transform.position = Vector3.MoveTowards(transform.position, Bowl_Future_Position_1 + new Vector3(5, 0, 0), Smoothing * Time.deltaTime);
				if (transform.position.x >= Bowl_Future_Position_1.x)
				{
					Trip_1 = false;
					Trip_2 = true;
				}
			}
			// Trip_2 is tested right after Trip_1 may set it, so the frame that turns also takes
			// the first step back.
			if (Trip_2)
			{
				transform.position = Vector3.MoveTowards(transform.position, Bowl_Future_Position_2 - new Vector3(5, 0, 0), Smoothing * Time.deltaTime);
				if (transform.position.x <= Bowl_Future_Position_2.x)
				{
					Trip_2 = false;
					Trip_1 = true;
				}
			}
		}

		if (First_Direction == "Left")
		{
			if (Trip_1)
			{
				transform.position = Vector3.MoveTowards(transform.position, Bowl_Future_Position_1 - new Vector3(5, 0, 0), Smoothing * Time.deltaTime);
				if (transform.position.x <= Bowl_Future_Position_1.x)
				{
					Trip_1 = false;
					Trip_2 = true;
				}
			}
			if (Trip_2)
			{
				transform.position = Vector3.MoveTowards(transform.position, Bowl_Future_Position_2 + new Vector3(5, 0, 0), Smoothing * Time.deltaTime);
				if (transform.position.x >= Bowl_Future_Position_2.x)
				{
					Trip_2 = false;
					Trip_1 = true;
				}
			}
		}

	}

	public string Random_First_Direction()
	{
		string[] choices = new string[]{"Left","Right"};
		int randomIndex = Random.Range(0, choices.Length);
		string choice = choices[randomIndex];
		
		return choice;
	}
}
