/*
 * Acts on this object's parent: Button_Hide deactivates it, and the scale methods set its local
 * scale outright to a uniform 5, 1 or 3.
 */
using UnityEngine;

public class Cube_Functions_V2 : MonoBehaviour
{

    public void Button_Hide()
    {
        transform.parent.gameObject.SetActive(false);
    }


    public void Scale_Up()
    {
        transform.parent.localScale = new Vector3(5f, 5f, 5f);
    }

    public void Scale_Down()
    {
        transform.parent.localScale = new Vector3(1f, 1f, 1f);
    }

    public void Normal_Scale()
    {
        transform.parent.localScale = new Vector3(3f, 3f, 3f);
    }



}
