/*
 * Exposes three audio sources as static fields so other code can play them without a reference;
 * the static play methods need Start to have copied the inspector fields first.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public static AudioSource soundAmmo;
    public static AudioSource soundHealth;
    public static AudioSource soundHurt;

    public AudioSource instSoundAmmo;
    public AudioSource instSoundHealth;
    public AudioSource instSoundHurt;

    void Start() {
        soundAmmo = instSoundAmmo;
        soundHealth = instSoundHealth;
        soundHurt = instSoundHurt;
    }

    public static void playSoundAmmo() {
        soundAmmo.Play();
    }

    public static void playSoundHealth() {
        soundHealth.Play();
    }

    public static void playSoundHurt() {
        soundHurt.Play();
    }
}
