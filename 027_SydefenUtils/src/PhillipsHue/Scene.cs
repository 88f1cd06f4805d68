using System;

namespace Sydefen.Utils.PhillipsHue
{

    /// <summary>
    /// Class represents a scene
    /// </summary>
    public class Scene
    {
        public JsonScene SceneData;
        /// <summary>
        /// Id is not part of the JSON body and must be set by the caller.
        /// </summary>
        public String Id; // Will be injected after deserialization
        public Scene(){}
    }
}
