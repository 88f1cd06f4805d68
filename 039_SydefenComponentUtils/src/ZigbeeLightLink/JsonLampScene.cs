/*
 * Describes deserialized scenes keyed by id and wraps each one in a Scene, storing the key as its
 * Id next to the untouched JSON data.
 */
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.ZigbeeLightLink
{
    public class JsonScene
    {
        public string name { get; set; }
        public List<string> lights { get; set; }
        public string owner { get; set; }
        public string picture { get; set; }
    }

    public class JsonSceneList
    {
        public Dictionary<string, JsonScene> scenes { get; set; }

        /// <summary>
        /// Entries with a null value are skipped. The result follows the dictionary's enumeration
        /// order, and a null scenes dictionary throws.
        /// </summary>
        public List<Scene> ConvertToHueScenes()
        {
            List<Scene> result = new List<Scene>();

            foreach (String key in scenes.Keys)
            {
                JsonScene scene = null;
                scenes.TryGetValue(key, out scene);
                if (scene != null)
                {
                    Scene ha = new Scene();
                    ha.SceneData = scene;
                    ha.Id = key;
                    result.Add(ha);
                }
            }

            return result;
        }
    }
}
