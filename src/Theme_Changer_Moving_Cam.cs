/*
 * Retints the scene from this object's own y, which rises through positive values. The targets are
 * the tree trunk's second material slot and the skybox _Tint colour. Each of five chapters owns a
 * material in assignMaterials and a tint colour. Inside each transition band, Update blends from
 * the previous chapter to the next by the fraction of the band covered, and outside the bands it
 * writes nothing. Start snaps to the chapter for the starting height, and OnDisable restores
 * chapter one. At least five materials and two trunk material slots are needed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Theme_Changer_Moving_Cam : MonoBehaviour {

    public Renderer Tree_Trunk_Renderer;

    /// <summary>
    /// One material per chapter, index 0 for chapter one through index 4 for chapter five.
    /// </summary>
    public Material[] assignMaterials;

    /// <summary>
    /// The renderer's shared materials. Changing element 1 changes that material wherever it is
    /// used.
    /// </summary>
    private Material[] Local_Materials;

    private Material Skybox_Material;
    private Color Skybox_Initial_Tint_Color;
    private Color Chapter_2_Color;
    private Color Chapter_3_Color;
    private Color Chapter_4_Color;
    private Color Chapter_5_Color;

    /// <summary>
    /// Each chapter's band runs upward from its start value to its end value. Chapter two blends
    /// while y climbs from 410 to 530.
    /// </summary>
    private float Chapter_2_Start_Transition = 410f;
    private float Chapter_2_End_Transition = 530f;
    private float Chapter_3_Start_Transition = 925f;
    private float Chapter_3_End_Transition = 1030f;
    private float Chapter_4_Start_Transition = 1440f;
    private float Chapter_4_End_Transition = 1530f;
    private float Chapter_5_Start_Transition = 1935f;
    private float Chapter_5_End_Transition = 2030f;
    /// <summary>
    /// Upper limit for the chapter-five snap. At or above it, the snap sets nothing.
    /// </summary>
    private float Max_Y_Position = 2525f;

    // Use this for initialization
    IEnumerator Start()
    {
        Local_Materials = Tree_Trunk_Renderer.sharedMaterials;
        // Shows chapter one until the snap below picks the real chapter.
        Local_Materials[1].Lerp(assignMaterials[0], assignMaterials[0], 0f);

        Skybox_Material = RenderSettings.skybox;
        // The Color32 channels become 0 to 1 floats, so 128 becomes about 0.5.
        Skybox_Initial_Tint_Color = new Color32(128,128,128,128);
        Chapter_2_Color = new Color32(116, 108, 76, 128);
        Chapter_3_Color = new Color32(75, 75, 75, 128);
        Chapter_4_Color = new Color32(30, 30, 30, 128);
        Chapter_5_Color = new Color32(50, 50, 50, 128);
        yield return StartCoroutine(Update_Start_Position_Theme());
        yield return new WaitForEndOfFrame();
    }

    private IEnumerator Update_Start_Position_Theme()
    {
        // Ranges include their lower value and exclude their upper one. A negative y, or one at or
        // above 2525, matches nothing and keeps chapter one. Lerping a value with itself gives
        // that value unchanged.
        if (transform.position.y >= 0 && transform.position.y < Chapter_2_Start_Transition)
        {
            Local_Materials[1].Lerp(assignMaterials[0], assignMaterials[0], 0f); //Color and "Alpha" property
            RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Skybox_Initial_Tint_Color, Skybox_Initial_Tint_Color, 0));
            Game_Manager.Instance.DebugLog("chapter 1 - theme loaded");
        }

        else if (transform.position.y >= Chapter_2_Start_Transition && transform.position.y < Chapter_3_Start_Transition)
        {
            Local_Materials[1].Lerp(assignMaterials[1], assignMaterials[1], 0f); //Color and "Alpha" property
            RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Chapter_2_Color, Chapter_2_Color, 0));
            Game_Manager.Instance.DebugLog("chapter 2 - theme loaded");
        }
        else if (transform.position.y >= Chapter_3_Start_Transition && transform.position.y < Chapter_4_Start_Transition)
        {
            Local_Materials[1].Lerp(assignMaterials[2], assignMaterials[2], 0f); //Color and "Alpha" property
            RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Chapter_3_Color, Chapter_3_Color, 0));
            Game_Manager.Instance.DebugLog("chapter 3 - theme loaded");
        }
        else if (transform.position.y >= Chapter_4_Start_Transition && transform.position.y < Chapter_5_Start_Transition)
        {
            Local_Materials[1].Lerp(assignMaterials[3], assignMaterials[3], 0f); //Color and "Alpha" property
            RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Chapter_4_Color, Chapter_4_Color, 0));
            Game_Manager.Instance.DebugLog("chapter 4 - theme loaded");
        }
        else if (transform.position.y >= Chapter_5_Start_Transition && transform.position.y < Max_Y_Position)
        {
            Local_Materials[1].Lerp(assignMaterials[4], assignMaterials[4], 0f); //Color and "Alpha" property
            RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Chapter_5_Color, Chapter_5_Color, 0));
            Game_Manager.Instance.DebugLog("chapter 5 - theme loaded");
        }

        yield return null;
    }

    private void OnDisable()
    {
        // Puts the shared skybox tint and trunk material back to chapter one, so the altered
        // assets do not carry a later chapter's look.
        Skybox_Material.SetColor("_Tint", Skybox_Initial_Tint_Color);
        Local_Materials[1].Lerp(assignMaterials[0], assignMaterials[0], 0f); //Color and "Alpha" property
    }

    // Update is called once per frame
    void Update()
    {

        // An empty array logs an error and pauses the editor every frame until it is filled.
        if (assignMaterials.Length == 0)
        {
            Debug.LogError("Tree materials can not be null.");
            Debug.Break();
        }

        else
        {


            if (transform.position.y >= Chapter_2_Start_Transition && transform.position.y < Chapter_2_End_Transition)
            {
                // At y 1485, InverseLerp(1440, 1530, 1485) gives 0.5. The tint then sits halfway
                // between chapter three's 75 and chapter four's 30, about 52 of 255 per channel.
                // Between bands the last written values stay in place.
                float _lerpT = Mathf.InverseLerp(Chapter_2_Start_Transition, Chapter_2_End_Transition, transform.position.y);
                Local_Materials[1].Lerp(assignMaterials[0], assignMaterials[1], _lerpT); //Color and "Alpha" property
                RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Skybox_Initial_Tint_Color, Chapter_2_Color, _lerpT));
            }
            else if (transform.position.y >= Chapter_3_Start_Transition && transform.position.y < Chapter_3_End_Transition)
            {
                float _lerpT = Mathf.InverseLerp(Chapter_3_Start_Transition, Chapter_3_End_Transition, transform.position.y);
                Local_Materials[1].Lerp(assignMaterials[1], assignMaterials[2], _lerpT); //Color and "Alpha" property
                RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Chapter_2_Color, Chapter_3_Color, _lerpT));
            }
            else if (transform.position.y >= Chapter_4_Start_Transition && transform.position.y < Chapter_4_End_Transition)
            {
                float _lerpT = Mathf.InverseLerp(Chapter_4_Start_Transition, Chapter_4_End_Transition, transform.position.y);
                Local_Materials[1].Lerp(assignMaterials[2], assignMaterials[3], _lerpT); //Color and "Alpha" property
                RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Chapter_3_Color, Chapter_4_Color, _lerpT));
            }
            else if (transform.position.y >= Chapter_5_Start_Transition && transform.position.y < Chapter_5_End_Transition)
            {
                float _lerpT = Mathf.InverseLerp(Chapter_5_Start_Transition, Chapter_5_End_Transition, transform.position.y);
                Local_Materials[1].Lerp(assignMaterials[3], assignMaterials[4], _lerpT); //Color and "Alpha" property
                RenderSettings.skybox.SetColor("_Tint", Color.Lerp(Chapter_4_Color, Chapter_5_Color, _lerpT));
            }

        }

    }

}
