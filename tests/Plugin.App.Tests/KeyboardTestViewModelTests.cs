using System.IO;
using System.Reactive.Linq;
using System.Threading.Tasks;
using FrontHost;
using Plugin.App.Models;
using Plugin.App.Services.Configs;
using Plugin.App.Wpf.ViewModels;
using Serilog;
using Xunit;

namespace Plugin.App.Tests;

// SaveConfigCommand is not tested here: its task refers to Dispatcher.Invoke(Action), which Mono's
// WindowsBase lacks, so Mono rejects the whole task before the PIN check or either save.
public class KeyboardTestViewModelTests
{
    [Fact]
    public async Task LoadShowsBothConfigs()
    {
        var host = new Host { ConfigsFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) };
        var keyboard = new KeyboardConfigurationService(host, ConfigTests.NewCache(), Log.Logger);
        keyboard.Save(new KeyboardConfig { IikoInput = "first", PhoneNumber = "last" });
        var viewModel = new KeyboardTestViewModel(Log.Logger, keyboard,
            new TestSdkConfigurationService(host, ConfigTests.NewCache(), Log.Logger), null, host, null);
        await viewModel.LoadConfigCommand.Execute();
        Assert.Equal("first", viewModel.IikoInput1);
        Assert.Equal("last", viewModel.PhoneNumber);
        Assert.True(viewModel.DarkMode);
    }
}
