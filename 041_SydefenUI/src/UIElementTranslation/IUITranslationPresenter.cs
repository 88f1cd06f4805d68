/*
 * Presenter contract that takes an IUITransView in Initialize and offers loading, showing and
 * teardown.
 */
namespace Sydefen.UI.UIElementTranslation
{
    public interface IUITranslationPresenter
    {
        void Initialize(IUITransView view);
        void Uninitialize();
        void InitialLoadLanguageXmlFiles();
        void ShowModal();
    }
}
