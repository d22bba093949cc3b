/*
 * On Android, releasing the back (Escape) key loads the previous scene by build index, a named
 * scene, or quits, in that order of preference.
 */
using UnityEngine;

public class BackButtonHandler : MonoBehaviour {

	public string sceneToLoad;
	public bool useLevelNumber;
	
	// Update is called once per frame
	void Update () {
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape)) {
			if(useLevelNumber)
				Application.LoadLevel(Application.loadedLevel-1);
			else if (sceneToLoad != null && sceneToLoad != string.Empty)
				Application.LoadLevel(sceneToLoad);
			else
				Application.Quit();
		}
	}
}
