using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Sydefen.Utils
{
    /// <summary>
    /// Aktualisiert die Zeilen einer TreeList, ohne sie neu aufzubauen: SetNode gibt die Zeile mit
    /// dem Objekt als Tag zurück (vorhanden oder neu angehängt), Finish entfernt die Zeilen, deren
    /// Objekt seit dem Anlegen der Factory nicht mehr gesetzt wurde.
    /// </summary>

    public class TreeListSubNodeFactory
    {
        private readonly TreeList _TreeList;
        private readonly List<TreeListNode> _Unused = new List<TreeListNode>();

        public TreeListSubNodeFactory( TreeList treeList )
        {
            _TreeList = treeList;
            foreach ( TreeListNode node in treeList.Nodes )
                _Unused.Add( node );
            _TreeList.BeginUnboundLoad();
        }

        /// <summary>
        /// parentText: Anzeigetext (erste Spalte) der Elternzeile, leer für eine Zeile der obersten Ebene.
        /// </summary>
        public TreeListNode SetNode( string parentText, object tag, int imageIndex )
        {
            TreeListNode node = _Unused.Find( n => Equals( n.Tag, tag ) );
            if ( node != null )
            {
                _Unused.Remove( node );
            }
            else
            {
                TreeListNode parent = null;
                if ( !string.IsNullOrEmpty( parentText ) )
                {
                    foreach ( TreeListNode n in _TreeList.Nodes )
                        if ( n.GetDisplayText( 0 ) == parentText ) { parent = n; break; }
                }
                node = _TreeList.AppendNode( null, parent, tag );
            }
            node.ImageIndex = imageIndex;
            node.SelectImageIndex = imageIndex;
            return node;
        }

        public void Finish()
        {
            foreach ( TreeListNode node in _Unused )
                _TreeList.DeleteNode( node );
            _Unused.Clear();
            _TreeList.EndUnboundLoad();
        }
    }
}
