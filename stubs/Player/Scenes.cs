// The Player's scenes (Unity's scene files are not here): each scene's root objects, built in code
// or from a view in Resources/Scene, the way the Unity scene held them.
using Framework;
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        /// <summary>
        /// Game: one root carrying GameStarter and FrameworkStarter (GameStarter first, both present
        /// before Awake runs, as when a scene loads); Logo and Tutorial: the views Scene/Logo and
        /// Scene/Tutorial.
        /// </summary>
        public static void Build(string name)
        {
            if ("Game" == name)
            {
                GameObject root = new GameObject("GameStarter");
                root.SetActive(false);
                root.AddComponent<GameStarter>();
                root.AddComponent<FrameworkStarter>();
                root.SetActive(true);
                return;
            }
            GameObject view = Resources.Load<GameObject>("Scene/" + name);
            if (null == view)
            {
                Debug.LogError("no scene named " + name);
                return;
            }
            Object.Instantiate(view).name = view.name;
        }
    }
}
