using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class VolumeSliders : MonoBehaviour {

	[Tooltip("Drag sfx slider Here")]
	public Slider sfxSlider;

	[Tooltip("Drag bgm slider Here")]
	public Slider bgmSlider;

	// Use this for initialization
	IEnumerator Start () {

		//Audio managers need time to awake, so give them time
		while (AudioManager.bgm == null || AudioManager.sfx == null){
			// Yields one frame per check; Start resumes only after both audio managers exist, so
			// the sliders never read a null source.
			yield return null;
		}
		
		// Setting slider values here may fire their change events, which write the same volumes
		// back.
		bgmSlider.value = AudioManager.bgm.volume;
		sfxSlider.value = AudioManager.sfx.volume;
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	// Use this for music 
	public void BgmController(){
		// Slider events can arrive before the manager exists, so the write is skipped then.
		if (AudioManager.bgm != null){
			AudioManager.bgm.volume = bgmSlider.value;
		}
	}

	//Use this for effects (add your other sliders to make them your function)
	public void SfxController(){
		if (AudioManager.sfx != null){
			AudioManager.sfx.volume = sfxSlider.value;
		}
	}
	
	

}
