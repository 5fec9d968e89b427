using System;
using UnityEngine;
using System.Collections;

public class SceneManager : Singleton<SceneManager>
{
    private TransitionController transition;
    private string currentTransitionPath = string.Empty;

    protected override void OnInstanceCreated()
    {
        SetTransition(Transitions.Fade);
    }

    public void SetTransition(string transitionPrefabPath)
    {
        // Asking again for the current transition leaves it in place.
        if (currentTransitionPath.Equals(transitionPrefabPath))
            return;

        TransitionController newTransition;
        
        try
        {
            newTransition = ((GameObject)Instantiate(Resources.Load(transitionPrefabPath))).GetComponent<TransitionController>();
        }
        catch
        {
            // If the prefab fails to load or instantiate, the old transition is destroyed and loads
            // run without one until a transition is set again.
            if (transition != null)
                Destroy(transition.gameObject);
            transition = null;
            currentTransitionPath = string.Empty;
            return;
        }

        // The old transition is destroyed only once the new one exists.
        if (transition != null)
        {
            Destroy(transition.gameObject);
        }

        transition = newTransition;
        // Parented under the manager, so it shares the manager's lifetime.
        transition.transform.parent = Instance.gameObject.transform;
        currentTransitionPath = transitionPrefabPath;
    }

    public void Load(string sceneName)
    {
        StartCoroutine(InnerLoad(sceneName));
    }

    public void Load(int sceneIndex)
    {
        StartCoroutine(InnerLoad(sceneIndex));
    }

    private IEnumerator InnerLoad(object sceneId)
    {
        if (transition != null)
        {
            Singleton<SoundManager>.Instance.FadeOutMusic(0.65f);

            // The scene loads only once the hide animation completes.
            bool hidden = false;
            transition.SetOnHideCompleteAction(() => { LoadScene(sceneId); hidden = true; });
            transition.HideScene();

            // Polls every 0.1 s until the hide is over and the target scene is current, then
            // reveals it; reloading the current scene waits for the hide as well.
            while (true)
            {
                if (hidden && IsSceneLoaded(sceneId))
                    break;

                yield return new WaitForSeconds(0.1f);
            }

            transition.ShowScene();
        }
        else
            LoadScene(sceneId);
    }

    private void LoadScene(object sceneId)
    {
        // Stops every tween without running completion callbacks before the scene is replaced.
        LeanTween.cancelAll(false);

        if (sceneId is int)
            Application.LoadLevel((int)sceneId);
        else
            Application.LoadLevel((string)sceneId);
    }

    private bool IsSceneLoaded(object sceneId)
    {
        // An int compares by build index and a string by scene name.
        if (sceneId is int)
            return Application.loadedLevel.Equals(sceneId);
        
        return Application.loadedLevelName.Equals(sceneId);
    }
}
