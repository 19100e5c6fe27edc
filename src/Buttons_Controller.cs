/*
 * Colours each level button under this object as locked or unlocked by comparing the button's
 * numeric name with the latest unlocked level stored in Data_Vault. It also puts a particle effect
 * on the latest level and keeps the transforms of the latest and previous levels for other code to
 * query. A click is resolved by a raycast against the World_Map layer. A hit on an unlocked
 * button's base stores that button's name, which Get_Target_Name then returns. Lock state is read
 * back from the shared material, so the raycast depends on the materials assigned here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Buttons_Controller : MonoBehaviour
{
    public Material lockedMat;
    public Material unlockedMat;
    public GameObject latestUnlockedLevelParticles;

    private int Latest_UnlockedLevel;

    private Transform Latest_UnlockedLevel_Transform;
    private Transform Pre_Latest_UnlockedLevel_Transform;
    private bool Check_1 = false;
    private bool Check_2 = false;

    private string Target_Name = string.Empty;

    private bool Processing = true;

    // Use this for initialization
    void Start()
    {
        // Data_Vault holds the level as a string, and int.Parse throws if it is not numeric.
        Latest_UnlockedLevel = int.Parse(Data_Vault.Latest_UnlockedLevel);
        foreach (Transform child in transform)
        {
            // Every direct child must be named by its level number, for example "7". Any other
            // name makes int.Parse throw and stops the loop.
            if (int.Parse(child.name) > Latest_UnlockedLevel)
            {
                Renderer TempRenderer = child.Find("Button_Base_1").GetComponent<Renderer>();
                // Invoke_RayCast_To_Buttons treats a button as clickable only when its base holds
                // unlockedMat, so this assignment is what locks it.
                TempRenderer.sharedMaterial = lockedMat;
            }
            else
            {
                Renderer TempRenderer = child.Find("Button_Base_1").GetComponent<Renderer>();
                TempRenderer.sharedMaterial = unlockedMat;

                // Example: with latest level 5, children 1–5 get unlockedMat and 6 onward get
                // lockedMat. Child 5 gets the particles and child 4 becomes the previous-level
                // transform.
                if (int.Parse(child.name) == Latest_UnlockedLevel)
                {
                    GameObject _particles = Instantiate(latestUnlockedLevelParticles, child.transform.position, child.transform.rotation);
                    _particles.transform.SetParent(child);
                    // After parenting, the effect is placed at local (0, 0, -2), offset from the
                    // button's origin along its Z axis.
                    _particles.transform.localPosition = Vector3.zero + new Vector3(0, 0, -2);
                    Latest_UnlockedLevel_Transform = child.transform;
                    Check_1 = true;
                }

                // When the latest level is 1, only a child named "0" would match, so the
                // previous-level transform normally stays null.
                if (int.Parse(child.name) == (Latest_UnlockedLevel - 1))
                {
                    Pre_Latest_UnlockedLevel_Transform = child.transform;
                    Check_2 = true;
                }
            }
        }
    }

    /// <summary>
    /// Repeats the pass in Start, but spreads it over frames by yielding once per child. It then
    /// waits 3 seconds and one fixed update before logging.
    /// </summary>
    IEnumerator Buttons_Initiation()
    {
        Latest_UnlockedLevel = int.Parse(Data_Vault.Latest_UnlockedLevel);

        bool Processing = true;

        foreach (Transform child in transform)
        {
            if (int.Parse(child.name) > Latest_UnlockedLevel)
            {
                Renderer TempRenderer = child.Find("Button_Base_1").GetComponent<Renderer>();
                TempRenderer.sharedMaterial = lockedMat;
            }
            else
            {
                Renderer TempRenderer = child.Find("Button_Base_1").GetComponent<Renderer>();
                TempRenderer.sharedMaterial = unlockedMat;
                
                if(int.Parse(child.name) == Latest_UnlockedLevel)
                {
                    GameObject _particles = Instantiate(latestUnlockedLevelParticles, child.transform.position, child.transform.rotation);
                    _particles.transform.SetParent(child);
                    _particles.transform.localPosition = Vector3.zero + new Vector3(0, 0, -2);
                    Latest_UnlockedLevel_Transform = child.transform;
                    Check_1 = true;
                }

                if (int.Parse(child.name) == (Latest_UnlockedLevel-1))
                {
                    Pre_Latest_UnlockedLevel_Transform = child.transform;
                    Check_2 = true;
                }
            }
            yield return null;
        }
        Processing = false;

        yield return new WaitForSeconds(3f);
        yield return new WaitForFixedUpdate();
        Game_Manager.Instance.DebugLog("I made it here");
    }


    /// <summary>
    /// Returns null until a child's name has matched the latest unlocked level.
    /// </summary>
    public Transform Get_Latest_UnlockedLevel_Transform()
    {
        return Latest_UnlockedLevel_Transform;
    }

    public Transform Get_Pre_Latest_UnlockedLevel_Transform()
    {
        return Pre_Latest_UnlockedLevel_Transform;
    }


    /// <summary>
    /// transform.Find with a plain name searches direct children only. A missing child or Animator
    /// throws NullReferenceException.
    /// </summary>
    public void Animation_Controller(string Object_Name, string Bool_Name, bool value)
    {
        Animator _animatorScript = transform.Find(Object_Name).GetComponent<Animator>();
        _animatorScript.SetBool(Bool_Name, value);
    }


    public bool Invoke_RayCast_To_Buttons()
    {
        float rayLength = 300f;
        int layerMask = LayerMask.GetMask("World_Map");
        bool Return_Value = false;

        RaycastHit hit;

        Ray _ray;

        _ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // The collider hit must be tagged "Buttons". It belongs to the base object, so its parent
        // is the button named by level.
        if (Physics.Raycast(_ray, out hit, rayLength, layerMask) && hit.collider.tag == "Buttons")
        {
            Renderer TempRenderer = hit.collider.transform.GetComponent<Renderer>();
            if (TempRenderer.sharedMaterial == unlockedMat)
            {
                Return_Value = true;
                // A miss or a locked hit returns false but leaves the previous Target_Name
                // unchanged.
                Target_Name = hit.collider.transform.parent.name;
            }
        }

        return Return_Value;
    }


    /// <summary>
    /// Empty until the first successful hit on an unlocked button.
    /// </summary>
    public string Get_Target_Name()
    {
        return Target_Name;
    }


}
