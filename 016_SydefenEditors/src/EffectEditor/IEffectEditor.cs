/*
 * Effect editor contract: seeded with SydefenEffectData, returns it through GetEffect, and raises
 * OnEffectDataChanged with the new data.
 */
using Sydefen.Definitions;

namespace Sydefen.Editors.EffectEditor
{
    public delegate void EffectDelegate(SydefenEffectData sydefenEffectData);

    interface IEffectEditor
    {
        event EffectDelegate OnEffectDataChanged;

        void Initialize(SydefenEffectData sydefenEffectData);

        SydefenEffectData GetEffect();
    }
}
