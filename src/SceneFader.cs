/*
 * Covers scene changes with a full-screen CanvasGroup. LoadScene raises its alpha to 1 over
 * fadeOutDuration and then loads the scene. Startup and each sceneLoaded event fade the alpha back
 * to 0 over fadeInDuration. Raycasts are blocked while a fade runs. The two coroutine fields keep
 * a fade from starting twice, and each fade stops the other. RegisterOnFadeInComplete queues
 * actions that run when the current fade-in ends.
 */
using TordeRel;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneFader : SingletonInitializationBehaviour<SceneFader>
{

	private CanvasGroup cGroup;
	private CoroutineEx fadeInCoroutine;
	private CoroutineEx fadeOutCoroutine;

	public float fadeInDuration = 0.2f;
	public float fadeOutDuration = 0.2f;

	/// <summary>
	/// Set for the whole of FadeIn; RegisterOnFadeInComplete reads it to choose between queuing an
	/// action and running it at once.
	/// </summary>
	private bool fadingIn;

	private event System.Action OnFadeInComplete;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();

		cGroup = GetComponent<CanvasGroup>();
		SceneManager.sceneLoaded += SceneManager_sceneLoaded;
		StartFadeIn();
	}

	protected override void OnDestroyEx()
	{
		base.OnDestroyEx();
		SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
	}

	private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
	{
		StartFadeIn();
	}

	public void RegisterOnFadeInComplete(System.Action action)
	{
		if (fadingIn)
			OnFadeInComplete += action;
		else
			action.Invoke();
	}

	private void StartFadeIn()
	{
		// A non-positive duration skips the coroutine and hides the overlay at once; a fade-in
		// already running isn't restarted.
		if (fadeInDuration > 0)
		{
			if (fadeInCoroutine == null)
				fadeInCoroutine = StartCoroutine(FadeIn());
		}
		else
		{
			cGroup.alpha = 0;
			cGroup.blocksRaycasts = false;
		}
	}

	public void LoadScene(string sceneToLoad, bool async = false)
	{
		// A non-positive duration loads the scene straight away, with no cover.
		if (fadeOutDuration > 0)
		{
			if (fadeOutCoroutine == null)
				fadeOutCoroutine = StartCoroutine(FadeOut(sceneToLoad, async));
		}
		else
		{
			if (async)
				SceneManager.LoadSceneAsync(sceneToLoad);
			else
				SceneManager.LoadScene(sceneToLoad);
		}
	}

	private System.Collections.IEnumerable FadeIn()
	{
		// Start fading in.
		fadingIn = true;

		if (fadeOutCoroutine != null)
			fadeOutCoroutine.Stop();

		cGroup.blocksRaycasts = true;

		var curFadeDuration = 0.0f;

		while (curFadeDuration < fadeInDuration)
		{
			yield return null;
			curFadeDuration += Time.deltaTime;
			// With fadeInDuration 0.2 and 0.05 s frames, alpha runs 0.75, 0.5, 0.25, 0.
			cGroup.alpha = 1 - curFadeDuration / fadeInDuration;
		}

		fadeInCoroutine = null;
		cGroup.blocksRaycasts = false;
		fadingIn = false;

		// Each callback runs once, after the fade-in it waited for.
		if (OnFadeInComplete != null)
			OnFadeInComplete();
		OnFadeInComplete = null;
	}

	private System.Collections.IEnumerable FadeOut(string sceneToLoad, bool async = false)
	{
		// Still fading in: the fade-in stops, and the next scene's load starts a new one.
		if (fadeInCoroutine != null)
		{
			fadeInCoroutine.Stop();
			fadeInCoroutine = null;
		}
        
		cGroup.blocksRaycasts = true;

		var curFadeDuration = 0.0f;

		while (curFadeDuration < fadeOutDuration)
		{
			yield return null;

			curFadeDuration += Time.deltaTime;
			cGroup.alpha = curFadeDuration / fadeOutDuration;
		}

		fadeOutCoroutine = null;

		// Finished fading out.
		if (async)
			SceneManager.LoadSceneAsync(sceneToLoad);
		else
			SceneManager.LoadScene(sceneToLoad);
	}
}
