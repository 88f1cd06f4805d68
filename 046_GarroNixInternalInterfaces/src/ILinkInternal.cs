/*
 * Declares how a link is given its layout, plus a deleted mark that can be set, queried and
 * cleared.
 */
using LorviTor;

namespace GarroNixInternalInterfaces {
    public interface ILinkInternal {
        void SetLayout(ILayout layout);
        bool MarkedAsDeleted();
        void MarkAsDeleted();
        void ClearMarkedAsDeleted();
    }
}
