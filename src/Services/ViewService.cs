/*
 * Opens the keyboard test dialog through the dialog service, in the foreground on the primary
 * screen, and hands it the caller's IViewManager.
 */
using Autofac;
using Plugin.App.Interfaces;
using Plugin.App.Wpf.ViewModels;
using Plugin.Sdk.Wpf.Enums;
using Plugin.Sdk.Wpf.Extensions;
using Plugin.Sdk.Wpf.Helpers;
using Plugin.Sdk.Wpf.Interfaces;
using Resto.Front.Api.UI;

namespace Plugin.App.Services;

/// <inheritdoc />
public class ViewService : IViewService
{
    private readonly IDialogService _dialogService;
    
    /// <inheritdoc />
    public ViewService(
        IDialogService dialogService)
    {
        _dialogService = dialogService;
    }

    /// <inheritdoc />
    public void ShowKeyboardTestWindow(IViewManager viewManager)
    {
        // Autofac's NamedParameter matches by constructor parameter name, so "viewManager" must
        // match the parameter name in KeyboardTestViewModel's constructor.
        _dialogService.ShowDialog<KeyboardTestViewModel>(
            ProcessAttachingType.Foreground,
            ScreenHelper.GetPrimaryScreen(),
            new NamedParameter("viewManager", viewManager));
    }
}
