/*
 * Keeps this object alive across scene loads and, after Delay seconds, loads the scene at build
 * index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DDOL : MonoBehaviour
{
    public int Delay = 1;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Invoke("LoadGame", Delay);
    }

    void LoadGame()
    {
        SceneManager.LoadScene(1);
    }
}
