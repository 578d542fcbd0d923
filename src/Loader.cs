/*
 * A loading screen that shows a random background and figure, then fades itself in, plays its
 * audio, waits and loads a scene asynchronously when StartLoading is called. Awake stores the
 * component in the static Instance and fetches the AudioSource and CanvasGroup, so it must run
 * before StartLoading or Update use them. While IsLoading is true, Update fades the canvas and
 * volume up and animates the figure, background and icon. Otherwise it fades both back down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Wird für alle UI relevanten Bildschirmelemente benutzt
/// </summary>
public class Loader : MonoBehaviour {

	//Ganze UI
	private CanvasGroup thisUI;

	//Referenzobjekte vor dem Laden
    public Transform[] backgrounds;
    public Transform[] dudes;
    public Transform loadingIcon;
    public Vector3 backR;
    Transform background;
    Transform dude;
	public float slideSpeed = 0.1f;

	//Wird derzeit geladen?
	public bool IsLoading = false;

    AudioSource source;
    void setRandomBackground()
    {
        // background and dude are always assigned together, so a non-null background means the
        // previous pair exists and is hidden before a new one is chosen.
        if (background != null)
        {
            background.gameObject.SetActive(false);
            dude.gameObject.SetActive(false);
        }


        // The integer Random.Range excludes its maximum, so any index from 0 to Length-1 can be
        // picked.
        background = backgrounds[Random.Range(0, backgrounds.Length)];
        dude = dudes[Random.Range(0, dudes.Length)];

        // Scale, rotation and the figure's x of -265 are reset so the shrink, spin and slide
        // restart from the same pose on every load.
        background.localScale = Vector3.one;
        background.rotation = Quaternion.Euler(Vector3.zero);
        dude.transform.localPosition = new Vector3(-265, dude.transform.localPosition.y, dude.transform.localPosition.z);


        background.gameObject.SetActive(true);
        dude.gameObject.SetActive(true);
        
    }
	// Use this for initialization

	void Start () {

        setRandomBackground();
    }

	/// <summary>
	/// Waits waitSeconds whole seconds, then polls once per frame until the scene load finishes.
	/// </summary>
	IEnumerator Load(int sceneIndex, int waitSeconds)
	{
		// The scene load only starts after this delay, leaving time for the screen to fade in.
		yield return new WaitForSeconds(waitSeconds);
		AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneIndex);

		while (!asyncLoad.isDone)
		{
			yield return null; //Wait for next frame.
		}
	}
	
	void Awake()
	{
		Instance = this;
        source = GetComponent<AudioSource>();
		thisUI = GetComponentInChildren<CanvasGroup>();
	}

	public void StartLoading(int sceneIndex, int waitSeconds)
	{
		// This guard keeps repeated calls during a load from starting a second coroutine.
		if (!IsLoading)
		{
			setRandomBackground();
			IsLoading = true;
            // Stopping first makes Play restart the clip from its beginning.
            source.Stop();
            source.Play();
			StartCoroutine(Load(sceneIndex, waitSeconds));
		}
	}

	// Update is called once per frame
	void Update () {
		if (IsLoading)
		{
			// At 10 per second the alpha goes from 0 to 1 in 0.1 s, while the volume takes 1 s.
			thisUI.alpha = Mathf.MoveTowards(thisUI.alpha, 1, Time.deltaTime * 10);
            source.volume = Mathf.MoveTowards(source.volume, 1, Time.deltaTime * 1);
            dude.Translate(Vector3.right * Time.deltaTime * slideSpeed);
            // The distance from one to 0.8·one is about 0.346, so at 0.01 per second the shrink
            // takes roughly 35 s.
            background.localScale = Vector3.MoveTowards(background.localScale, Vector3.one*0.8f, Time.deltaTime * 0.01f);
            background.Rotate(backR * Time.deltaTime);
            loadingIcon.Rotate(Vector3.forward * Time.deltaTime * 200f);

            
		}
		else
		{
			thisUI.alpha = Mathf.MoveTowards(thisUI.alpha, 0, Time.deltaTime * 10);
            source.volume = Mathf.MoveTowards(source.volume, 0, Time.deltaTime * 1);
        }
	}
	public static Loader Instance;


}
