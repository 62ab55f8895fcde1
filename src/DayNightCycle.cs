/*
 * Runs an in-game day clock in seconds from 0 to 86400. Each frame it advances the clock by speed
 * and drives the clock text, the sun's angle and the sun's intensity from it. Each frame it also
 * checks the fog and music switch windows, and whether the player, looking at a bed, may sleep.
 * Sleeping plays a progress message and then jumps the clock to noon.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class DayNightCycle : MonoBehaviour {

	/// <summary>
	/// Seconds since midnight; wraps to 0 once it passes 86400.
	/// </summary>
	public float time;
	public TimeSpan currentTime;
	public Transform sunTransform;
	public Light sun;
	public Text timeText;
	public GameObject sleepButton;
	public GameObject noSleepPanel;
	public Text sleepMessage;
	public float intensity;

	private Camera mainCamera;
	public int speed;
	float timer;

	//VARIABLES FOR MUSIC CHANGE
	bool musicChange;

	LandscapeSystem _landsSystem;

	//FUNCTIONS

	void Start()
	{
		musicChange = true;
		// Needs a Camera on this same object for the center-screen raycast.
		mainCamera = GetComponent<Camera> ();
		_landsSystem = GameObject.FindGameObjectWithTag ("LandscapeSystem").GetComponent<LandscapeSystem> ();
	}

	void Update () {
		ChangeMusic ();
		ChangeTime ();
		InteractBed ();
	}

	public void InteractBed()
	{
		// The raycast runs at most once per 0.2 seconds.
		if (timer <= 0) {
			Ray ray = mainCamera.ScreenPointToRay (new Vector2 (Screen.width / 2, Screen.height / 2));
			RaycastHit hit;
			// Looking at anything but the bed hides both the sleep button and the no-sleep panel.
			if (Physics.Raycast (ray, out hit, 4.0f) && hit.collider.gameObject.tag == "Bed") {
				// Sleep is allowed from 72000 (20:00) through midnight and up to 25000 (about
				// 06:56).
				if (time >= 72000.0f || time <= 25000.0f) {
					sleepButton.SetActive (true);
					noSleepPanel.SetActive (false);
				} else {
					noSleepPanel.SetActive(true);
					sleepButton.SetActive(false);
				}
			} else {
				noSleepPanel.SetActive(false);
				sleepButton.SetActive(false);
			}
			timer = 0.2f;
		} else {
			timer -= Time.deltaTime;
		}
	}

	public void ChangeTime()
	{
		time += Time.deltaTime * speed;
		if (time > 86400.0f) {
			time = 0;
		}
		currentTime = TimeSpan.FromSeconds(time);
		// TimeSpan.ToString gives hh:mm:ss, so parts 0 and 1 are hours and minutes.
		string[] timeParts = currentTime.ToString().Split (':');
		timeText.text = timeParts [0] + ":" + timeParts [1];
		// Sun angle is 0 at time 27000; for example, 48600 gives 21600 / 86400 * 360 = 90 degrees.
		sunTransform.rotation = Quaternion.Euler (new Vector3 ((time - 27000) / 86400.0f * 360.0f, 0,0));

		if (time < 43200.0f) {
			// Simplifies to time / 43200, so 21600 gives 0.5.
			intensity = 1 - ((43200.0f - time) / 43200.0f);
		} else {
			// Past noon this works out to 2 - time / 43200: 1.0 at noon, falling to 0 at 86400.
			intensity = 1 - ((43200.0f - time) / 43200.0f) * -1;
		}
		sun.intensity = intensity;
	}

	public void Sleep()
	{
		StartCoroutine (FadeText ());
		// HP is added at once, before the fade finishes.
		GetComponent<PlayerScript> ().AddHPSleep ();
	}

	public void ChangeMusic()
	{
		// Each switch fires within a 100-second game-time window; musicChange blocks repeats until
		// MusicChange sets it back 10 real seconds later.
		if (time >= 72000.0f && time <= 72100.0f) {
			if (musicChange == true) {
				Debug.Log ("Change");
				RenderSettings.fog = false;
				_landsSystem.ChoiceMusic (0);
				musicChange = false;
				StartCoroutine( MusicChange ());
			}
		} else if (time >= 25000.0f && time <= 25100.0f) {
			if (musicChange == true) {
				Debug.Log ("Change");
				RenderSettings.fog = true;
				_landsSystem.ChoiceMusic (1);
				musicChange = false;
				StartCoroutine( MusicChange ());
			}
		}
	}

	IEnumerator FadeText(){
		sleepMessage.gameObject.transform.parent.gameObject.SetActive (true);
		for(var i = 0; i < 20; i ++){
			
			// Integer Random.Range excludes 5, so each step shows 5 * i plus 0 to 4, up to 99%.
			sleepMessage.text = "Sleep..." + (5 * i + UnityEngine.Random.Range(0,5)).ToString()  + "%";
			yield return new WaitForSeconds (UnityEngine.Random.Range(0.0f,0.1f));

		}

		sleepMessage.text = "Sleep...100%!";
		yield return new WaitForSeconds (1.0f);
		sleepMessage.gameObject.transform.parent.gameObject.SetActive (false);
		// Waking always sets the clock to noon.
		time = 43200.0f;
		_landsSystem.ChoiceMusic (1);

	}

	IEnumerator MusicChange()
	{
		yield return new WaitForSeconds (10.0f);
		musicChange = true;
	}
}
