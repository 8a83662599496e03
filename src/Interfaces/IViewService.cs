/*
 * Declares the operation that opens the keyboard test window for an IViewManager.
 */
using Resto.Front.Api.UI;

namespace Plugin.App.Interfaces;

public interface IViewService
{
    void ShowKeyboardTestWindow(IViewManager viewManager);
}
