using System.IO;
using LazyCache;
using LazyCache.Providers;
using Microsoft.Extensions.Caching.Memory;
using Plugin.App.Models;
using Plugin.App.Services.Configs;
using Resto.Front.Api;
using Serilog;
using Xunit;

namespace Plugin.App.Tests;

public class ConfigTests : IPluginIntegrationService
{
    private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    public string GetConfigsDirectoryPath() => _folder;

    private static IAppCache NewCache() => new CachingService(new MemoryCacheProvider(new MemoryCache(new MemoryCacheOptions())));

    [Fact]
    public void DefaultsWithoutFiles()
    {
        Assert.True(new TestSdkConfigurationService(this, NewCache(), Log.Logger).Get().DarkMode);
        var keyboard = new KeyboardConfigurationService(this, NewCache(), Log.Logger).Get();
        Assert.Null(keyboard.IikoInput);
        Assert.Null(keyboard.PhoneNumber);
    }

    [Fact]
    public void SaveIsSeenByNextGetAndByNewService()
    {
        var service = new KeyboardConfigurationService(this, NewCache(), Log.Logger);
        Assert.Null(service.Get().Input);
        service.Save(new KeyboardConfig { Input = "saved" });
        Assert.Equal("saved", service.Get().Input);
        Assert.Equal("saved", new KeyboardConfigurationService(this, NewCache(), Log.Logger).Get().Input);
    }

    [Fact]
    public void BaseFileWhenNoConfigFile()
    {
        File.WriteAllText(Path.Combine(_folder, "base.iiko_sdk_v8_config.xml"),
            "<TestSdkConfig><DarkMode>false</DarkMode></TestSdkConfig>");
        Assert.False(new TestSdkConfigurationService(this, NewCache(), Log.Logger).Get().DarkMode);
    }
}
