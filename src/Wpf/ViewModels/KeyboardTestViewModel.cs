/*
 * View model for a window that edits the keyboard test strings and the dark-mode flag.
 * LoadConfigCommand copies both stored configurations into reactive properties on the main thread.
 * SaveConfigCommand checks admin permission in a background task; if it is granted, it saves both
 * configurations from the current property values and closes the window, and otherwise it shows an
 * error notification. Exceptions from either command are logged. Closing and dispatching depend on
 * the host screen being an AppRouterScreen.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Resto.Front.Api.UI;
using Serilog;
using Plugin.App.Models;
using Plugin.Sdk.Services;
using Plugin.Sdk.Wpf.Extensions;
using Plugin.Sdk.Wpf.Interfaces;
using Plugin.Sdk.Wpf.ViewModels;
using System.Reactive.Disposables;
using Autofac;

namespace Plugin.App.Wpf.ViewModels;

public partial class KeyboardTestViewModel : ReactiveObject, IRoutableViewModel
{
    /// <summary>
    /// Holds the two exception-logging subscriptions made in the constructor.
    /// </summary>
    private readonly CompositeDisposable _disposables;
    
    private readonly ILogger _logger;
    private readonly BaseConfigurationService<KeyboardConfig> _configurationService;
    private readonly BaseConfigurationService<TestSdkConfig> _pluginConfigService;
    private readonly IDialogService _dialogService;
    
    /// <summary>
    /// Last loaded configs; saving builds new instances from the properties rather than editing
    /// these.
    /// </summary>
    private KeyboardConfig _config;
    private TestSdkConfig _pluginConfig;
    /// <summary>
    /// Loaded from and saved to KeyboardConfig.IikoInput.
    /// </summary>
    [Reactive] public partial string IikoInput1 { get; set; }
    [Reactive] public partial string IikoInputPassword { get; set; }
    [Reactive] public partial string IikoInputLimited { get; set; }
    [Reactive] public partial string IikoInputPincode { get; set; }
    [Reactive] public partial string IikoInputDate { get; set; }
    [Reactive] public partial string IikoInputPhoneNumber { get; set; }
    [Reactive] public partial string Input { get; set; }
    [Reactive] public partial string Password { get; set; }
    [Reactive] public partial string Limited { get; set; }
    [Reactive] public partial string Pincode { get; set; }
    [Reactive] public partial string Date { get; set; }
    [Reactive] public partial string PhoneNumber { get; set; }
    /// <summary>
    /// Stored in TestSdkConfig, not KeyboardConfig.
    /// </summary>
    [Reactive] public partial bool DarkMode { get; set; }

    /// <summary>
    /// The host screen must be an AppRouterScreen; for any other host the cast yields null and this
    /// throws.
    /// </summary>
    public System.Windows.Threading.Dispatcher Dispatcher => (HostScreen as AppRouterScreen).View.Dispatcher;

    public string UrlPathSegment => "KeyboardTestView";

    public IScreen HostScreen { get; }

    public IViewManager ViewManager { get; }

    public ReactiveCommand<Unit, Unit> LoadConfigCommand { get; }

    public ReactiveCommand<Unit, Unit> SaveConfigCommand { get; }

    /// <summary>
    /// Closes the host view without saving anything.
    /// </summary>
    public ReactiveCommand<Unit, Unit> CloseCommand => ReactiveCommand.Create(() =>
        (HostScreen as AppRouterScreen).View.Close());
    
    /// <inheritdoc />
    public KeyboardTestViewModel(
        ILogger logger,
        BaseConfigurationService<KeyboardConfig> configurationService,
        BaseConfigurationService<TestSdkConfig> pluginConfigService,
        IScreen screen,
        IViewManager viewManager,
        IDialogService dialogService)
    {
        HostScreen = screen;
        _configurationService = configurationService;
        _pluginConfigService = pluginConfigService;
        ViewManager = viewManager;
        _dialogService = dialogService;
        _logger = logger;
        
        LoadConfigCommand = ReactiveCommand.CreateFromObservable(LoadConfig);
        SaveConfigCommand = ReactiveCommand.CreateFromObservable(SaveConfig);

        _disposables = new CompositeDisposable();
        // Subscribing to ThrownExceptions keeps a failed load or save away from ReactiveUI's
        // default exception handler and writes it to the log.
        _disposables.Add(LoadConfigCommand.ThrownExceptions.Subscribe(ex => { _logger.Error(ex, ex.Message); }));
        _disposables.Add(SaveConfigCommand.ThrownExceptions.Subscribe(ex => { _logger.Error(ex, ex.Message); }));
    }

    public IObservable<Unit> LoadConfig()
    {
        // Runs on the main-thread scheduler, so the config reads and property change notifications
        // happen on the UI thread.
        return Observable
            .Start(() =>
            {
                _config = _configurationService.Get();
                IikoInput1 = _config.IikoInput;
                IikoInputPassword = _config.IikoInputPassword;
                IikoInputLimited = _config.IikoInputLimited;
                IikoInputPincode = _config.IikoInputPincode;
                IikoInputDate = _config.IikoInputDate;
                IikoInputPhoneNumber = _config.IikoInputPhoneNumber;
                Input = _config.Input;
                Password = _config.Password;
                Limited = _config.Limited;
                Pincode = _config.Pincode;
                Date = _config.Date;
                PhoneNumber = _config.PhoneNumber;
                
                _pluginConfig = _pluginConfigService.Get();
                DarkMode = _pluginConfig.DarkMode;
            }, RxApp.MainThreadScheduler);
    }

    public IObservable<Unit> SaveConfig()
    {
        // The body runs in a thread-pool task, so any work that touches the window goes through
        // Dispatcher.Invoke.
        return Observable
            .StartAsync(() => Task.Factory.StartNew(() =>
            {
                // Nothing is saved unless this check passes.
                if (ViewManager.CheckAdminPermission())
                {
                    // Built from the current property values, so edits made since loading are
                    // written.
                    _configurationService.Save(new KeyboardConfig{
                        IikoInput = IikoInput1,
                        IikoInputPassword = IikoInputPassword,
                        IikoInputLimited = IikoInputLimited,
                        IikoInputPincode = IikoInputPincode,
                        IikoInputDate = IikoInputDate,
                        IikoInputPhoneNumber = IikoInputPhoneNumber,
                        Input = Input,
                        Password = Password,
                        Limited = Limited,
                        Pincode = Pincode,
                        Date = Date,
                        PhoneNumber = PhoneNumber
                    });
                    _pluginConfigService.Save(new TestSdkConfig{
                        DarkMode = DarkMode
                    });
                    // WPF windows can only be closed on their own dispatcher thread.
                    Dispatcher.Invoke(() =>
                    {
                        (HostScreen as AppRouterScreen).View.Close();
                    });
                }
                else
                {
                    // The window stays open with the user's edits, so saving can be tried again.
                    Dispatcher.Invoke(() =>
                    {
                        _dialogService.ShowNotification(
                            "Ошибка",
                            "Для сохранения данных необходимо использовать пин код пользователя с правами администратора.",
                            "Назад");
                    });
                }
                
            }), RxApp.MainThreadScheduler);
    }
}
