/*
 * Serves a widget that has no inputs of its own. It only marks the text-colour property and
 * answers current-value requests with a packet carrying its ID and visibility.
 */
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.Component;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Generics;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.IO;
using Sydefen.DataPackets;
using Sydefen.Component.IO;
using Sydefen.Definitions.RuntimeValue;
using Sydefen.Definitions.Component.Visibility;

namespace Sydefen.ComponentProvider.Components.Text
{
    public class TextComponent : SydefenVisibleComponent
    {
        #region Properties
        #endregion

        #region Main-Methods
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            // A plain SydefenDataPacket is enough, because no value or state is carried beyond
            // visibility.
            SydefenDataPacket Ret = new SydefenDataPacket(this.ID);
            this.SetVisibility(Ret);
            return Ret;
        }
        #endregion

        public TextComponent()
            : base()
        {
            // mark the big color property for the user interface
            this.HasTextColorSp = true;
        }
    }
}
