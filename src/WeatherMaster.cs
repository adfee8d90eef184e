/*
 * Chooses weather index 0 or 1 at startup from the local month and day, and toggles it when a
 * four-letter sequence is typed. Index 1 spawns four snowmen one frame after Start, and index 0
 * removes them; either index is passed to the EnemiesCaster on this GameObject. Registered
 * WeatherControllers get the index on registration and on every toggle.
 */
using System;
using UnityEngine;

[Serializable]
public class WeatherMaster : MonoBehaviour
{
	public int itsMaxControllers;
	public GameObject itsSnowman;
	private WeatherController[] itsController;
	private int itsControllerCount;
	private GameObject[] itsSnowObjects;
	private int itsWeatherIndex;
	private int itsInputStatus;

	public WeatherMaster ()
	{
	}

	public virtual void Awake ()
	{
		DateTime now = default(DateTime);
		int month = default(int);
		int date = default(int);
		Single snowChance = 0;
		itsController = new WeatherController[itsMaxControllers];
		itsControllerCount = 0;
		itsSnowObjects = new GameObject[4];
		itsWeatherIndex = 0;
		now = DateTime.Now;
		month = now.Month;
		date = month * 100 + now.Day;
		// date packs month and day as month * 100 + day. Two fixed codes give chance 1, any other
		// day in month 1 gives 0.1, and the rest 0.
		snowChance = (date != 1224) ? ((date != 1225) ? ((month == 1) ? 0.1f : 0f) : 1f) : 1f;
		if (!(UnityEngine.Random.value >= snowChance)) {
			itsWeatherIndex = 1;
		}
		itsInputStatus = 0;
	}

	public virtual System.Collections.IEnumerator Start ()
	{
		if (0 < itsWeatherIndex) {
			yield return null;
			this.ChangeSnowmenAndEnemies();
		}
	}

	public virtual void Update ()
	{
		string input = null;
		input = UnityEngine.Input.inputString;
		if (input != string.Empty) {
			if (itsInputStatus == 0) {
				// Each frame's typed text must equal the next expected letter exactly; anything
				// else restarts the sequence, including several characters typed in one frame.
				itsInputStatus = (!(input == "Y")) ? 0 : 1;
			} else if (itsInputStatus == 1) {
				itsInputStatus = (!(input == "U")) ? 0 : 2;
			} else if (itsInputStatus == 2) {
				itsInputStatus = (!(input == "K")) ? 0 : 3;
			} else if (itsInputStatus == 3) {
				itsInputStatus = (!(input == "I")) ? 0 : 4;
			} else {
				itsInputStatus = 0;
			}
		}
		if (itsInputStatus == 4) {
			itsInputStatus = 0;
			int nextIndex;
			if (0 < itsWeatherIndex) {
				nextIndex = 0;
			} else {
				nextIndex = 1;
			}
			itsWeatherIndex = nextIndex;
			WeatherChanged();
		}
	}

	/// <summary>
	/// The controller gets the current index at once, but only the first itsMaxControllers
	/// controllers are kept for later changes.
	/// </summary>
	public virtual void RegistController (WeatherController theController)
	{
		theController.ChangeWeather(itsWeatherIndex);
		if (itsControllerCount < itsMaxControllers) {
			itsController[itsControllerCount] = theController;
			itsControllerCount = itsControllerCount + 1;
		}
	}

	private void ChangeSnowmenAndEnemies ()
	{
		int index = default(int);
		if (itsWeatherIndex == 1) {
			// Four snowmen at 43 units out along each horizontal axis.
			itsSnowObjects[0] = (GameObject) UnityEngine.Object.Instantiate(itsSnowman, new Vector3(0f, 0.25f, 43f), Quaternion.identity);
			itsSnowObjects[1] = (GameObject) UnityEngine.Object.Instantiate(itsSnowman, new Vector3(43f, 0.25f, 0f), Quaternion.identity);
			itsSnowObjects[2] = (GameObject) UnityEngine.Object.Instantiate(itsSnowman, new Vector3(0f, 0.25f, -43f), Quaternion.identity);
			itsSnowObjects[3] = (GameObject) UnityEngine.Object.Instantiate(itsSnowman, new Vector3(-43f, 0.25f, 0f), Quaternion.identity);
		} else {
			// Destroys whatever snowmen were spawned; empty slots are skipped.
			index = 0;
			for (; index < itsSnowObjects.Length; ) {
				if (itsSnowObjects[index]) {
					UnityEngine.Object.Destroy(itsSnowObjects[index]);
				}
				++index;
			}
		}
		((EnemiesCaster) GetComponent(typeof(EnemiesCaster))).ChangeWeather(itsWeatherIndex);
	}

	private void WeatherChanged ()
	{
		int index = default(int);
		if (0 < itsControllerCount) {
			index = 0;
			for (; index < itsControllerCount; ) {
				itsController[index].ChangeWeather(itsWeatherIndex);
				++index;
			}
		}
		ChangeSnowmenAndEnemies();
	}
}
