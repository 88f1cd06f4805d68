/*
 * Main window contract: the time of the last action, a loading text, and showing or hiding a
 * loading adorner.
 */
using System;

namespace Sydefen.Client.UI
{
    public interface IClientMainWindow
    {

        DateTime LastAction { get ;}
        string LoadingText {  get; set; }

        void ShowLoadingAdorner ( string Text = "" );
        void HideLoadingAdorner ( );
    }

}
