using UnityEngine;

public class Interactable : MonoBehaviour
{
    public bool Music = true;
    public AudioClip[] voices;
    public bool switchLight = false;
    public GameObject thingToSwitch;

    /// <summary>
    /// Music takes priority, and switchLight is only checked when Music is false.
    /// </summary>
    public void Interact(Vector3 position)
    {
        if (Music == true)
        {
            // The int Random.Range excludes its upper bound, so any voice may play; with no voices
            // only the music effect plays.
            if (voices.Length > 0)
            {
                AudioManager.Instance.PlayGlobalAudio(voices[Random.Range(0, voices.Length)]);
            }
            FxManager.Instance.PlayGlobalPs(FxManager.Instance.musicPs, position);
        }
        else
        {
            if (switchLight == true)
            {
                // The toggle reads activeInHierarchy, so under an inactive parent this always sets
                // the object active.
                thingToSwitch.SetActive(!thingToSwitch.activeInHierarchy);
                if(voices.Length > 0)
                {
                    AudioManager.Instance.PlayGlobalAudio(voices[0]);
                }
            }
        }
    }

    public void InteractAt(Vector3 position)
    {
        Interact(position);
    }
}
