// Stand-in for the plug-in maker's SDK (Plugin.Sdk): the types and members that the plug-in calls.
using System;
using System.Windows;
using Autofac.Core;
using ReactiveUI;
using Resto.Front.Api.UI;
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
        void ShowDialog<TViewModel>(ProcessAttachingType attachingType, Rect screen, params Parameter[] parameters) where TViewModel : IRoutableViewModel;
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

        public void Load() { }
    }
}

namespace Plugin.Sdk.Wpf.Extensions
{
    public static class ViewManagerExtensions
    {
        public static bool CheckAdminPermission(this IViewManager viewManager) => throw new NotImplementedException();
    }
}
