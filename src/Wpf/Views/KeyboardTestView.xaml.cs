using System;
using System.Windows.Controls;
using Plugin.App.Wpf.ViewModels;
using ReactiveUI;

namespace Plugin.App.Wpf.Views;

/// <summary>
/// Content of the keyboard test window; it loads the saved values once it is shown.
/// </summary>
public partial class KeyboardTestView : UserControl, IViewFor<KeyboardTestViewModel>
{
    /// <inheritdoc />
    public KeyboardTestView()
    {
        InitializeComponent();
        Loaded += (sender, args) => ViewModel.LoadConfigCommand.Execute().Subscribe();
    }

    /// <inheritdoc />
    public KeyboardTestViewModel ViewModel
    {
        get => (KeyboardTestViewModel)DataContext;
        set => DataContext = value;
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (KeyboardTestViewModel)value;
    }
}
