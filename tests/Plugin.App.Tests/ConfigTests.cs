/*
 * Checks the two configuration services on a Host whose configs folder is a new random temp
 * directory, so each test starts with no files and never sees another test's files. Each service
 * gets its own cache from NewCache, so a value can pass between two services only through that
 * folder.
 */
using System.IO;
using FrontHost;
using LazyCache;
using LazyCache.Providers;
using Microsoft.Extensions.Caching.Memory;
using Plugin.App.Models;
using Plugin.App.Services.Configs;
using Serilog;
using Xunit;

namespace Plugin.App.Tests;

public class ConfigTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so each test gets its own folder, which
    /// GetConfigsDirectoryPath creates when it is first asked for.
    /// </summary>
    private readonly Host _host = new() { ConfigsFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) };

    internal static IAppCache NewCache() => new CachingService(new MemoryCacheProvider(new MemoryCache(new MemoryCacheOptions())));

    [Fact]
    public void DefaultsWithoutFiles()
    {
        Assert.True(new TestSdkConfigurationService(_host, NewCache(), Log.Logger).Get().DarkMode);
        var keyboard = new KeyboardConfigurationService(_host, NewCache(), Log.Logger).Get();
        Assert.Null(keyboard.IikoInput);
        Assert.Null(keyboard.PhoneNumber);
    }

    [Fact]
    public void SaveIsSeenByNextGetAndByNewService()
    {
        var service = new KeyboardConfigurationService(_host, NewCache(), Log.Logger);
        Assert.Null(service.Get().Input);
        service.Save(new KeyboardConfig { Input = "saved" });
        Assert.Equal("saved", service.Get().Input);
        // This service starts with an empty cache, so it can only see "saved" through the file
        // that Save wrote.
        Assert.Equal("saved", new KeyboardConfigurationService(_host, NewCache(), Log.Logger).Get().Input);
    }

    [Fact]
    public void BaseFileWhenNoConfigFile()
    {
        File.WriteAllText(Path.Combine(_host.GetConfigsDirectoryPath(), "base.iiko_sdk_v8_config.xml"),
            "<TestSdkConfig><DarkMode>false</DarkMode></TestSdkConfig>");
        // Only the base file exists here, and the test expects its false instead of the true
        // returned from an empty folder.
        Assert.False(new TestSdkConfigurationService(_host, NewCache(), Log.Logger).Get().DarkMode);
    }
}
