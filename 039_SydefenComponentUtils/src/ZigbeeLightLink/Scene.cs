/*
 * Pairs a scene's id with its deserialized JSON data.
 */
using System;

namespace Sydefen.ComponentUtils.ZigbeeLightLink
{
    public class Scene
    {
        public JsonScene SceneData = null;
        public String Id = null;
    }
}
