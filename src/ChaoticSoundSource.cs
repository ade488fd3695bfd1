/*
 * Plays its clip once, at a random delay after the player enters the trigger; the huge timer value
 * means nothing is scheduled.
 */
using UnityEngine;

public class ChaoticSoundSource : MonoBehaviour
{
    AudioSource audioSource;
    public AudioClip audioClip;
    float timer = 9999999f;
	void Start ()
    {
        audioSource = GetComponent<AudioSource>();
	}
	
	void Update ()
    {
	    if(Time.time > timer)
        {
            SoundEnable();
            timer = 9999999f;
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            // The int overload gives 10 to 99 seconds, and entering again restarts the wait.
            timer = Time.time + Random.Range(10, 100);
        }
    }

    void SoundEnable()
    {
        audioSource.PlayOneShot(audioClip);
    }
}
