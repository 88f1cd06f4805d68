/*
 * Removes one link as an undoable command. The link object is kept so that Undo can put it back,
 * and Redo repeats the removal. The layout used for the undo manager comes from the link's
 * in-element.
 */
using System;

namespace GarroNix
{
    [Serializable]
    public class DeleteLinkComand : GarroNix.AllComands
    {
        private LorviTor.ILink _link;
        UndoDeleteLink _undo;

        public DeleteLinkComand(LorviTor.ILink link)
            : base(link.GetInElement().GetLayout())
        {
            _link = link;
        }

        protected override LorviTor.ComandResult SpecializedValidate()
        {
            return new LorviTor.ComandResult(LorviTor.ComandResult.ResultEnum.Success, null);
        }

        protected override object SpecializedDo()
        {
            LorviTor.LogicRegistry.NotifyCommandListenersBeforeDeletion(_link);

            GarroNixInternalInterfaces.ILayoutInternal layout = (GarroNixInternalInterfaces.ILayoutInternal)_link.GetLayout();

            // The helper is built before the link is removed and holds that same link object for
            // Undo to put back.
            _undo = new UndoDeleteLink((LorviTor.ILayout)layout, _link);

            layout.RemoveLink(_link);

            return null;
        }

        public override void Undo()
        {
            _undo.Undo();
        }

        public override void Redo()
        {
            // Each Redo notifies listeners again and replaces the undo helper.
            this.SpecializedDo();
        }


        [Serializable]
        protected class UndoDeleteLink
        {
            LorviTor.ILink _link;
            LorviTor.ILayout _layout;

            public UndoDeleteLink(LorviTor.ILayout layout, LorviTor.ILink link)
            {
                _layout = layout;
                _link = link;
            }

            public void Undo()
            {
                ((GarroNixInternalInterfaces.ILayoutInternal)_layout).Populate(_link);
            }
        }

        public bool HasDeletedThisLink(LorviTor.ILink link){
            // Matches by id; a null on either side gives false.
            if (this._link != null && link != null){
                if (this._link.GetId() == link.GetId()){
                    return true;
                }
            }
            return false;
        }

        public override bool RedoConflictsWith(LorviTor.SELDATROUndoInterfaces.IUndoable other)
        {
            // Two deletions of the same link id conflict on redo; no other command type conflicts.
            if (other is DeleteLinkComand)
            {
                if (((DeleteLinkComand)other).HasDeletedThisLink(_link))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
