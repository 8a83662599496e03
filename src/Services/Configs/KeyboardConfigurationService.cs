/*
 * Binds KeyboardConfig to the base configuration service by giving it the base and working XML
 * file names and a default instance. The integration service, cache and logger are passed straight
 * to the base class.
 */
using LazyCache;
using Plugin.App.Models;
using Plugin.Sdk.Services;
using Resto.Front.Api;
using Serilog;

namespace Plugin.App.Services.Configs;

public sealed class KeyboardConfigurationService : BaseConfigurationService<KeyboardConfig>
{
    /// <inheritdoc />
    public KeyboardConfigurationService(
        IPluginIntegrationService integrationService, 
        IAppCache appCache, 
        ILogger logger) : base(integrationService, appCache, logger)
    {
    }

    /// <inheritdoc />
    protected override string BaseConfigFileName => "base.keyboard_config.xml";

    /// <inheritdoc />
    protected override string ConfigFileName => "keyboard_config.xml";

    /// <inheritdoc />
    protected override KeyboardConfig GetDefaultConfig()
    {
        // Every string property of this default stays null.
        return new KeyboardConfig();
    }
}
