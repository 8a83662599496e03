/*
 * Binds TestSdkConfig to the base configuration service by naming its base and working XML files
 * and by supplying a default where dark mode is on.
 */
using LazyCache;
using Plugin.App.Models;
using Plugin.Sdk.Services;
using Resto.Front.Api;
using Serilog;

namespace Plugin.App.Services.Configs;

public sealed class TestSdkConfigurationService : BaseConfigurationService<TestSdkConfig>
{
    /// <inheritdoc />
    public TestSdkConfigurationService(
        IPluginIntegrationService integrationService, 
        IAppCache appCache, 
        ILogger logger) : base(integrationService, appCache, logger)
    {
    }

    /// <inheritdoc />
    protected override string BaseConfigFileName => "base.iiko_sdk_v8_config.xml";

    /// <inheritdoc />
    protected override string ConfigFileName => "iiko_sdk_v8_config.xml";

    /// <inheritdoc />
    protected override TestSdkConfig GetDefaultConfig()
    {
        // DarkMode is set explicitly because a new bool would otherwise default to false.
        return new TestSdkConfig(){ DarkMode = true};
    }
}
