/*
 * Raises UnityEvents around cut-scene playback and pauses or resumes a PlayableDirector for
 * dialogue moments, tracking the current mode in playMode. PauseCutScene stores the director that
 * ResumeCutScene later resumes, so a pause must come before a resume.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Events;

public class StorylineManager : MonoBehaviour
{
    public UnityEvent OnPlayCutScene;

    public UnityEvent OnPauseCutScene;

    public UnityEvent OnResumeCutScene;

    public UnityEvent OnEndCutScene;

    public PlayMode playMode;

    private PlayableDirector currentDirector;


    public void PauseCutScene(PlayableDirector director)
    {
        OnPauseCutScene.Invoke();
        currentDirector = director;
        currentDirector.Pause();
        // Start and End do not change this mode, so it is set only by a pause or a resume.
        playMode = PlayMode.DialogieMoment;
    }

    public void ResumeCutScene()
    {
        OnResumeCutScene.Invoke();
        // Uses the director saved by the last PauseCutScene; without an earlier pause this field
        // is still null.
        currentDirector.Resume();
        playMode = PlayMode.Gameplay;
    }

    public void EndCutScene()
    {
        // Only fires the event and logs, leaving the director and playMode unchanged.
        OnEndCutScene.Invoke();
        Debug.Log("End CutScene");
    }

    public void StartCutScene()
    {
        OnPlayCutScene.Invoke();
        Debug.Log("Start Cut Scene");
    }

    public enum PlayMode
    {
        Gameplay,
        CutScene,
        DialogieMoment
    }
}
