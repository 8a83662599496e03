using System;
using System.IO;
using Autofac;
using LazyCache;
using Plugin.App.EventHandlers;
using Plugin.App.Interfaces;
using Plugin.App.Models;
using Plugin.App.Services;
using Plugin.App.Services.Configs;
using Plugin.App.Wpf.ViewModels;
using Plugin.App.Wpf.Views;
using Plugin.Sdk.Attributes;
using Plugin.Sdk.Interfaces;
using Plugin.Sdk.Services;
using Plugin.Sdk.Wpf.Interfaces;
using Plugin.Sdk.Wpf.Services;
using ReactiveUI;
using Resto.Front.Api;
using Serilog;

namespace Plugin.App;

/// <summary>
/// Entry point that the host constructs once PluginContext is set; it builds the services, creates
/// the [Precreation] handlers and adds the plugins-menu button.
/// </summary>
public sealed class TestSdkPlugin : IFrontPlugin
{
    private readonly IContainer _container;
    private readonly IDisposable _button;

    /// <inheritdoc />
    public TestSdkPlugin()
    {
        var builder = new ContainerBuilder();
        builder.RegisterInstance(PluginContext.Operations);
        builder.RegisterInstance(PluginContext.Notifications);
        builder.RegisterInstance(PluginContext.Integration);
        builder.RegisterType<CachingService>().As<IAppCache>().SingleInstance();
        builder.RegisterInstance<ILogger>(new LoggerConfiguration()
            .WriteTo.File(Path.Combine(PluginContext.Integration.GetConfigsDirectoryPath(), "plugin.log"))
            .CreateLogger());
        builder.RegisterType<GeneralConstantsService>().As<IGeneralConstantsService>();
        // The plug-in acts in the host as the user of this PIN; an unknown PIN fails the start.
        builder.Register(c => c.Resolve<IOperationService>().AuthenticateByPin(c.Resolve<IGeneralConstantsService>().IikoUserPin));
        builder.RegisterType<KeyboardConfigurationService>().As<BaseConfigurationService<KeyboardConfig>>();
        builder.RegisterType<TestSdkConfigurationService>().As<BaseConfigurationService<TestSdkConfig>>();
        // Types that hold WPF parts are registered through lambdas, so they load only when resolved.
        builder.Register<ResourceService>(c => new ExampleResourceService(c.Resolve<BaseConfigurationService<TestSdkConfig>>()));
        builder.Register<IDialogService>(c => new DialogService(c.Resolve<ILifetimeScope>(), c.Resolve<ResourceService>()));
        builder.RegisterType<ViewService>().As<IViewService>();
        builder.RegisterType<KeyboardTestViewModel>();
        builder.Register<IViewFor<KeyboardTestViewModel>>(c => new KeyboardTestView());
        var handler = builder.RegisterType<AddAndDeleteDiscountHandler>().As<IEventsHandler>();
        // [Precreation] handlers are created with the container, so they subscribe before any event.
        if (typeof(AddAndDeleteDiscountHandler).IsDefined(typeof(PrecreationAttribute), false))
            handler.AutoActivate();
        _container = builder.Build();

        _button = PluginContext.Integration.AddButtonToPluginsMenu("Тест клавиатуры",
            viewManager => _container.Resolve<IViewService>().ShowKeyboardTestWindow(viewManager));
    }

    /// <inheritdoc />
    public void Dispose()
    {
        _button.Dispose();
        _container.Dispose();
    }
}
