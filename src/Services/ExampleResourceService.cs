/*
 * A resource service whose dark-theme choice comes from the DarkMode flag of TestSdkConfig, read
 * through the configuration service on each access.
 */
using Plugin.App.Models;
using Plugin.Sdk.Services;
using Plugin.Sdk.Wpf.Services;

namespace Plugin.App.Services;

public class ExampleResourceService : ResourceService
{
    private readonly BaseConfigurationService<TestSdkConfig> _config;
    
    /// <inheritdoc />
    public ExampleResourceService(BaseConfigurationService<TestSdkConfig> config)
    {
        _config = config;
        // The config service is stored before Load, so IsDarkTheme can read it if Load uses it.
        Load();
    }

    /// <inheritdoc />
    protected override bool IsDarkTheme => _config.Get().DarkMode;
}
