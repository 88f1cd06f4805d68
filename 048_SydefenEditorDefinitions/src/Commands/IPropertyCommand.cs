/*
 * Command that also exposes a target ID, a property name, its value and its previous value.
 */
using System;

using Sydefen.Definitions.IDs;

namespace Sydefen.Editor.Definitions.Commands
{
    public interface IPropertyCommand : IEditorCommand
    {
        PPCID ID { get; }

        string PropertyName { get; }

        Object Value { get; }

        Object PreviousValue { get; }
    }


}
