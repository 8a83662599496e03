// Stand-in for the plug-in maker's SDK (Plugin.Sdk): the types and members that the plug-in calls.
using System;
using System.Linq;
using System.Security.Authentication;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Autofac;
using Autofac.Core;
using ReactiveUI;
using Resto.Front.Api;
using Resto.Front.Api.UI;
using Plugin.Sdk.Wpf.Interfaces;
using Plugin.Sdk.Wpf.ViewModels;
using Plugin.Sdk.Wpf.Enums;

namespace Plugin.Sdk.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PrecreationAttribute : Attribute { }
}

namespace Plugin.Sdk.Interfaces
{
    public interface IEventsHandler : IDisposable { }

    public interface IGeneralConstantsService
    {
        string IikoUserPin { get; }
    }
}

namespace Plugin.Sdk.Wpf.Enums
{
    public enum ProcessAttachingType { Foreground }
}

namespace Plugin.Sdk.Wpf.Interfaces
{
    public interface IDialogService
    {
        void ShowDialog<TViewModel>(ProcessAttachingType attachingType, Rect screen, params Parameter[] parameters) where TViewModel : class, IRoutableViewModel;
        void ShowNotification(string title, string text, string buttonCaption);
    }
}

namespace Plugin.Sdk.Wpf.Helpers
{
    public static class ScreenHelper
    {
        public static Rect GetPrimaryScreen() => SystemParameters.WorkArea;
    }
}

namespace Plugin.Sdk.Wpf.ViewModels
{
    public class AppRouterScreen : IScreen
    {
        public RoutingState Router { get; } = new RoutingState();
        public Window View { get; set; }
    }
}

namespace Plugin.Sdk.Wpf.Services
{
    public abstract class ResourceService
    {
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        protected abstract bool IsDarkTheme { get; }

        public void Load()
        {
            Resources["Background"] = new SolidColorBrush(IsDarkTheme ? Colors.Black : Colors.White);
            Resources["Foreground"] = new SolidColorBrush(IsDarkTheme ? Colors.White : Colors.Black);
        }
    }

    public class DialogService : IDialogService
    {
        private readonly ILifetimeScope _scope;
        private readonly ResourceService _resourceService;

        public DialogService(ILifetimeScope scope, ResourceService resourceService)
        {
            _scope = scope;
            _resourceService = resourceService;
        }

        public void ShowDialog<TViewModel>(ProcessAttachingType attachingType, Rect screen, params Parameter[] parameters) where TViewModel : class, IRoutableViewModel
        {
            var window = NewWindow();
            window.Topmost = attachingType == ProcessAttachingType.Foreground;
            window.Left = screen.Left;
            window.Top = screen.Top;
            window.Width = screen.Width;
            window.Height = screen.Height;
            var router = new AppRouterScreen { View = window };
            var viewModel = _scope.Resolve<TViewModel>(parameters.Append(new TypedParameter(typeof(IScreen), router)));
            router.Router.Navigate.Execute(viewModel).Subscribe();
            var view = _scope.Resolve<IViewFor<TViewModel>>();
            view.ViewModel = viewModel;
            window.Content = view;
            window.ShowDialog();
        }

        public void ShowNotification(string title, string text, string buttonCaption)
        {
            var window = NewWindow();
            window.Title = title;
            window.SizeToContent = SizeToContent.WidthAndHeight;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var button = new Button { Content = buttonCaption };
            button.Click += (sender, args) => window.Close();
            window.Content = new StackPanel { Margin = new Thickness(10), Children = { new TextBlock { Text = text }, button } };
            window.ShowDialog();
        }

        private Window NewWindow()
        {
            var window = new Window { Resources = { MergedDictionaries = { _resourceService.Resources } } };
            window.SetResourceReference(Control.BackgroundProperty, "Background");
            window.SetResourceReference(Control.ForegroundProperty, "Foreground");
            return window;
        }
    }
}

namespace Plugin.Sdk.Wpf.Extensions
{
    public static class ViewManagerExtensions
    {
        public static bool CheckAdminPermission(this IViewManager viewManager)
        {
            var pin = viewManager.ShowKeyboard("Пин-код администратора", string.Empty, true);
            try
            {
                return pin != null && PluginContext.Operations.IsAdministrator(PluginContext.Operations.AuthenticateByPin(pin));
            }
            catch (AuthenticationException)
            {
                return false;
            }
        }
    }
}
