/*
 * Credits panel that opens with the version number shown and, after a three-second wait, scrolls
 * its content from top to bottom over forty seconds by driving the vertical scrollbar. Activate
 * stops any running scroll and resets the content position before opening. Close_Panel and
 * StopAutoScroll halt the scroll by stopping all coroutines on this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System;

public class CreditPanel_Controller : MonoBehaviour
{
    private float Master_TimeScale;
    internal UI_Panel_Animations_Controller _Animations_Controller;
    private bool _isAnimation_Controller_Added;

    public RectTransform contentRect;
    public RectTransform viewportRect;
    public Scrollbar verticalScrollbar;
    public Text versionNumber;
    private bool _isRunning;

    public GameObject stopAutocroll_GB;

    GameObject _content;

    private void Awake()
    {
        _content = Game_Manager.Instance.getChildGameObject(gameObject, "Content");

        Add_Animation_Controller();
        RegisterPanel();
    }

    private void RegisterPanel()
    {
        Game_Manager.Instance.Controllers.CreditPanel = this;
    }

    void Add_Animation_Controller()
    {
        _Animations_Controller = _content.GetComponent<UI_Panel_Animations_Controller>();

        if (!_Animations_Controller)
        {
            _Animations_Controller = _content.AddComponent<UI_Panel_Animations_Controller>();
        }

        _isAnimation_Controller_Added = true;
    }

    public void Activate()
    {
        stopAutocroll_GB.SetActive(true);
        versionNumber.text = "Version : " + Game_Manager.Instance.GetVersionNumber();

        // Stopping first clears _isRunning. Without this, a scroll stopped midway during an
        // earlier opening would leave the flag set and make the new AutoScroll exit at once.
        StopAutoScroll();
        contentRect.transform.localPosition = Vector2.zero;

        if (!_isAnimation_Controller_Added)
        {
            Add_Animation_Controller();
        }

        _Animations_Controller.LoadPanel();
        StartCoroutine(AutoScroll());
        transform.SetSiblingIndex(transform.parent.childCount - 1 - 1);
    }

    public void Close_Panel()
    {
        StopAutoScroll();
        _Animations_Controller.UnLoadPanel();
    }
    public void StopAutoScroll()
    {
        // StopAllCoroutines ends every coroutine on this MonoBehaviour, not only the scroll.
        StopAllCoroutines();
        _isRunning = false;
    }
    IEnumerator AutoScroll()
    {
        if (!_isRunning)
        {
            _isRunning = true;
            // WaitForSeconds uses scaled time, so this delay lasts longer under a slow timeScale,
            // unlike the scroll below.
            yield return new WaitForSeconds(3.0f);

            float currentLerpTime = 0.0f;
            float Journey_Time = 40.0f;
            Vector3 positionShift = new Vector3(0.0f, 330.0f, 0.0f);
            Vector3 _startLocalPosition = contentRect.transform.localPosition;
            Vector3 _endLocalPosition = _startLocalPosition + positionShift;

            while (currentLerpTime < Journey_Time)
            {
                // Dividing by timeScale makes the scroll follow real time. The value moves from 1
                // to 0; at 20 s of 40 the bar sits at 0.5.
                currentLerpTime += Time.deltaTime / Time.timeScale;

                float _lerpT = currentLerpTime / Journey_Time;
                verticalScrollbar.value = Mathf.Lerp(1.0f, 0.0f, _lerpT);
                yield return null;
            }

            // Snaps to exactly 0 in case the last step stopped just short.
            verticalScrollbar.value = 0.0f;

            _isRunning = false;
        }

        yield return null;
    }

    public void OpenPlayWebSite()
    {
        Application.OpenURL(Data_Vault.ServerDetails.websiteUrl);
    }

    void OnDisable()
    {

    }
}
