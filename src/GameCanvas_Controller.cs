/*
 * Slides a canvas's HUD elements (lives, score, level title, timer, diamonds, side buttons, extras
 * panel, fairy icon) off and on screen by fixed offsets on their local positions. Awake registers
 * the controller with Game_Manager.Instance.Controllers and, when the game has not started yet,
 * hides the elements at once. ShowDisplays brings the canvas to the front of its siblings and
 * starts SlidingDisplays, which waits one real-time second and then moves every element back by
 * the same offsets over half a second. The isDisplaysHidden flag keeps hiding and showing in turn,
 * because the offsets are relative and applying one twice would push an element twice as far.
 */
using System.Collections;
using UnityEngine;

public class GameCanvas_Controller : MonoBehaviour
{
	#region Declarations

	/// <summary>
	/// The positions set in the scene are the shown positions; hiding and showing subtract and add
	/// fixed offsets relative to wherever each element currently sits.
	/// </summary>
	public GameObject livesDisplay;
	public GameObject scoreDisplay;
	public GameObject levelTitleDisplay;
	public GameObject timerDisplay;
	public GameObject diamondsDisplay;
	public GameObject optionsButton;
	public GameObject storeButton;
	public GameObject extrasPanel;
	public GameObject fairyIcon;
	public GameObject pauseButton;

	/// <summary>
	/// Set while SlidingDisplays is moving the elements; a slide started during that time skips its
	/// body instead of stacking a second movement.
	/// </summary>
	bool _isSlidingDisplaysRunning;

	/// <summary>
	/// True once HideDisplays has applied its offsets; ShowDisplays clears it when it starts the
	/// slide, not when the slide ends.
	/// </summary>
	internal bool isDisplaysHidden;
	#endregion


	#region ControllsFunctions
	/// <summary>
	/// Registers before anything else, then hides only when _gameStarted is false, so a canvas
	/// created after the game has started keeps its scene positions.
	/// </summary>
	void Awake()
	{
		RegisterController();
		if (!Game_Manager.Instance._gameStarted) { HideDisplays(); }
	}

	void RegisterController()
	{
		Game_Manager.Instance.Controllers.GameCanvas = this;
	}
	#endregion

	/// <summary>
	/// Moves every element off screen in one step, with no animation. Subtracting (0,-120,0) raises
	/// the five top displays by 120 units, so a lives display at y = 200 goes to y = 320. The
	/// options and pause buttons move 80 left, the store button and extras panel 80 right, and the
	/// fairy icon 90 right.
	/// </summary>
	public void HideDisplays()
	{
		// Without this guard a second call would shift every element another step, and one
		// ShowDisplays would no longer bring them back.
		if (isDisplaysHidden) { return; }


		livesDisplay.transform.localPosition -= new Vector3(0,-120,0);
		scoreDisplay.transform.localPosition -= new Vector3(0,-120,0);
		timerDisplay.transform.localPosition -= new Vector3(0,-120,0);
		levelTitleDisplay.transform.localPosition -= new Vector3(0,-120,0);
		diamondsDisplay.transform.localPosition -= new Vector3(0,-120,0);
		optionsButton.transform.localPosition -= new Vector3(80,0,0);
		storeButton.transform.localPosition -= new Vector3(-80,0,0);
		extrasPanel.transform.localPosition -= new Vector3(-80,0,0);
		pauseButton.transform.localPosition -= new Vector3(80,0,0);
		fairyIcon.transform.localPosition -= new Vector3(-90,0,0);

		isDisplaysHidden = true;
	}
	/// <summary>
	/// Returns at once unless the elements are hidden, so each hide is matched by at most one slide
	/// back in.
	/// </summary>
	public void ShowDisplays()
	{
		if (!isDisplaysHidden) { return; }
		// Done before the slide starts so the elements are drawn above sibling UI while they move
		// in.
		SetAsLastSibling();
		StartCoroutine(SlidingDisplays("In"));
		isDisplaysHidden = false;
	}

	/// <summary>
	/// Within a UI hierarchy Unity draws later siblings on top, so the last sibling renders over
	/// the others.
	/// </summary>
	void SetAsLastSibling()
	{
		gameObject.transform.SetAsLastSibling();
	}
	
	/// <summary>
	/// Animates all ten elements by the offsets HideDisplays uses: "Out" subtracts them (the hide
	/// direction), and any other string, such as the "In" from ShowDisplays, adds them. Start
	/// positions are read after the one-second wait, so the slide begins from wherever each element
	/// is at that moment.
	/// </summary>
	IEnumerator SlidingDisplays(string _direction)
	{
		// When a slide is already running, the whole body is skipped and the coroutine ends after
		// one frame.
		if (!_isSlidingDisplaysRunning)
		{
			_isSlidingDisplaysRunning = true;
			// A real-time wait, so the one-second delay is not scaled by Time.timeScale; the slide
			// below advances with Time.deltaTime instead.
			yield return new WaitForSecondsRealtime(1);
			float currentLerpTime = 0;
			// Length of the slide in seconds; at 60 frames per second it lasts about 30 frames.
			float Journey_Time = 0.5f;

			GameObject Object_1 = livesDisplay;
			GameObject Object_2 = scoreDisplay;
			GameObject Object_3 = diamondsDisplay;
			GameObject Object_4 = optionsButton;
			GameObject Object_5 = storeButton;
			GameObject Object_6 = pauseButton;
			GameObject Object_7 = extrasPanel;
			GameObject Object_8 = levelTitleDisplay;
			GameObject Object_9 = timerDisplay;
			GameObject Object_10= fairyIcon;
			
			Vector3 _startPosition_1;
			Vector3 _endPosition_1;
			Vector3 _startPosition_2;
			Vector3 _endPosition_2;
			Vector3 _startPosition_3;
			Vector3 _endPosition_3;
			Vector3 _startPosition_4;
			Vector3 _endPosition_4;
			Vector3 _startPosition_5;
			Vector3 _endPosition_5;
			Vector3 _startPosition_6;
			Vector3 _endPosition_6;
			Vector3 _startPosition_7;
			Vector3 _endPosition_7;
			Vector3 _startPosition_8;
			Vector3 _endPosition_8;
			Vector3 _startPosition_9;
			Vector3 _endPosition_9;
			Vector3 _startPosition_10;
			Vector3 _endPosition_10;
			if (_direction == "Out")
			{
				_startPosition_1 = Object_1.transform.localPosition;
				_endPosition_1 = _startPosition_1 - new Vector3(0,-120,0);
				_startPosition_2 = Object_2.transform.localPosition;
				_endPosition_2 = _startPosition_2 - new Vector3(0,-120,0);
				_startPosition_3 = Object_3.transform.localPosition;
				_endPosition_3 = _startPosition_3 - new Vector3(0,-120,0);
				_startPosition_4 = Object_4.transform.localPosition;
				_endPosition_4 = _startPosition_4 - new Vector3(80,0,0);
				_startPosition_5 = Object_5.transform.localPosition;
				_endPosition_5 = _startPosition_5 - new Vector3(-80,0,0);
				_startPosition_6= Object_6.transform.localPosition;
				_endPosition_6 = _startPosition_6 - new Vector3(80,0,0);
				_startPosition_7 = Object_7.transform.localPosition;
				_endPosition_7 = _startPosition_7 - new Vector3(-80,0,0);
				_startPosition_8 = Object_8.transform.localPosition;
				_endPosition_8 = _startPosition_8 - new Vector3(0,-120,0);
				_startPosition_9 = Object_9.transform.localPosition;
				_endPosition_9 = _startPosition_9 - new Vector3(0,-120,0);
				_startPosition_10 = Object_10.transform.localPosition;
				_endPosition_10 = _startPosition_10 - new Vector3(-90,0,0);
			}
			else
			{
				// Adding the offsets undoes HideDisplays: a lives display at y = 320 ends at y =
				// 200, and the options button moves 80 right, back to where it was.
				_startPosition_1 = Object_1.transform.localPosition;
				_endPosition_1 = _startPosition_1 + new Vector3(0,-120,0);
				_startPosition_2 = Object_2.transform.localPosition;
				_endPosition_2 = _startPosition_2 + new Vector3(0,-120,0);
				_startPosition_3 = Object_3.transform.localPosition;
				_endPosition_3 = _startPosition_3 + new Vector3(0,-120,0);
				_startPosition_4 = Object_4.transform.localPosition;
				_endPosition_4 = _startPosition_4 + new Vector3(80,0,0);
				_startPosition_5 = Object_5.transform.localPosition;
				_endPosition_5 = _startPosition_5 + new Vector3(-80,0,0);
				_startPosition_6= Object_6.transform.localPosition;
				_endPosition_6 = _startPosition_6 + new Vector3(80,0,0);
				_startPosition_7 = Object_7.transform.localPosition;
				_endPosition_7 = _startPosition_7 + new Vector3(-80,0,0);
				_startPosition_8 = Object_8.transform.localPosition;
				_endPosition_8 = _startPosition_8 + new Vector3(0,-120,0);
				_startPosition_9 = Object_9.transform.localPosition;
				_endPosition_9 = _startPosition_9 + new Vector3(0,-120,0);
				_startPosition_10 = Object_10.transform.localPosition;
				_endPosition_10 = _startPosition_10 + new Vector3(-90,0,0);
			}
			
			// Time builds up from frame deltas, so the last step can pass 0.5; Vector3.Lerp clamps
			// t to 1, so no element overshoots its end.
			while (currentLerpTime < Journey_Time)
			{
				currentLerpTime += Time.deltaTime;
 
				// Fraction of the slide completed; after 0.25 s t = 0.5, and a lives display going
				// from 320 to 200 is at 260.
				float _lerpT = currentLerpTime / Journey_Time;

				Object_1.transform.localPosition = Vector3.Lerp(_startPosition_1, _endPosition_1, _lerpT);
				Object_2.transform.localPosition = Vector3.Lerp(_startPosition_2, _endPosition_2, _lerpT);
				Object_3.transform.localPosition = Vector3.Lerp(_startPosition_3, _endPosition_3, _lerpT);
				Object_4.transform.localPosition = Vector3.Lerp(_startPosition_4, _endPosition_4, _lerpT);
				Object_5.transform.localPosition = Vector3.Lerp(_startPosition_5, _endPosition_5, _lerpT);
				Object_6.transform.localPosition = Vector3.Lerp(_startPosition_6, _endPosition_6, _lerpT);
				Object_7.transform.localPosition = Vector3.Lerp(_startPosition_7, _endPosition_7, _lerpT);
				Object_8.transform.localPosition = Vector3.Lerp(_startPosition_8, _endPosition_8, _lerpT);
				Object_9.transform.localPosition = Vector3.Lerp(_startPosition_9, _endPosition_9, _lerpT);
				Object_10.transform.localPosition = Vector3.Lerp(_startPosition_10, _endPosition_10, _lerpT);
				
				yield return null;
			}
			
			// Places each element exactly on its end position whatever the frame timing was.
			Object_1.transform.localPosition = _endPosition_1;
			Object_2.transform.localPosition = _endPosition_2;
			Object_3.transform.localPosition = _endPosition_3;
			Object_4.transform.localPosition = _endPosition_4;
			Object_5.transform.localPosition = _endPosition_5;
			Object_6.transform.localPosition = _endPosition_6;
			Object_7.transform.localPosition = _endPosition_7;
			Object_8.transform.localPosition = _endPosition_8;
			Object_9.transform.localPosition = _endPosition_9;
			Object_10.transform.localPosition = _endPosition_10;
			// Released only after the final placement, so a new slide can start only once this one
			// is complete.
			_isSlidingDisplaysRunning = false;
		}
		yield return null;
	}
}
