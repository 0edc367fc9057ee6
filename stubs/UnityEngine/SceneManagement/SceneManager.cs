// Stand-in for Unity's SceneManager and Scene: a scene is built by the builder that the host registered for its
// name (PlayerLoop.RegisterScene); LoadScene replaces the scene's objects (those marked DontDestroyOnLoad stay)
// at the start of the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }

    public struct Scene
    {
        readonly string sceneName;

        internal Scene(string sceneName)
        {
            this.sceneName = sceneName;
        }

        public string name
        {
            get { return sceneName; }
        }

        public bool isLoaded
        {
            get { return sceneName == PlayerLoop.activeScene; }
        }

        public int buildIndex
        {
            get { return PlayerLoop.SceneIndex(sceneName); }
        }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void RaiseSceneLoaded()
        {
            Time.SceneLoaded();
            Action<Scene, LoadSceneMode> h = sceneLoaded;
            if (h != null)
            {
                h(GetActiveScene(), LoadSceneMode.Single);
            }
        }

        public static Scene GetActiveScene()
        {
            return new Scene(PlayerLoop.activeScene);
        }

        public static void LoadScene(string sceneName)
        {
            PlayerLoop.RequestScene(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            PlayerLoop.RequestScene(PlayerLoop.SceneName(sceneBuildIndex));
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            PlayerLoop.RequestScene(sceneName);
        }
    }
}
