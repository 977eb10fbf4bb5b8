/*
 * Either loads the main scene at once or shows a tutorial while that scene loads in the
 * background, depending on the saved flag. The background load is held back from activating until
 * loading reaches 0.9 and the player has clicked through OVER_STATE steps. The last click clears
 * the flag, so later launches load the scene directly.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour
{
	public GameObject loadingScreen;

	private Animator animator;

	private int tutorState = 0;
	private const int OVER_STATE = 2;

	private bool needToShow;
	private AsyncOperation asyncOperation;

	private const string MAIN_SCENE_NAME = "MainScene";
	private const string PREF_KEY_TUTORIAL = "TUTORIAL";
	private const string TRIGGER_SWIPE = "swipe";

	private void Awake()
	{
		Initialize();
		LoadInfo();
	}
	private void Initialize()
	{
		animator = GetComponent<Animator>();
		tutorState = 0;
	}
	private void LoadInfo()
	{
		needToShow = Loader.LoadBool(PREF_KEY_TUTORIAL, true);
	}
	private void Start()
	{
		TryToShow();
	}
	private void TryToShow()
	{
		if (needToShow)
		{
			LoadNextScene();
		}
		else
		{
			LoadNextSceneImmediately();
		}
	}
	private void LoadNextScene()
	{
		loadingScreen.SetActive(false);
		StartCoroutine("LoadNextSceneAsync");
	}
	private IEnumerator LoadNextSceneAsync()
	{
		asyncOperation = SceneManager.LoadSceneAsync(MAIN_SCENE_NAME);
		// With activation disabled, Unity stops the reported progress at 0.9, which is why the
		// loop waits for 0.9 rather than 1.
		asyncOperation.allowSceneActivation = false;

		while (asyncOperation.progress < 0.9f || !IsTutorialOver())
		{
			yield return null;
		}
		asyncOperation.allowSceneActivation = true;
	}
	private bool IsTutorialOver()
	{
		return tutorState >= OVER_STATE;
	}
	private void LoadNextSceneImmediately()
	{
		SceneManager.LoadScene(MAIN_SCENE_NAME);
	}

	// Next step click
	public void OnScreenBtnClick()
	{
		// The first click moves the state to 1 and plays the swipe; the second reaches 2 and
		// finishes the tutorial.
		tutorState++;

		if (!IsTutorialOver())
		{
			Swipe();
		}
		else
		{
			TutorialOver();
		}
	}
	private void Swipe()
	{
		animator.SetTrigger(TRIGGER_SWIPE);
	}
	private void TutorialOver()
	{
		tutorState = OVER_STATE;
		// Marks the tutorial as seen by storing 0 under its key, which LoadInfo reads on the next
		// launch.
		PlayerPrefs.SetInt(PREF_KEY_TUTORIAL, 0);
	}

	/// <summary>
	/// Reset is also the message Unity sends in the editor when the component is added or reset, so
	/// either action deletes the key as well.
	/// </summary>
	[ContextMenu("Clean Tutor Info")]
	private void Reset()
	{
		PlayerPrefs.DeleteKey(PREF_KEY_TUTORIAL);
		Debug.Log("Info about tutorial deleted");
	}
}
