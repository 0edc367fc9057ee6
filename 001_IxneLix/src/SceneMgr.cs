/*
 * Loads scenes and answers which scene is current. A scene is loaded by name (the match-3 scene
 * "Portrait_Game", the editor scene "Editor_Landscape") or by home scene id, whose name comes from
 * config "scenes". Loading a home scene builds its furniture, makes its tasks active once the scene
 * is up and plays the scene's first dialogue the first time the player enters it (the first home
 * scene also starts the home-design states, HomeDesignMgr); leaving it drops what was loaded for it
 * (DynamicResMgr.OnSceneChange). Once a scene is up, its own UI manager, audio manager and cheat console (each
 * scene of the client carries them) read their config, and the loading screen (LoadingUI) shows over it until
 * its fade has run. The NPC (map) of a home scene is the map of config "maps" that lists the scene among its rooms.
 * Global namespace: callers in several namespaces (and in the global one) reach it without a using.
 */
using System;
using System.Collections.Generic;
using IxneLix.AurorNode;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Task;
using IxneLix.SceneResLoad;
using IxneLix.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneMgr
{
    public const string MatchSceneName = "Portrait_Game";
    public const string EditorSceneName = "Editor_Landscape";

    private static SceneMgr _instance;

    private Dictionary<int, PBScene> _scenes;
    private string _curScene;
    private int _curSceneId;
    private string _loadingScene;
    private Action _onLoaded;
    private bool _homeLoaded;
    private HomeDesignMgr _homeDesign;

    public static SceneMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SceneMgr();
            }
            return _instance;
        }
    }

    /// <summary>
    /// False from a LoadScene call until that scene is up.
    /// </summary>
    public bool IsEndLoading { get; private set; }

    /// <summary>
    /// True while the first-visit dialogue of the current home scene plays.
    /// </summary>
    public bool IsPlayingSceneDialog { get; private set; }

    private SceneMgr()
    {
        IsEndLoading = true;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public void LoadScene(string sceneName)
    {
        LoadScene(sceneName, null);
    }

    public void LoadScene(string sceneName, Action onLoaded)
    {
        _curSceneId = 0;
        Load(sceneName, onLoaded);
    }

    /// <summary>
    /// Loads the home scene with this id (config "scenes"); an unknown id logs and loads nothing.
    /// </summary>
    public void LoadScene(int sceneId, Action onLoaded)
    {
        PBScene scene = GetScene(sceneId);
        if (scene == null)
        {
            Debug.LogError("SceneMgr: no scene " + sceneId);
            return;
        }
        _curSceneId = sceneId;
        Load(scene.name, onLoaded);
    }

    public string GetCurScene()
    {
        if (string.IsNullOrEmpty(_curScene))
        {
            return SceneManager.GetActiveScene().name;
        }
        return _curScene;
    }

    /// <summary>
    /// Id of the current home scene, 0 when the current scene is not a home scene.
    /// </summary>
    public int GetCurSceneId()
    {
        return _curSceneId;
    }

    public bool IsInMatchScene()
    {
        return SceneManager.GetActiveScene().name == MatchSceneName;
    }

    public bool IsEditorScene()
    {
        return SceneManager.GetActiveScene().name == EditorSceneName;
    }

    /// <summary>
    /// The NPC of a scene is the map listing the scene among its rooms; 0 when none does.
    /// </summary>
    public int GetNpcId(int sceneId)
    {
        PBMap map = FindMap(sceneId);
        return map != null ? map.id : 0;
    }

    /// <summary>
    /// The first map after the scene's map; 0 at the last map.
    /// </summary>
    public int GetNextNpcId(int sceneId)
    {
        PBMap map = FindMap(sceneId);
        if (map == null || map.next.Count == 0)
        {
            return 0;
        }
        return map.next[0];
    }

    /// <summary>
    /// The milestone played in this scene (config "milestones", scene_id); 0 when none.
    /// </summary>
    public int GetMilestoneByScene(int sceneId)
    {
        foreach (PBMilestone milestone in PBMilestonesMgr.GetInstance())
        {
            if (milestone.scene_id == sceneId)
            {
                return milestone.id;
            }
        }
        return 0;
    }

    /// <summary>
    /// The scene of the first milestone, where a new player starts.
    /// </summary>
    public int GetBornSceneId()
    {
        PBMilestone first = PBMilestonesMgr.GetInstance().Get(MilestoneManager.FirstMilestone);
        return first != null ? first.scene_id : 0;
    }

    private void Load(string sceneName, Action onLoaded)
    {
        if (_homeLoaded)
        {
            _homeLoaded = false;
            DynamicResMgr.GetInstance().OnSceneChange();
        }
        // A loading screen still up goes with the scene it is in: closed, so that the next one shows in full.
        if (UIManager.Instance != null && UIManager.Instance.IsUIOpen(EUIIDs.LoadingUI))
        {
            UIManager.Instance.ForceCloseUI(EUIIDs.LoadingUI);
        }
        IsEndLoading = false;
        _loadingScene = sceneName;
        _onLoaded = onLoaded;
        SceneManager.LoadScene(sceneName);
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Its own loads, and the current scene loaded anew (the cheats panel's Restart) are set up.
        if (scene.name != _loadingScene && scene.name != _curScene)
        {
            return;
        }
        _loadingScene = null;
        _curScene = scene.name;
        IsEndLoading = true;
        if (UIManager.Instance != null)
        {
            UIManager.Instance.Init();
            UIManager.Instance.OpenUIWithCB((int)EUIIDs.LoadingUI, LoadingUI.TryClose);
        }
        if (AudioMgr.Instance != null)
        {
            AudioMgr.Instance.Init();
        }
        SimpleCheat.CheatEngine cheatEngine = UnityEngine.Object.FindObjectOfType<SimpleCheat.CheatEngine>();
        if (cheatEngine != null)
        {
            cheatEngine.Init();
        }
        if (_curSceneId != 0)
        {
            OnHomeSceneLoaded();
        }
        Action onLoaded = _onLoaded;
        _onLoaded = null;
        if (onLoaded != null)
        {
            onLoaded();
        }
    }

    /// <summary>
    /// Starts the home-design states once (HomeDesignMgr follows event 500031 from then on; its handler
    /// stays registered, so one manager serves every home scene). Builds the scene's furniture. Groups fetched while the scene was loading were neither
    /// preloaded nor activated (TaskManager.FetchTask waits for IsEndLoading): do it now, then
    /// the scene's first dialogue.
    /// </summary>
    private void OnHomeSceneLoaded()
    {
        _homeLoaded = true;
        if (_homeDesign == null)
        {
            _homeDesign = new HomeDesignMgr();
        }
        PBScene scene = GetScene(_curSceneId);
        DynamicResMgr.GetInstance().LoadSceneFurniture(_curSceneId, scene.item_groups, GetMilestoneByScene(_curSceneId));

        TaskManager taskManager = AppFacade.Instance.TaskManager;
        foreach (TaskGroup group in taskManager.GetCurrentOpenTasks())
        {
            group.Preload();
        }
        taskManager.ActiveTasks();

        MilestoneManager milestones = MilestoneManager.GetInstance();
        if (scene.init_dialogue > 0 && !milestones.IsSceneDialoguePlayed(_curSceneId))
        {
            milestones.AddSceneDialogue(_curSceneId);
            IsPlayingSceneDialog = true;
            ClientEventHelper.RegisterEvent(GameEventID.E_PlayDialogueEnd, OnSceneDialogEnd);
            AurorNodeRoadmap.Start(scene.init_dialogue, RoadmapType.SceneDialog);
        }
    }

    private void OnSceneDialogEnd(ClientEvent evt)
    {
        ClientEventHelper.UnRegisterEvent(GameEventID.E_PlayDialogueEnd, OnSceneDialogEnd);
        IsPlayingSceneDialog = false;
        UIMainCtrl.RequestShow();
    }

    private PBScene GetScene(int sceneId)
    {
        if (_scenes == null)
        {
            _scenes = new Dictionary<int, PBScene>();
            foreach (PBScene scene in AppFacade.Instance.gameConfigManager.GetXmlByName<PBScenes>("scenes").scenes)
            {
                _scenes[scene.id] = scene;
            }
        }
        PBScene found;
        _scenes.TryGetValue(sceneId, out found);
        return found;
    }

    private PBMap FindMap(int sceneId)
    {
        foreach (PBMap map in PBMapsMgr.GetInstance())
        {
            if (map.rooms.Contains(sceneId))
            {
                return map;
            }
        }
        return null;
    }
}
