/*
 * Slides chapter header and title objects sideways as the camera scrolls vertically, and chooses
 * which chapter banners are shown at startup. Start collects each chapter's Header and Title
 * children, records one shared start and end position from the first chapter, and reads the latest
 * unlocked level. Update converts the camera's y position inside a chapter's window into a 0 to 1
 * fraction. It then moves that chapter's header and title by that fraction of 700 units.
 */
using UnityEngine;

public class Chapters_Titles_Transition_Controller : MonoBehaviour {
    /// <summary>
    /// Filled in Start from each chapter's children, so any values assigned in the Inspector are
    /// replaced.
    /// </summary>
    [SerializeField] private GameObject[] Chapter_Header, Chapter_Title;
    [SerializeField] public GameObject cameraGameobject;
    [SerializeField] public GameObject[] chapters;
    /// <summary>
    /// Taken from the first chapter and reused for every chapter, so all headers, and all titles,
    /// are expected to share one local starting position.
    /// </summary>
    [SerializeField] private Vector3 Header_Start_Position, Header_End_Position, Title_Start_Position, Title_End_Position;

    /// <summary>
    /// Each start and end pair is a camera y window. Chapter 1's start has no default and is 0
    /// unless it is set in the Inspector.
    /// </summary>
    [SerializeField] private float Chapter_1_Transition_Start_Position, Chapter_1_Transition_End_Position = 100,
                                    Chapter_2_Transition_Start_Position = 500, Chapter_2_Transition_End_Position = 600,
                                    Chapter_3_Transition_Start_Position = 1000, Chapter_3_Transition_End_Position = 1100,
                                    Chapter_4_Transition_Start_Position = 1490, Chapter_4_Transition_End_Position = 1590,
                                    Chapter_5_Transition_Start_Position = 2000, Chapter_5_Transition_End_Position = 2100;
    private int Latest_UnlockedLevel;
    private bool First_Launch_Check;

    // Start is called before the first frame update
    void Start() {
        // Initialize
        Chapter_Header = new GameObject[chapters.Length];
        Chapter_Title = new GameObject[chapters.Length];

        // Getting all Chapter Header and Title
        for (int Index = 0; Index <= chapters.Length - 1; Index++) {
            // Each chapter needs direct children named exactly Header and Title, because Find
            // returns null otherwise.
            Chapter_Header[Index] = chapters[Index].transform.Find("Header").gameObject;
            Chapter_Title[Index] = chapters[Index].transform.Find("Title").gameObject;
        }

        // Getting Header and Title Transition Start and End-Position
        Header_Start_Position = Chapter_Header[0].transform.localPosition;
        // Over a transition, the header ends 700 units right of its start and the title ends 700
        // units left of its start.
        Header_End_Position = Header_Start_Position + new Vector3(700, 0, 0);

        Title_Start_Position = Chapter_Title[0].transform.localPosition;
        Title_End_Position = Title_Start_Position - new Vector3(700, 0, 0);

        // Getting current unlocked latest level
        int.TryParse(Data_Vault.Latest_UnlockedLevel, out Latest_UnlockedLevel);

        // Getting the first launch value
        First_Launch_Check = Game_Manager.Instance.First_Launch_Check();

        // Both branches show every chapter, but only later launches then hide the chapter that
        // holds the latest unlocked level.
        if(First_Launch_Check == true) {
            Activate_All_Chapters_Titles();
        } else {
            Activate_All_Chapters_Titles();
            Hide_Current_Title();
        }

    }

    void Update() {

        // The return after each match moves at most one chapter per frame. Outside every window
        // nothing moves, so objects keep the positions they were last given.
        if (cameraGameobject.transform.position.y >= Chapter_1_Transition_Start_Position) {
            if (cameraGameobject.transform.position.y <= Chapter_1_Transition_End_Position) {
                float new_t_value = Mathf.InverseLerp(Chapter_1_Transition_Start_Position, Chapter_1_Transition_End_Position, cameraGameobject.transform.position.y);
                Chapter_Header[0].transform.localPosition = Vector3.Lerp(Header_Start_Position, Header_End_Position, new_t_value);
                Chapter_Title[0].transform.localPosition = Vector3.Lerp(Title_Start_Position, Title_End_Position, new_t_value);
                return;
            }
        }

        // Example: with the window 500 to 600 and camera y 550, InverseLerp gives 0.5. Header 1
        // moves to its start plus (350, 0, 0), and title 1 moves to its start minus (350, 0, 0).
        if (cameraGameobject.transform.position.y >= Chapter_2_Transition_Start_Position) {
            if (cameraGameobject.transform.position.y <= Chapter_2_Transition_End_Position) {
                float new_t_value = Mathf.InverseLerp(Chapter_2_Transition_Start_Position, Chapter_2_Transition_End_Position, cameraGameobject.transform.position.y);
                Chapter_Header[1].transform.localPosition = Vector3.Lerp(Header_Start_Position, Header_End_Position, new_t_value);
                Chapter_Title[1].transform.localPosition = Vector3.Lerp(Title_Start_Position, Title_End_Position, new_t_value);
                return;
            }
        }

        if (cameraGameobject.transform.position.y >= Chapter_3_Transition_Start_Position) {
            if (cameraGameobject.transform.position.y <= Chapter_3_Transition_End_Position) {
                float new_t_value = Mathf.InverseLerp(Chapter_3_Transition_Start_Position, Chapter_3_Transition_End_Position, cameraGameobject.transform.position.y);
                Chapter_Header[2].transform.localPosition = Vector3.Lerp(Header_Start_Position, Header_End_Position, new_t_value);
                Chapter_Title[2].transform.localPosition = Vector3.Lerp(Title_Start_Position, Title_End_Position, new_t_value);
                return;
            }
        }

        if (cameraGameobject.transform.position.y >= Chapter_4_Transition_Start_Position) {
            if (cameraGameobject.transform.position.y <= Chapter_4_Transition_End_Position) {
                float new_t_value = Mathf.InverseLerp(Chapter_4_Transition_Start_Position, Chapter_4_Transition_End_Position, cameraGameobject.transform.position.y);
                Chapter_Header[3].transform.localPosition = Vector3.Lerp(Header_Start_Position, Header_End_Position, new_t_value);
                Chapter_Title[3].transform.localPosition = Vector3.Lerp(Title_Start_Position, Title_End_Position, new_t_value);
                return;
            }
        }

        if (cameraGameobject.transform.position.y >= Chapter_5_Transition_Start_Position) {
            if (cameraGameobject.transform.position.y <= Chapter_5_Transition_End_Position) {
                float new_t_value = Mathf.InverseLerp(Chapter_5_Transition_Start_Position, Chapter_5_Transition_End_Position, cameraGameobject.transform.position.y);
                // The indexes 0 to 4 are fixed, so at least five chapters must be assigned before
                // the camera reaches these windows.
                Chapter_Header[4].transform.localPosition = Vector3.Lerp(Header_Start_Position, Header_End_Position, new_t_value);
                Chapter_Title[4].transform.localPosition = Vector3.Lerp(Title_Start_Position, Title_End_Position, new_t_value);
            }
        }

    }

    /// <summary>
    /// Turns on every chapter, including one that was hidden earlier.
    /// </summary>
    void Activate_All_Chapters_Titles() {
        for (int Index = 0; Index <= chapters.Length - 1; Index++) {
            chapters[Index].SetActive(true);
        }
    }

    void Hide_Current_Title() {
        // Each ten levels form one chapter. For example, level 23 falls in 21 to 30 and hides
        // chapters[2]. Levels outside 1 to 50 hide nothing.
        if (Latest_UnlockedLevel >= 1 && Latest_UnlockedLevel <= 10) {
            chapters[0].SetActive(false);
        } else
            if (Latest_UnlockedLevel >= 11 && Latest_UnlockedLevel <= 20) {
            chapters[1].SetActive(false);
        } else
            if (Latest_UnlockedLevel >= 21 && Latest_UnlockedLevel <= 30) {
            chapters[2].SetActive(false);
        } else
            if (Latest_UnlockedLevel >= 31 && Latest_UnlockedLevel <= 40) {
            chapters[3].SetActive(false);
        } else
            if (Latest_UnlockedLevel >= 41 && Latest_UnlockedLevel <= 50) {
            chapters[4].SetActive(false);
        }
    }
}
