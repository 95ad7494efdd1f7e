/*
 * Shows a default ad made of two banners that alternate every adCycleTime seconds and open a link
 * when tapped. Update records the pointer Y on press and LateUpdate clears it on release, so the
 * tap handlers can reject drags. Show restarts the cycle on the first banner, and Hide turns both
 * banners off.
 */
using UnityEngine;
using I2.Loc;
using System.Collections;
using Dig.Common;

public class AdDefault : MonoBehaviour {

	[SerializeField] private tk2dCameraAnchor Anchor;
	[SerializeField] private GameObject Banner_Blank;
	[SerializeField] private tk2dButton Banner_01;
	[SerializeField] private tk2dButton Banner_02;

	private bool CoroutineActive;

	private string linkURL01 = "https://www.facebook.com/ExampleStudioPage";
	private string linkURL02 = "https://www.studio.example/shop/";
	private float adCycleTime = 15f;
	/// <summary>
	/// Sentinel for no tracked press; Update records a new press Y only while this value is set.
	/// </summary>
	private float mouseButtonDownY = -99999f;


	void Awake() {
		Banner_01.ButtonPressedEvent += Banner_01_ButtonPressedEvent;
		Banner_02.ButtonPressedEvent += Banner_02_ButtonPressedEvent;

		Banner_Blank.gameObject.SetActive(false);
		Banner_01.gameObject.SetActive(true);
		Banner_02.gameObject.SetActive(false);
	}

	// Open social media page
	void Banner_01_ButtonPressedEvent(tk2dButton source)
	{
		// Opens only if the vertical movement since the press is under 15 either way: pressed at y
		// 400 and released at 410 gives -10 and opens; released at 430 gives -30 and counts as a
		// drag.
		if (Mathf.Abs(mouseButtonDownY) - Mathf.Abs(Input.mousePosition.y) < 15f)
		{
			if (Mathf.Abs(mouseButtonDownY) - Mathf.Abs(Input.mousePosition.y) > -15f)
			{
				Utils.OpenURL("DefaultBannerAd", linkURL01);
			}
		}
	}

	// Open game store website in browser
	void Banner_02_ButtonPressedEvent(tk2dButton source)
	{
		if (Mathf.Abs(mouseButtonDownY) - Mathf.Abs(Input.mousePosition.y) < 15f)
		{
			if (Mathf.Abs(mouseButtonDownY) - Mathf.Abs(Input.mousePosition.y) > -15f)
			{
				Utils.OpenURL("DefaultBannerAd", linkURL02);
			}
		}
	}

	void Start () {

	}

	void Update () {
		if (Input.GetMouseButtonDown(0) && mouseButtonDownY == -99999f)
		{
			mouseButtonDownY = Input.mousePosition.y;	
		}
	}

	void LateUpdate()
	{
		if (Input.GetMouseButtonUp(0))
		{
			mouseButtonDownY = -99999f;
		}
	}

	IEnumerator RotateAd() {
		// The flag keeps repeated Show calls from stacking a second waiting rotation.
		if (!CoroutineActive) {
			CoroutineActive = true;
			yield return new WaitForSeconds(adCycleTime);
			CoroutineActive = false;

			// With both banners hidden the coroutine ends without rescheduling, so Hide stops the
			// rotation.
			if (Banner_01.gameObject.activeSelf || Banner_02.gameObject.activeSelf)
			{
				SwitchAdSprite();
				StartCoroutine(RotateAd());
				Utils.RefreshAd();
			}
		}
	}

	// Switch the two sprites
	void SwitchAdSprite() {
		if (Banner_01.gameObject.activeSelf){
			Banner_01.gameObject.SetActive(false);
			Banner_02.gameObject.SetActive(true);
		}else{
			Banner_01.gameObject.SetActive(true);
			Banner_02.gameObject.SetActive(false);
		}
	}

	public void Show() {
		Banner_Blank.gameObject.SetActive(false);
		Banner_01.gameObject.SetActive(true);
		Banner_02.gameObject.SetActive(false);
		StartCoroutine(RotateAd());
	}

	// Hides banner
	public void Hide(bool showBlank) {
		Banner_Blank.gameObject.SetActive(showBlank);
		Banner_01.gameObject.SetActive(false);
		Banner_02.gameObject.SetActive(false);
	}

	// Changes the camera the banner shows up on
	public void SetCamera(Camera camera) {
		Anchor.AnchorCamera = camera;
		Banner_01.viewCamera = camera;
		Banner_02.viewCamera = camera;
	}
	
}
