/*
 * Opens and closes a dialog panel by animating the scale of its child "Frame". Opening activates
 * the object, can bring it near the front, pauses the Game_Manager master timer and registers the
 * dialog with the current timeScale. Enable_Coroutine then scales the frame 0→120→80→100% in 0.25
 * s steps. Closing resumes the timer, scales the frame 120→0%, deactivates it and unregisters it.
 * _isRunning drops calls made while an animation plays, and isLoaded becomes true only once
 * opening completes. The "OBB_Downloader" scene skips the timer and dialog bookkeeping, and panels
 * named FastForwarding_Up/Down skip the dialog list and sounds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;


public class UI_Panel_Animations_Controller : MonoBehaviour
{
	/// <summary>
	/// The frame's designed scale, captured before it is collapsed to zero; every animation target
	/// is a multiple of it.
	/// </summary>
	Vector3 InitialScale;
	bool _isRunning;
	GameObject FrameGameObject;
	CanvasGroup _canvasGroup;
	/// <summary>
	/// The timeScale at the moment of opening, passed to Game_Manager both when adding and when
	/// removing the dialog.
	/// </summary>
	float Master_TimeScale;
	internal bool isLoaded;

	void Frame_Initiation()
	{
		// Find without a path searches only the direct children of this object.
		FrameGameObject = transform.Find("Frame")?.gameObject;

		if (FrameGameObject == null)
		{
			Debug.LogError("Can't find frame");
			Debug.Break();
		} // if

		InitialScale = FrameGameObject.transform.localScale;

		// A missing CanvasGroup is added, so the frame always has one afterwards.
		_canvasGroup = FrameGameObject.GetComponent<CanvasGroup>();

		if (!_canvasGroup)
		{ _canvasGroup = FrameGameObject.AddComponent<CanvasGroup>(); } // _canvasGroup

		// A zero scale keeps the panel hidden until the first opening animation grows it.
		FrameGameObject.transform.localScale = Vector3.zero;
	} // Frame_Initiation



	void Start()
	{

	} // Start


	public void LoadPanel()
	{
		// The frame is set up lazily on the first Load or UnLoad call, so every entry point
		// performs this check.
		if (!FrameGameObject)
		{
			Frame_Initiation();
		} // if


		// While an animation is running the call is dropped, not queued.
		if (!_isRunning)
		{
			// Keeps the screen awake while a panel is open; UnLoadPanel restores the system
			// setting.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;

			Master_TimeScale = Time.timeScale;

			gameObject.SetActive(true);
			// childCount - 2 places the panel second from last, below the final sibling.
			transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);

			if (gameObject.name == "Content")
			{
				// A panel named "Content" instead raises its parent to the top.
				transform.parent.SetAsLastSibling();
			} // if - content

			if (SceneManager.GetActiveScene().name != "OBB_Downloader")
			{
				Game_Manager.Instance._Timer_Manager.Pause_MasterTimer();
			} // if - OBB Downloader

            

            if (gameObject.name != "FastForwarding_Up" && gameObject.name != "FastForwarding_Down") {
                if (SceneManager.GetActiveScene().name != "OBB_Downloader")
			    {
				    Game_Manager.Instance.Add_To_Active_Dialogs(gameObject, Master_TimeScale);
			    } // if
            } // if


			StartCoroutine(Enable_Coroutine());
		} // if

	} // LoadPanel


	/// <summary>
	/// Same as the parameterless overload, except that dialog registration also requires
	/// AddToActiveDialogs.Enabled.
	/// </summary>
	public void LoadPanel(AddToActiveDialogs selectedOption)
	{
		if (!FrameGameObject)
		{
			Frame_Initiation();
		} // if


		if (!_isRunning)
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;

			Master_TimeScale = Time.timeScale;

			gameObject.SetActive(true);
			transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);

			if (gameObject.name == "Content")
			{
				transform.parent.SetAsLastSibling();
			} // if - content

			if (SceneManager.GetActiveScene().name != "OBB_Downloader")
			{
				Game_Manager.Instance._Timer_Manager.Pause_MasterTimer();
			} // if - OBB Downloader

            
            if (gameObject.name != "FastForwarding_Up" && gameObject.name != "FastForwarding_Down") {
                if (SceneManager.GetActiveScene().name != "OBB_Downloader" && selectedOption == AddToActiveDialogs.Enabled)
			    {
				    Game_Manager.Instance.Add_To_Active_Dialogs(gameObject, Master_TimeScale);
			    } // if
            } // if


			StartCoroutine(Enable_Coroutine());
		} // if

	} // LoadPanel


	/// <summary>
	/// Passing false for bringToFront leaves the sibling order unchanged, and false for
	/// pausePlayTimer leaves the timer running.
	/// </summary>
	public void LoadPanel(AddToActiveDialogs selectedOption, bool bringToFront, bool pausePlayTimer)
	{
		if (!FrameGameObject)
		{
			Frame_Initiation();
		} // if


		if (!_isRunning)
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;

			Master_TimeScale = Time.timeScale;

			gameObject.SetActive(true);
			
			if (bringToFront) {
				transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);
				if (gameObject.name == "Content")
				{
					transform.parent.SetAsLastSibling();
				} // if - content
			} // if

			if (SceneManager.GetActiveScene().name != "OBB_Downloader" && pausePlayTimer)
			{
				Game_Manager.Instance._Timer_Manager.Pause_MasterTimer();
			} // if - OBB Downloader

            
            if (gameObject.name != "FastForwarding_Up" && gameObject.name != "FastForwarding_Down") {
                if (SceneManager.GetActiveScene().name != "OBB_Downloader" && selectedOption == AddToActiveDialogs.Enabled)
			    {
				    Game_Manager.Instance.Add_To_Active_Dialogs(gameObject, Master_TimeScale);
			    } // if
            } // if



			StartCoroutine(Enable_Coroutine());
		} // if

	} // LoadPanel

	public void UnLoadPanel()
	{
		if (!FrameGameObject)
		{
			Frame_Initiation();
		} // if


		if (!_isRunning)
		{
			Screen.sleepTimeout = SleepTimeout.SystemSetting;

			// The default unload always unregisters the dialog and resumes the timer.
			StartCoroutine(Disable_Coroutine(RemoveFromActiveDialogs.Enabled, true));
		} // if
	} // UnLoadPanel


	public void UnLoadPanel(RemoveFromActiveDialogs selectedOption)
	{
		if (!FrameGameObject)
		{
			Frame_Initiation();
		} // if


		if (!_isRunning)
		{
			Screen.sleepTimeout = SleepTimeout.SystemSetting;

			StartCoroutine(Disable_Coroutine(selectedOption, true));
		} // if
	} // UnLoadPanel


	/// <summary>
	/// This overload has no _isRunning check, so it starts closing even while another animation is
	/// playing.
	/// </summary>
	public void UnLoadPanel(RemoveFromActiveDialogs selectedOption, bool unPausePlayTimer)
	{
		if (!FrameGameObject)
		{
			Frame_Initiation();
		} // if

		Screen.sleepTimeout = SleepTimeout.SystemSetting;

		StartCoroutine(Disable_Coroutine(selectedOption, unPausePlayTimer));

	} // UnLoadPanel

	IEnumerator Enable_Coroutine()
	{
		_isRunning = true;
		float currentLerpTime = 0.0f;
		float Journey_Time = 0.25f;
		Vector3 startScale = FrameGameObject.transform.localScale;
		// Example with InitialScale (1,1,1): the frame goes 0 → 1.2, then → 0.8, then → 1.0,
		// taking 0.75 s of real time.
		Vector3 targetScale = InitialScale * 1.2f;

		if (gameObject.name != "FastForwarding_Up" && gameObject.name != "FastForwarding_Down") {
			Game_Manager.Instance._Sound_Manager.PlaySound("UI_Panel_In", 0.5f);
		} // if

while (currentLerpTime < Journey_Time)
{ 
    // The unscaled step keeps the pop at real-time speed when the game is slowed or paused.
    currentLerpTime += Time.unscaledDeltaTime;

     float _lerpT = currentLerpTime / Journey_Time;
    Vector3 tempScale;
    tempScale = Vector3.Lerp(startScale, targetScale, _lerpT);
    FrameGameObject.transform.localScale = tempScale;
    yield return null;
} // while 
		FrameGameObject.transform.localScale = targetScale;


		currentLerpTime = 0.0f;
		Journey_Time = 0.25f;
		startScale = FrameGameObject.transform.localScale;
		targetScale = InitialScale * 0.8f;
    while (currentLerpTime < Journey_Time)
    { 
        currentLerpTime += Time.unscaledDeltaTime;

	     float _lerpT = currentLerpTime / Journey_Time;
	    Vector3 tempScale;
	    tempScale = Vector3.Lerp(startScale, targetScale, _lerpT);
	    FrameGameObject.transform.localScale = tempScale;
	    yield return null;
	} // while
		FrameGameObject.transform.localScale = targetScale;


		currentLerpTime = 0.0f;
		Journey_Time = 0.25f;
		startScale = FrameGameObject.transform.localScale;
		targetScale = InitialScale * 1.0f;
    while (currentLerpTime < Journey_Time)
    { 
        currentLerpTime += Time.unscaledDeltaTime;
	     float _lerpT = currentLerpTime / Journey_Time;
	    Vector3 tempScale;
	    tempScale = Vector3.Lerp(startScale, targetScale, _lerpT);
	    FrameGameObject.transform.localScale = tempScale;
	    yield return null;
	} // while 
		FrameGameObject.transform.localScale = targetScale;

			// isLoaded becomes true only after all three phases have finished.
			isLoaded = true;


		_isRunning = false;
		yield return null;
	} // Enable_Coroutine

	IEnumerator Disable_Coroutine(RemoveFromActiveDialogs selectedOption, bool _unPausePlayTimer)
	{
		_isRunning = true;

	// The timer resumes as soon as closing starts, before the shrink has played.
	if (SceneManager.GetActiveScene().name != "OBB_Downloader" && _unPausePlayTimer) {
		Game_Manager.Instance._Timer_Manager.Resume_MasterTimer();
	} // if - OBB Downloader

		float currentLerpTime = 0.0f;
		float Journey_Time = 0.25f;
		Vector3 startScale = FrameGameObject.transform.localScale;
		Vector3 targetScale = InitialScale * 1.2f;

		if (gameObject.name != "FastForwarding_Up" && gameObject.name != "FastForwarding_Down") {
			Game_Manager.Instance._Sound_Manager.PlaySound("UI_Panel_Out", 0.5f);
		} // if

while (currentLerpTime < Journey_Time)
{ 
    currentLerpTime += Time.unscaledDeltaTime;

     float _lerpT = currentLerpTime / Journey_Time;
    Vector3 tempScale;
    tempScale = Vector3.Lerp(startScale, targetScale, _lerpT);
    FrameGameObject.transform.localScale = tempScale;
    yield return null;
} // while 
    FrameGameObject.transform.localScale = targetScale;
    
    currentLerpTime = 0.0f;
    Journey_Time = 0.25f;
    startScale = FrameGameObject.transform.localScale;
    targetScale = InitialScale * 0.0f;
    while (currentLerpTime < Journey_Time)
    { 
        currentLerpTime += Time.unscaledDeltaTime;

     float _lerpT = currentLerpTime / Journey_Time;
    Vector3 tempScale;
    tempScale = Vector3.Lerp(startScale, targetScale, _lerpT);
    FrameGameObject.transform.localScale = tempScale;
    yield return null;
} // while 
    FrameGameObject.transform.localScale = targetScale;

	// The object is deactivated only after the frame has shrunk to zero, so the close animation is
	// fully visible.
	gameObject.SetActive(false);

	if (gameObject.name != "FastForwarding_Up" && gameObject.name != "FastForwarding_Down") {
		if (SceneManager.GetActiveScene().name != "OBB_Downloader" && selectedOption == RemoveFromActiveDialogs.Enabled)
		{
			// The same Master_TimeScale that was recorded when the panel opened is handed back
			// here.
			Game_Manager.Instance.Remove_From_Dialogs(gameObject, Master_TimeScale);
		} // if
	} // if

	isLoaded = false;
	_isRunning = false;
    yield return null;
	} // Disable_Coroutine

	/// <summary>
	/// Enabled registers the panel in Game_Manager's active dialogs; Disabled skips that step.
	/// </summary>
	public enum AddToActiveDialogs
	{
		Enabled = 0,
		Disabled = 1
	}

	public enum RemoveFromActiveDialogs
	{
		Enabled = 0,
		Disabled = 1
	}

} // class
