// The stand-in for the Unity engine, continued: scenes and UI types.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // The start registers the code that builds each scene.
        public static Dictionary<string, Action> scenes = new();
        static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string name)
        {
            Engine.objects.RemoveAll(o => !o.kept);
            active.name = name;
            scenes[name]();
        }

        /// <summary>
        /// Loads at once, unlike Unity, which loads asynchronously.
        /// </summary>
        public static void LoadSceneAsync(string name) => LoadScene(name);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.UIElements
{
    public class Slider
    {
    }
}
