// Plain stand-in for Unity's scene manager, so that the game's scripts run here; not the engine.
// The host registers each scene of the build as a method that builds its objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>
        /// The build's scenes, by build index.
        /// </summary>
        public static readonly List<Action> scenes = new List<Action>();
        internal static int active = -1;

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = active };
        }

        /// <summary>
        /// At the end of the frame the current scene unloads and this one is built; an index with
        /// no scene throws.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count)
            {
                throw new ArgumentException("no scene with build index " + sceneBuildIndex);
            }
            Engine.pendingLoad = sceneBuildIndex;
        }
    }
}
