/*
 * Deletes an element together with every link attached to it, as an undoable command. Execution
 * notifies listeners first, then removes the links and then the element, and keeps the removed
 * links in a queue inside an undo helper. Undo puts the element back and then its links; Redo runs
 * the whole deletion again. HasDeletedThisElement reports whether this command removed a given
 * element, and AddLinkComand and other deletions use it to detect redo conflicts.
 */
using System;
using System.Collections;
using LorviTor;

namespace GarroNix
{
    [Serializable]
    public class DeleteElementComand : GarroNix.AllComands,
        GarroNixInternalInterfaces.IWhatHaveIDone
    {
        private LorviTor.IElement _element;
        UndoDeleteElement _undo;

        public DeleteElementComand(LorviTor.IElement element)
            : base(element.GetLayout())
        {
            _element = element;
        }

        protected override LorviTor.ComandResult SpecializedValidate()
        {
            // Deletion is never refused, and the description is null rather than empty.
            return new LorviTor.ComandResult(LorviTor.ComandResult.ResultEnum.Success, null);
        }

        protected override object SpecializedDo()
        {
            LorviTor.LogicRegistry.NotifyCommandListenersBeforeDeletion(_element);

            GarroNixInternalInterfaces.ILayoutInternal layout = (GarroNixInternalInterfaces.ILayoutInternal)_element.GetLayout();
            Queue queConnectedLinks = new Queue();

            // The links are first copied into a queue, so the removal loop walks that copy and not
            // the element's own link collection. With no links the queue stays empty and Undo
            // re-adds nothing.
            if (_element.GetLinks().Count > 0)
            {
                foreach (LorviTor.ILink link in _element.GetLinks())
                {
                    queConnectedLinks.Enqueue(link);
                }

                foreach (LorviTor.ILink link in queConnectedLinks)
                {
                    layout.RemoveLink(link);
                }
            }

            // Links are removed first and the element last; Undo restores them in the opposite
            // order.
            layout.RemoveElement(_element);

            // Each run creates a new helper that replaces the old one, so after a Redo the next
            // Undo restores the links found during that run.
            _undo = new UndoDeleteElement((LorviTor.ILayout)layout, _element, queConnectedLinks);

            return null;                // there is no new element ...
        }

        public bool HasDeletedThisElement(ulong idOfElement)
        {
          // The id must match and the element must currently report itself as marked deleted; a
          // matching id alone returns false.
          if(_element.GetId()==idOfElement && _element.MarkedAsDeleted())
            {
                return true;
            }
            return false;
        }

        public override void Undo()
        {
            _undo.Undo();
        }

        public override void Redo()
        {
            // Redo repeats the whole deletion, including the listener notification, instead of
            // replaying the stored queue.
            SpecializedDo();
        }

        [Serializable]
        protected class UndoDeleteElement
        {
            LorviTor.ILayout _layout;
            LorviTor.IElement _element;
            Queue _queueConnectedLinks;

            public UndoDeleteElement(LorviTor.ILayout layout, LorviTor.IElement element, Queue connectedLinks)
            {
                _layout = layout;
                _element = element;
                _queueConnectedLinks = connectedLinks;
            }

            public bool IsUndoable()
            {
                if (_element != null)
                    return true;
                else
                    return false;
            }

            public void Undo()
            {
                if (this.IsUndoable())
                {
                    GarroNixInternalInterfaces.ILayoutInternal layout = 
                        (GarroNixInternalInterfaces.ILayoutInternal)_layout;
                    layout.Populate(_element);

                    if (_queueConnectedLinks != null)
                    {
                        foreach (LorviTor.ILink link in _queueConnectedLinks)
                        {
                            layout.Populate(link);
                        }

                        // Because the queue is cleared and dropped, a second Undo through the same
                        // helper restores the element but none of its links.
                        _queueConnectedLinks.Clear();
                        _queueConnectedLinks = null;
                    }
                }
            }
        }

        public override bool RedoConflictsWith(LorviTor.SELDATROUndoInterfaces.IUndoable other)
        {
            if (other is GarroNixInternalInterfaces.IWhatHaveIDone)
            {
                // Conflicts with any command that reports deleting this same element id.
                if (((GarroNixInternalInterfaces.IWhatHaveIDone)other).HasDeletedThisElement(_element.GetId()))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
