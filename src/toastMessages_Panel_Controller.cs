/*
 * Shows short text popups by writing the message and fade timings onto a prefab template and then
 * cloning it under a holder object, so each clone carries the settings in force when it was made.
 * Awake caches the template's Text and fade component and registers this controller with
 * Game_Manager so other code can reach it. Both overloads follow the same path. The one-argument
 * form uses fixed timings of 1 s in, 2 s still and 1 s out. The other splits a full duration
 * 25/50/25 after a start delay.
 */
using UnityEngine;
using UnityEngine.UI;


public class toastMessages_Panel_Controller : MonoBehaviour {


	public GameObject messagesHolder;
	public GameObject messagesPrefab;
	Text messageText;
	// Animation variables
	Fade_In_Out_UI_Object fadeController;


	void Awake () {

		// Both references point at the prefab itself, not at a clone, so every later edit changes
		// the template that Instantiate copies.
		messageText = Game_Manager.Instance.getChildGameObject(messagesPrefab, "Text").GetComponent<Text>();
		fadeController = messagesPrefab.GetComponent<Fade_In_Out_UI_Object>();
		RegisterPanel();
	} // Awake


	void RegisterPanel () {
		Game_Manager.Instance.Controllers._toastMessages_Panel_Controller = this;
	} // RegisterPanel


	void Start () {
	} // Start


	public void toastMessage(string _message) {

		// Null or empty input does nothing: no clone, no reordering and no log.
		if (string.IsNullOrEmpty(_message)) return;

		// Index childCount - 2 puts this panel just below the last sibling. For example, with 5
		// siblings it gets index 3, so one sibling still draws over it.
		transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);

		messageText.text = _message;
		fadeController.StartDelay = 0f;
		fadeController.FadeInDuration = 1.0f;
		fadeController.StillTime = 2f;
		fadeController.FadeOutDuration = 1.0f;
		// The clone copies the text and timings set just above, so those assignments must come
		// before this call.
		var toastMessage = Instantiate(messagesPrefab);
		// SetParent keeps the world transform by default, so the local scale, position and
		// rotation are reset on the next lines to match the holder.
		toastMessage.transform.SetParent(messagesHolder.transform);
		toastMessage.transform.localScale = Vector3.one;
		toastMessage.transform.localPosition = Vector3.zero;
		toastMessage.transform.localRotation = Quaternion.identity;
		toastMessage.SetActive(true);
		transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);


		Game_Manager.Instance.DebugLog("Toast Message : \n" + _message);
	} // toastMessage


	public void toastMessage(string _message, float _startDelay, float _fullDuration) {

		if (string.IsNullOrEmpty(_message)) return;

		transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);

		messageText.text = _message;
		fadeController.StartDelay = _startDelay;
		// Example: _fullDuration 4 gives 1 s fade in, 2 s still and 1 s fade out, which matches
		// the fixed overload's timings.
		fadeController.FadeInDuration = 0.25f * _fullDuration;
		fadeController.StillTime = 0.5f * _fullDuration;
		fadeController.FadeOutDuration = 0.25f * _fullDuration;
		var toastMessage = Instantiate(messagesPrefab);
		toastMessage.transform.SetParent(messagesHolder.transform);
		toastMessage.transform.localScale = Vector3.one;
		toastMessage.transform.localPosition = Vector3.zero;
		toastMessage.transform.localRotation = Quaternion.identity;
		toastMessage.SetActive(true);
		transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);


		Game_Manager.Instance.DebugLog("Toast Message : \n" + _message);
	} // toastMessage


} // toastMessages_Panel_Controller
