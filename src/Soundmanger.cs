/*
 * Plays game sounds through three AudioSources and keeps a mute flag in PlayerPrefs under
 * "soundpref", where 1 silences everything by setting AudioListener.volume to 0. Start publishes
 * the instance as the static mee and applies the stored flag; ChangeSoundState flips it, reapplies
 * it, then has MenuManger.mee refresh its sound button.
 */
using UnityEngine;

public class Soundmanger : MonoBehaviour {

	public AudioSource OneShotAudio;
	public AudioSource OneShotEffectAudio;
	public AudioSource VocalAudio;
	public AudioClip[] soundClip;
	public AudioClip[] VocalsoundClip;
	public static Soundmanger mee;
	void Start () {
	
		mee = this;

		// With no stored value the flag becomes 0, so sound starts enabled.
		if(!PlayerPrefs.HasKey("soundpref")){
			PlayerPrefs.SetInt("soundpref", 0);
		}
		CheckForSoundEnable();

	}

	void CheckForSoundEnable(){

		if(PlayerPrefs.GetInt ("soundpref") == 1){
			AudioListener.volume = 0;
		}
		else{
			AudioListener.volume = 1;
		}

	}
	public void ChangeSoundState(){

		if(PlayerPrefs.GetInt ("soundpref") == 1){
			PlayerPrefs.SetInt("soundpref", 0);
		}
		else{
			PlayerPrefs.SetInt ("soundpref", 1);
		}
		
		CheckForSoundEnable();
		// Runs after the volume change, so the button can read the updated flag.
		MenuManger.mee.onSoundButtonCheck();
		
	}

	public void OwnSound(AudioClip clip){

		OneShotAudio.clip = clip;
		OneShotAudio.Play ();
	}

	public void OwnSound(int indx){
		
		OneShotAudio.clip = soundClip[indx];
		OneShotAudio.Play ();
	}

	public void ButtonSound(){
		OneShotAudio.clip = soundClip[0];
		OneShotAudio.Play ();
	}

	public void EffectSound(int indx){
		OneShotEffectAudio.clip = soundClip[indx];
		OneShotEffectAudio.Play ();
	}

	public void VocalEffect(int indx){
		VocalAudio.clip = VocalsoundClip[indx];
		VocalAudio.Play();
	}

	
	void Update () {
	
	}
}
