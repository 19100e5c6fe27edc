/*
 * Drives an in-game extras menu with two parts: a drawer of items that slides between y 100 and y
 * 0, and a launch sequence that spends one Time_Slower or Path_Shower through the server manager
 * and animates that item onto the screen. Toggle_Menu and Slide_Items_Menu move the drawer, and
 * reaching y 0 starts Timed_Toggle, which slides it back after three seconds. Launch is the long
 * coroutine: it stops that timer and checks the stored count. It then waits for the consume
 * request and plays the spawn effects. It scales the item clone, moves it to PositionHolder and
 * waits on the item's own Run, then shrinks and destroys it while Items_Panel slides out and back.
 * The busy flags and clone fields are shared state, so ResetExtras can stop everything midway and
 * clean up.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Registers itself in Awake, so Game_Manager.Instance must already exist when this component
/// wakes.
/// </summary>
public class ExtrasMenu_Controller : MonoBehaviour
{
	//                                                                                      Properties
	//                                                                                      Properties
	//
	public GameObject Up_Arrow;
	/// <summary>
	/// Up_Arrow and Down_Arrow also serve as the drawer's state: Toggle_Menu reads which one is
	/// active to choose the slide direction, and does nothing if both or neither are active.
	/// </summary>
	public GameObject Down_Arrow;
	public GameObject Items_Panel;
	public GameObject ItemsMenuContent;
	/// <summary>
	/// Turned on before a slide towards y 0 begins, and turned off only after a slide to y 100 has
	/// finished.
	/// </summary>
	public GameObject ItemsMask;
	/// <summary>
	/// Only its localPosition is read, as the end point of the item clone's two-second move in
	/// Launch.
	/// </summary>
	public Transform PositionHolder;
	public GameObject LoadingCircle_Prefab;
	public GameObject Shockwave_Prefab;
	/// <summary>
	/// SpawnPoint_1 hosts the loading circle and shockwave for the Time_Slower launch; SpawnPoint_2
	/// does the same for Path_Shower.
	/// </summary>
	public GameObject SpawnPoint_1;
	public GameObject SpawnPoint_2;
	public GameObject TimeSlowerPrefab;
	public GameObject PathShowerPrefab;
	public Text TimeSlowersCount;
	public Text PathShowersCount;

	/// <summary>
	/// Controllers of the live item clones. Launch sets them after instantiating a clone, and
	/// ResetExtras clears them.
	/// </summary>
	private Extras_Item_Controller _TimeSlower_Controller;
	private Extras_Item_Controller _PathShower_Controller;

	public GameObject SpawnParticlesPrefab;
	/// <summary>
	/// A second pair of count labels, filled with the same values as TimeSlowersCount and
	/// PathShowersCount in UpdateDisplayes.
	/// </summary>
	public Text _TimeSlowesStoreDisplay;
	public Text _PathShowersStoreDisplay;

	/// <summary>
	/// Handle of the pending automatic slide-back. Toggle_Menu nulls it after stopping it, and
	/// Launch checks it at the end to decide whether to restart the timer.
	/// </summary>
	private Coroutine _Timed_Toggle_Coroutine;

	/// <summary>
	/// Set while Slide_Items_Menu animates. A second slide started meanwhile returns without moving
	/// the drawer or flipping the arrows.
	/// </summary>
	private bool _isSlideItemsMenuRunning = false;

	/// <summary>
	/// Held true for the whole of Launch, so a launch request made while one is running does
	/// nothing. It is internal, so other classes in the assembly can read or clear it.
	/// </summary>
	internal bool _isExtrasControllerRunning = false;
	/// <summary>
	/// Root under which every effect and item clone is parented; Hide and UnHide toggle it.
	/// </summary>
	private GameObject _content;


	//                                                                                        Others
	//                                                                                        Others
	//
	private GameObject LoadingCircle_Clone;
	/// <summary>
	/// Last spawned instance of each effect, kept so ResetExtras can destroy whatever an
	/// interrupted launch left behind.
	/// </summary>
	private GameObject Shockwave_Clone;
	private GameObject Spawn_Particles_Clone;
	private GameObject Time_Slower_Clone;
	/// <summary>
	/// Items_Panel's anchoredPosition captured in Awake; ResetExtras writes it back to undo any
	/// unfinished horizontal slide.
	/// </summary>
	private Vector3 verticalSlidePanel_initialLocalPosition;
	private GameObject Spawn_Particles_Clone_2;
	private GameObject Path_Shower_Clone;
	private RectTransform Item_Panel_Rect;

    //
    //                                                                        MonoBehaviour functions
    //                                                                        MonoBehaviour functions
    //




    // Use this for initialization
    void Awake()
    {
		// Looked up by the child name "Content"; Hide, UnHide and every clone parent in Launch
		// depend on it.
		_content = Game_Manager.Instance.getChildGameObject(this.gameObject, "Content");

		RegisterPanel();

		Item_Panel_Rect = Items_Panel.GetComponent<RectTransform>();
		// Captured before any slide runs, so this is the rest position the panel returns to on
		// reset.
		verticalSlidePanel_initialLocalPosition = Item_Panel_Rect.anchoredPosition;


    }






    //
    //                                                                                         Registration
    //                                                                                         Registration
    //
    void RegisterPanel()
    {
		// Publishes this instance through Game_Manager.Instance.Controllers so other code can
		// reach it; a later instance would overwrite the entry.
		Game_Manager.Instance.Controllers.ExtrasMenu = this;


	}






	//                                                                                        Toggle Buttons
	//                                                                                        Toggle Buttons
	//
	public void TimedToggle ()
	{

		// Stores the handle so that Toggle_Menu or Launch can stop the pending slide-back.
		_Timed_Toggle_Coroutine = StartCoroutine ( Timed_Toggle());

	}




	public void Toggle_Menu ()
	{
		// Cancels any pending automatic slide-back first, so a manual toggle and the timer cannot
		// both move the drawer.
		if (_Timed_Toggle_Coroutine != null) StopCoroutine(_Timed_Toggle_Coroutine);
		_Timed_Toggle_Coroutine = null;

		// A shown down arrow means the drawer rests at y 100, so it slides to 0. A shown up arrow
		// means it rests at 0, so it slides back to 100.
		if (Down_Arrow.activeInHierarchy == true && Up_Arrow.activeInHierarchy == false)
        {
			StartCoroutine(Slide_Items_Menu(0));

		}
		else if(Down_Arrow.activeInHierarchy == false && Up_Arrow.activeInHierarchy == true)
        {
			StartCoroutine(Slide_Items_Menu(100));

		}


	}






	//                                                                                    Automation Functions
	//                                                                                    Automation Functions
	//

	private IEnumerator Slide_Items_Menu (float Target_Y_Position)
    {

		// Re-entry guard: a call made while a slide is in progress skips all the work and ends
		// after one frame.
		if (_isSlideItemsMenuRunning == false)
		{
			_isSlideItemsMenuRunning = true;

			float currentLerpTime = 0;
			float Journey_Time = 0.25f;

			if (Target_Y_Position == 0)
			{
				ItemsMask.SetActive(true);
			}

			while (currentLerpTime < Journey_Time)
			{
				currentLerpTime += Time.deltaTime;
				// Progress can pass 1 on the last frame, and Mathf.Lerp clamps it. For example,
				// with 0.1 s frames t runs 0.4, 0.8, then 1.2, so the slide takes three frames and
				// y lands on the target.
				float _lerpT = currentLerpTime / Journey_Time;

				float Temp_Value;

				// Only 100 and 0 are passed in. Any other target would animate from 100 down to 0
				// and then jump to that target.
				if (Target_Y_Position == 100)
				{
					Temp_Value = Mathf.Lerp(0, 100, _lerpT);
				}
				else
				{
					Temp_Value = Mathf.Lerp(100, 0, _lerpT);
				}

				ItemsMenuContent.transform.localPosition = new Vector3(ItemsMenuContent.transform.localPosition.x, Temp_Value, ItemsMenuContent.transform.localPosition.z);



				yield return null;
			}
			// Snaps to the exact target after the loop.
			ItemsMenuContent.transform.localPosition = new Vector3(ItemsMenuContent.transform.localPosition.x, Target_Y_Position, ItemsMenuContent.transform.localPosition.z);





			if (Target_Y_Position == 100)
			{
				Up_Arrow.SetActive(false);
				Down_Arrow.SetActive(true);
				ItemsMask.SetActive(false);
			}
			else
			{
				Up_Arrow.SetActive(true);
				Down_Arrow.SetActive(false);
				// Arriving at 0 schedules the automatic slide back to 100 three seconds later.
				_Timed_Toggle_Coroutine = StartCoroutine(Timed_Toggle());
			}


			_isSlideItemsMenuRunning = false;
		}


	
		yield return null;

	}

	IEnumerator Timed_Toggle()
	{


		// After three seconds Toggle_Menu runs. With the up arrow showing, it slides the drawer to
		// 100.
		yield return new WaitForSeconds(3);





		Toggle_Menu();


		yield return null;

	}





	//                                                                                         Time_Slower
	//                                                                                         Time_Slower
	//

	public void Time_Slower ()
	{
		

		// Launch ignores this request if another launch is already running.
		StartCoroutine(Launch("Time_Slower"));
	}




	//                                                                            Path_Shower
	//                                                                            Path_Shower
	//


	public void Path_Shower()
	{
		

		StartCoroutine(Launch("Path_Shower"));
	}







	//                                                              Extras Launcher
	//                                                              Extras Launcher
	//
	IEnumerator Launch (string Item_Name)
    {
		// Overlap guard: while a launch runs, a later call only yields once and ends.
		if (_isExtrasControllerRunning == false)
		{
			_isExtrasControllerRunning = true;

			// Stops the automatic slide-back during the sequence. The field itself stays set,
			// which makes the end of Launch restart the timer.
			if (_Timed_Toggle_Coroutine != null)
			{
				StopCoroutine(_Timed_Toggle_Coroutine);
			}

			if (Item_Name == "Time_Slower")
			{
				// The count is stored as text, and Int32.Parse throws if that text is not an
				// integer. A count of zero or less goes to the store redirect instead.
				if (Int32.Parse(Data_Vault.Extras.TimeSlowers) > 0)
				{
					LoadingCircle_Clone = Instantiate(LoadingCircle_Prefab, SpawnPoint_1.transform.position, SpawnPoint_1.transform.rotation);
					LoadingCircle_Clone.transform.SetParent(SpawnPoint_1.gameObject.transform);
					// Parented to the spawn point and given unit scale, so it takes on the spawn
					// point's size.
					LoadingCircle_Clone.transform.localScale = new Vector3(1, 1, 1);
					LoadingCircle_Clone.SetActive(true);

					Game_Manager.ServerManagerClass.ExtrasManOperation selectedOperation = Game_Manager.ServerManagerClass.ExtrasManOperation.Consume;
					Game_Manager.ServerManagerClass.ExtrasManItem selectedItem = Game_Manager.ServerManagerClass.ExtrasManItem.TimeSlower;


					// Waits for the server coroutine that consumes one item to finish before any
					// effect plays; the loading circle is visible during that wait.
					yield return StartCoroutine(Game_Manager.Instance.ServerManager.ExtrasManagerV2(selectedOperation, selectedItem));
					

					Destroy(LoadingCircle_Clone);

					Shockwave_Clone = Instantiate(Shockwave_Prefab, SpawnPoint_1.transform.position, SpawnPoint_1.transform.rotation);
					Shockwave_Clone.SetActive(true);
					// Spawned at the spawn point in world space, then reparented under _content.
					// SetParent keeps its world position by default.
					Shockwave_Clone.transform.SetParent(_content.gameObject.transform);
					

					yield return new WaitForSeconds(1);

					// The particles sit at _content's local origin at unit scale, the same spot
					// where the item clone appears next.
					Spawn_Particles_Clone = Instantiate(SpawnParticlesPrefab);
					Spawn_Particles_Clone.transform.SetParent(_content.gameObject.transform);
					Spawn_Particles_Clone.transform.localPosition = Vector3.zero;
					Spawn_Particles_Clone.transform.localScale = new Vector3(1, 1, 1);
					Spawn_Particles_Clone.transform.localRotation = Quaternion.identity;
					Spawn_Particles_Clone.SetActive(true);




					yield return new WaitForSeconds(0.5f);

					Time_Slower_Clone = Instantiate(TimeSlowerPrefab);
					Time_Slower_Clone.transform.SetParent(_content.gameObject.transform);
					Time_Slower_Clone.transform.localPosition = Vector3.zero;
					// Starts at zero x/y scale so the grow animation begins from nothing. Initiate
					// runs before the clone is activated.
					Time_Slower_Clone.transform.localScale = new Vector3(0, 0, 1);
					Time_Slower_Clone.transform.localRotation = Quaternion.identity;
					_TimeSlower_Controller = Time_Slower_Clone.GetComponent<Extras_Item_Controller>();
					_TimeSlower_Controller.Initiate();
					Time_Slower_Clone.SetActive(true);




					// Three scale phases follow: 0 to 1 over 1 s, 1 to 0.5 over 1 s, and later
					// from the current scale to 0. For example, halfway through phase two the
					// scale is Lerp(1, 0.5, 0.5) = 0.75.
					float _currentLerpTime = 0;
					float _Journey_Time = 1;
					float _Target_Y_Scale = 1;




					while (_currentLerpTime < _Journey_Time)
					{
						_currentLerpTime += Time.deltaTime;
						float _lerpT = _currentLerpTime / _Journey_Time;

						var _Temp_Value = Mathf.Lerp(0, _Target_Y_Scale, _lerpT);

						Time_Slower_Clone.transform.localScale = new Vector3 (_Temp_Value, _Temp_Value, 1);

						yield return null;
					}
					Time_Slower_Clone.transform.localScale = new Vector3(_Target_Y_Scale, _Target_Y_Scale, 1);



					_currentLerpTime = 0;
					_Journey_Time = 1;
					_Target_Y_Scale = 0.5f;

					while (_currentLerpTime < _Journey_Time)
					{
						_currentLerpTime += Time.deltaTime;
						float _lerpT = _currentLerpTime / _Journey_Time;

						var _Temp_Value = Mathf.Lerp(1, _Target_Y_Scale, _lerpT);

						Time_Slower_Clone.transform.localScale = new Vector3(_Temp_Value, _Temp_Value, 1);

						yield return null;
					}
					Time_Slower_Clone.transform.localScale = new Vector3(_Target_Y_Scale, _Target_Y_Scale, 1);



					yield return new WaitForSeconds(0.5f);



					// Not awaited: the panel slides out by 80 units during the clone's two-second
					// move.
					StartCoroutine(Horizontal_Slide_Items_Panel("Out"));



					_currentLerpTime = 0;
					_Journey_Time = 2;

					// The start point is read once, so Vector3.Lerp moves the clone in a straight
					// line from _content's origin to PositionHolder.
					Vector3 _StartPosition = Time_Slower_Clone.transform.localPosition;



					while (_currentLerpTime < _Journey_Time)
					{
						_currentLerpTime += Time.deltaTime;
						float _lerpT = _currentLerpTime / _Journey_Time;


						Time_Slower_Clone.transform.localPosition = Vector3.Lerp(_StartPosition, PositionHolder.localPosition, _lerpT);

						yield return null;
					}

					Time_Slower_Clone.transform.localPosition = PositionHolder.localPosition;

					// Awaits the item's own Run coroutine; the shrink and destroy happen only
					// after it ends.
					yield return StartCoroutine(_TimeSlower_Controller.Run());




					Spawn_Particles_Clone_2 = Instantiate(SpawnParticlesPrefab);
					Spawn_Particles_Clone_2.transform.SetParent(_content.gameObject.transform);
					// After SetParent the particles are the last child. Moving them to childCount
					// - 2 puts them just before the child that was last, so they draw beneath it
					// in UI order.
					Spawn_Particles_Clone_2.transform.SetSiblingIndex(_content.transform.childCount - 1 - 1);
					// Placed where the clone stopped, at PositionHolder.
					Spawn_Particles_Clone_2.transform.localPosition = Time_Slower_Clone.transform.localPosition;
					Spawn_Particles_Clone_2.transform.localScale = new Vector3(1, 1, 1);
					Spawn_Particles_Clone_2.transform.localRotation = Quaternion.identity;
					Spawn_Particles_Clone_2.SetActive(true);



					yield return new WaitForSeconds(0.5f);


					_currentLerpTime = 0;
					_Journey_Time = 1;
					// Starts from the clone's current y scale, which is 0.5 unless Run changed it,
					// so the shrink does not jump.
					var _Current_Y_Scale = Time_Slower_Clone.transform.localScale.y;
					_Target_Y_Scale = 0f;



					while (_currentLerpTime < _Journey_Time)
					{
						_currentLerpTime += Time.deltaTime;
						float _lerpT = _currentLerpTime / _Journey_Time;

						var _Temp_Value = Mathf.Lerp(_Current_Y_Scale, _Target_Y_Scale, _lerpT);

						Time_Slower_Clone.transform.localScale = new Vector3(_Temp_Value, _Temp_Value, 1);

						yield return null;
					}
					Time_Slower_Clone.transform.localScale = new Vector3(_Target_Y_Scale, _Target_Y_Scale, 1);






					// The clone is destroyed only after reaching scale 0. The panel then slides
					// back in by 80, again without waiting.
					Destroy (Time_Slower_Clone.gameObject);
					StartCoroutine(Horizontal_Slide_Items_Panel("In"));
				}
				else
				{
					// No time slowers left: nothing is consumed, and the store redirect opens for
					// Time_Slowers.
					Game_Manager.Instance.Controllers.RedirectToStorePanel.Activate("Time_Slowers");
				}



			}
			else if (Item_Name == "Path_Shower")
			{
				// Same sequence as the Time_Slower branch, but anchored at SpawnPoint_2, consuming
				// PathShower, and using the Path_Shower clone and its controller.
				if (Int32.Parse(Data_Vault.Extras.PathShowers) > 0)
				{
					LoadingCircle_Clone = Instantiate(LoadingCircle_Prefab, SpawnPoint_2.transform.position, SpawnPoint_2.transform.rotation);
					LoadingCircle_Clone.transform.SetParent(SpawnPoint_2.gameObject.transform);
					LoadingCircle_Clone.transform.localScale = new Vector3(1, 1, 1);
					LoadingCircle_Clone.SetActive(true);

					Game_Manager.ServerManagerClass.ExtrasManOperation selectedOperation = Game_Manager.ServerManagerClass.ExtrasManOperation.Consume;
					Game_Manager.ServerManagerClass.ExtrasManItem selectedItem = Game_Manager.ServerManagerClass.ExtrasManItem.PathShower;


					yield return StartCoroutine(Game_Manager.Instance.ServerManager.ExtrasManagerV2(selectedOperation, selectedItem));

					Destroy(LoadingCircle_Clone);


					Shockwave_Clone = Instantiate(Shockwave_Prefab, SpawnPoint_2.transform.position, SpawnPoint_2.transform.rotation);
					Shockwave_Clone.SetActive(true);
					Shockwave_Clone.transform.SetParent(_content.gameObject.transform);

					yield return new WaitForSeconds(1);

					Spawn_Particles_Clone = Instantiate(SpawnParticlesPrefab);
					Spawn_Particles_Clone.transform.SetParent(_content.gameObject.transform);
					Spawn_Particles_Clone.transform.localPosition = Vector3.zero;
					Spawn_Particles_Clone.transform.localScale = new Vector3(1, 1, 1);
					Spawn_Particles_Clone.transform.localRotation = Quaternion.identity;
					Spawn_Particles_Clone.SetActive(true);


					yield return new WaitForSeconds(0.5f);

					Path_Shower_Clone = Instantiate(PathShowerPrefab);
					Path_Shower_Clone.transform.SetParent(_content.gameObject.transform);
					Path_Shower_Clone.transform.localPosition = Vector3.zero;
					Path_Shower_Clone.transform.localScale = new Vector3(0, 0, 1);
					Path_Shower_Clone.transform.localRotation = Quaternion.identity;
					_PathShower_Controller = Path_Shower_Clone.GetComponent<Extras_Item_Controller>();
					_PathShower_Controller.Initiate();

					Path_Shower_Clone.SetActive(true);




					float _currentLerpTime = 0;
					float _Journey_Time = 1;
					float _Target_Y_Scale = 1;




					while (_currentLerpTime < _Journey_Time)
					{
						_currentLerpTime += Time.deltaTime;
						float _lerpT = _currentLerpTime / _Journey_Time;

						var _Temp_Value = Mathf.Lerp(0, _Target_Y_Scale, _lerpT);

						Path_Shower_Clone.transform.localScale = new Vector3(_Temp_Value, _Temp_Value, 1);

						yield return null;
					}
					Path_Shower_Clone.transform.localScale = new Vector3(_Target_Y_Scale, _Target_Y_Scale, 1);



					_currentLerpTime = 0;
					_Journey_Time = 1;
					_Target_Y_Scale = 0.5f;

					while (_currentLerpTime < _Journey_Time)
					{
						_currentLerpTime += Time.deltaTime;
						float _lerpT = _currentLerpTime / _Journey_Time;

						var _Temp_Value = Mathf.Lerp(1, _Target_Y_Scale, _lerpT);

						Path_Shower_Clone.transform.localScale = new Vector3(_Temp_Value, _Temp_Value, 1);

						yield return null;
					}
					Path_Shower_Clone.transform.localScale = new Vector3(_Target_Y_Scale, _Target_Y_Scale, 1);



					yield return new WaitForSeconds(0.5f);



					StartCoroutine(Horizontal_Slide_Items_Panel("Out"));



					_currentLerpTime = 0;
					_Journey_Time = 2;

					Vector3 _StartPosition = Path_Shower_Clone.transform.localPosition;




					while (_currentLerpTime < _Journey_Time)
					{
						_currentLerpTime += Time.deltaTime;
						float _lerpT = _currentLerpTime / _Journey_Time;


						Path_Shower_Clone.transform.localPosition = Vector3.Lerp(_StartPosition, PositionHolder.localPosition, _lerpT);

						yield return null;
					}

					Path_Shower_Clone.transform.localPosition = PositionHolder.localPosition;

					yield return StartCoroutine(_PathShower_Controller.Run());




					Spawn_Particles_Clone_2 = Instantiate(SpawnParticlesPrefab);
					Spawn_Particles_Clone_2.transform.SetParent(_content.gameObject.transform);
					Spawn_Particles_Clone_2.transform.SetSiblingIndex(_content.transform.childCount - 1 - 1);
					Spawn_Particles_Clone_2.transform.localPosition = Path_Shower_Clone.transform.localPosition;
					Spawn_Particles_Clone_2.transform.localScale = new Vector3(1, 1, 1);
					Spawn_Particles_Clone_2.transform.localRotation = Quaternion.identity;
					Spawn_Particles_Clone_2.SetActive(true);




					yield return new WaitForSeconds(0.5f);


					_currentLerpTime = 0;
					_Journey_Time = 1;
					var _Current_Y_Scale = Path_Shower_Clone.transform.localScale.y;
					_Target_Y_Scale = 0f;



					while (_currentLerpTime < _Journey_Time)
					{
						_currentLerpTime += Time.deltaTime;
						float _lerpT = _currentLerpTime / _Journey_Time;

						var _Temp_Value = Mathf.Lerp(_Current_Y_Scale, _Target_Y_Scale, _lerpT);

						Path_Shower_Clone.transform.localScale = new Vector3(_Temp_Value, _Temp_Value, 1);

						yield return null;
					}
					Path_Shower_Clone.transform.localScale = new Vector3(_Target_Y_Scale, _Target_Y_Scale, 1);






					Destroy(Path_Shower_Clone.gameObject);
					StartCoroutine(Horizontal_Slide_Items_Panel("In"));
				}
				else
				{
					// No path showers left: the store redirect opens for Path_Showers.
					Game_Manager.Instance.Controllers.RedirectToStorePanel.Activate("Path_Showers");
				}
			}


			// Non-null when a timed toggle was started and Toggle_Menu has not cleared it since;
			// in that case a fresh three-second slide-back is scheduled.
			if (_Timed_Toggle_Coroutine != null)
			{
				_Timed_Toggle_Coroutine = StartCoroutine(Timed_Toggle());
			}


			// Cleared only after either branch or the store redirect has finished, so the next
			// launch can start.
			_isExtrasControllerRunning = false;
		}

		yield return null;

	}




	/// <summary>
	/// Moves relative to the panel's x at the start: Out adds 80 and any other text subtracts 80,
	/// over one second. For example, from x 20, Out ends at 100 and a later In returns to 20. Two
	/// slides that overlap add their offsets together.
	/// </summary>
	private IEnumerator Horizontal_Slide_Items_Panel (string Direction)
    {
		float currentLerpTime = 0;
		float Journey_Time = 1;

		float Local_X = Items_Panel.transform.localPosition.x;
		float Target_X;

		if (Direction == "Out")
		{
			Target_X = Local_X + 80;
		}
        else
        {
			Target_X = Local_X - 80;
		}


		while (currentLerpTime < Journey_Time)
		{
			currentLerpTime += Time.deltaTime;
			float _lerpT = currentLerpTime / Journey_Time;

			var Temp_Value = Mathf.Lerp(Local_X, Target_X, _lerpT);

			Items_Panel.transform.localPosition = new Vector3(Temp_Value, Items_Panel.transform.localPosition.y, Items_Panel.transform.localPosition.z);

			yield return null;
		}
		Items_Panel.transform.localPosition = new Vector3(Target_X, Items_Panel.transform.localPosition.y, Items_Panel.transform.localPosition.z);


		yield return null;

	}







	/// <summary>
	/// Copies each stored count into both of its labels with ToString, so the text shows the stored
	/// value unchanged.
	/// </summary>
	public void UpdateDisplayes()
    {
		TimeSlowersCount.text = Data_Vault.Extras.TimeSlowers.ToString();
		PathShowersCount.text = Data_Vault.Extras.PathShowers.ToString();
		_TimeSlowesStoreDisplay.text = Data_Vault.Extras.TimeSlowers.ToString();
		_PathShowersStoreDisplay.text = Data_Vault.Extras.PathShowers.ToString();

        Game_Manager.Instance.DebugLog($"UPDATE : \nUpdating Extras Menu Screens.");
    }






	/// <summary>
	/// Shows everything under _content again, including any clones from a launch.
	/// </summary>
	public void UnHide ()
    {
		_content.SetActive(true);
    }




	/// <summary>
	/// Deactivates _content and with it every clone parented there.
	/// </summary>
	public void Hide()
	{
		_content.SetActive(false);
	}




	/// <summary>
	/// Stops every coroutine on this component mid-step, so the busy flags are cleared by hand and
	/// each clone left behind is destroyed. With no launch in progress, it only restores the panel
	/// position and flags.
	/// </summary>
	public void ResetExtras ()
    {



		StopAllCoroutines();

		_isExtrasControllerRunning = false;

		if (LoadingCircle_Clone != null)
        {
			Destroy(LoadingCircle_Clone);
		}

		if (Shockwave_Clone != null)
        {
			Destroy(Shockwave_Clone);
		}

		if (Spawn_Particles_Clone != null)
		{
			Destroy(Spawn_Particles_Clone);
		}
		if (Time_Slower_Clone != null)
		{
			// A leftover time slower clone also triggers
			// Level_Controller._Extras_Manager.Time_Slowers.De_Activate before the clone is
			// destroyed.
			Level_Controller._Extras_Manager.Time_Slowers.De_Activate();
			Destroy(Time_Slower_Clone);
		}
		if (_TimeSlower_Controller != null)
        {
			_TimeSlower_Controller = null;
		}

		// Undoes any partial horizontal slide by restoring the position captured in Awake.
		Item_Panel_Rect.anchoredPosition = verticalSlidePanel_initialLocalPosition;

		if (Path_Shower_Clone != null)
		{
			Destroy(Path_Shower_Clone);
		}
		if (_PathShower_Controller != null)
		{
			_PathShower_Controller = null;
		}

		// Cleared here because a stopped Slide_Items_Menu never reaches its own reset line.
		_isSlideItemsMenuRunning = false;

	}

}
