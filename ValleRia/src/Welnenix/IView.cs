/*
 * Defines what a view must support: closing, optionally with a modal result, showing a busy state,
 * and taking focus.
 */
namespace Welnenix
{
    public interface IView
    {
        void Close();

        void Close(ViewFactory.ModalResult result);

        void SetBusy(bool isBusy);

        void Focus();
    }
}
