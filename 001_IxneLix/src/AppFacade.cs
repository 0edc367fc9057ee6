/*
 * Entry to the client's managers. StartUp creates the "GameManager" object, kept across scene
 * loads, and adds the managers to it as components, config first (the others read config as they
 * wake) and GameManager last (it starts Lua once the others are up). Each manager is then found by
 * its type name through GetManager or the properties below.
 */
using System.Collections.Generic;
using IxneLix.Common.Game;
using IxneLix.Common.Task;
using LuaFramework;
using UnityEngine;

public class AppFacade
{
    private static AppFacade _instance;

    private GameObject _managerObject;
    private readonly Dictionary<string, Manager> _managers = new Dictionary<string, Manager>();

    public static AppFacade Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AppFacade();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Does nothing after the first call, so a second start component cannot add the managers twice.
    /// </summary>
    public void StartUp()
    {
        if (_managerObject != null)
        {
            return;
        }
        _managerObject = new GameObject("GameManager");
        Object.DontDestroyOnLoad(_managerObject);

        AddManager<GameConfigManager>();
        AddManager<LuaManager>();
        AddManager<TaskManager>();
        AddManager<SceneTutorialManager>();
        AddManager<TutorialManager>();
        AddManager<GameManager>();
    }

    private void AddManager<T>() where T : Manager
    {
        _managers[typeof(T).Name] = _managerObject.AddComponent<T>();
    }

    /// <summary>
    /// Null when no manager of that name was added.
    /// </summary>
    public T GetManager<T>(string typeName) where T : Manager
    {
        Manager manager;
        _managers.TryGetValue(typeName, out manager);
        return manager as T;
    }

    public GameConfigManager gameConfigManager
    {
        get { return GetManager<GameConfigManager>("GameConfigManager"); }
    }

    public LuaManager LuaManager
    {
        get { return GetManager<LuaManager>("LuaManager"); }
    }

    public TaskManager TaskManager
    {
        get { return GetManager<TaskManager>("TaskManager"); }
    }

    public SceneTutorialManager SceneTutorialMgr
    {
        get { return GetManager<SceneTutorialManager>("SceneTutorialManager"); }
    }

    public TutorialManager TutorialManager
    {
        get { return GetManager<TutorialManager>("TutorialManager"); }
    }

    public GameManager GameManager
    {
        get { return GetManager<GameManager>("GameManager"); }
    }
}
