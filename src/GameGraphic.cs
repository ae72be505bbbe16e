/*
 * Handles the back key in a game scene and asynchronous level loads, raising
 * Configuration.progressFlag while a load runs and lowering it once the operation reports done.
 */
using UnityEngine;
using System.Collections;

public class GameGraphic : MonoBehaviour {
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// Configuration.onBackPressed supplies the AsyncOperation that this coroutine watches.
			StartCoroutine(loadLevelCourutine(Configuration.onBackPressed()));
		}
	}

	public void loadLevel(string level) {
		AsyncOperation async = Application.LoadLevelAsync(level);
		StartCoroutine(loadLevelCourutine(async));
	}

	public IEnumerator loadLevelCourutine(AsyncOperation async) {

		Configuration.progressFlag = true;
			
		while (!async.isDone) {
			yield return new WaitForSeconds(0.01f);
		}

		Configuration.progressFlag = false;
	}
}
