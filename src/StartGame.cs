/*
 * Runs the title scene: the first Start creates and initializes a Core and Unity Ads, the play
 * button swaps the logo for character selection, and a chosen index is saved under the "Player"
 * key before the gameplay scene loads.
 */
using UnityEngine;
using SDK.Api;
using UnityEngine.Advertisements;

public class StartGame : MonoBehaviour {

	private static Core core = null;

	public GameObject selectCharacter;
	public GameObject logo;
	public string package;

	/// <summary>
	/// This is static, so it outlives scene reloads and setup runs only on the first Start.
	/// </summary>
	static int count = 0;
	
	void Start () {
		if (count == 0) {
			core = new Core ();
			core.init ();
			count ++;
			if (Advertisement.isSupported) {
				Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
			}
		}
	}

	void Update(){
		// Escape backs out of character selection to the logo, or quits from the logo.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(selectCharacter.activeInHierarchy){
				logo.SetActive (true);
				selectCharacter.SetActive(false);
			}else{
				Application.Quit();
			}
		}
	}

	public void VaoGame(){
		selectCharacter.SetActive(true);
		logo.SetActive (false);
	}
	
	public void ChonXong(int n){
		PlayerPrefs.SetInt ("Player", n);
		Application.LoadLevel("GamePlay");	
	}

	public void Rate(){
		Application.OpenURL("https://play.google.com/store/apps/details?id="+package);
	}
}
