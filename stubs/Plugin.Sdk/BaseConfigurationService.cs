// Stand-in for the plug-in maker's SDK (Plugin.Sdk): settings kept as XML files in the host's configs folder.
using System.IO;
using System.Xml.Serialization;
using LazyCache;
using Resto.Front.Api;
using Serilog;

namespace Plugin.Sdk.Services;

public abstract class BaseConfigurationService<T> where T : class
{
    private readonly IPluginIntegrationService _integrationService;
    private readonly IAppCache _appCache;
    private readonly ILogger _logger;

    protected BaseConfigurationService(IPluginIntegrationService integrationService, IAppCache appCache, ILogger logger)
    {
        _integrationService = integrationService;
        _appCache = appCache;
        _logger = logger;
    }

    protected abstract string BaseConfigFileName { get; }
    protected abstract string ConfigFileName { get; }
    protected abstract T GetDefaultConfig();

    public T Get() => _appCache.GetOrAdd(PathOf(ConfigFileName),
        () => Read(ConfigFileName) ?? Read(BaseConfigFileName) ?? GetDefaultConfig());

    public void Save(T config)
    {
        using (var stream = File.Create(PathOf(ConfigFileName)))
            new XmlSerializer(typeof(T)).Serialize(stream, config);
        _appCache.Add(PathOf(ConfigFileName), config);
        _logger.Information("Saved {Path}", PathOf(ConfigFileName));
    }

    private string PathOf(string fileName) => Path.Combine(_integrationService.GetConfigsDirectoryPath(), fileName);

    private T Read(string fileName)
    {
        if (!File.Exists(PathOf(fileName)))
            return null;
        using var stream = File.OpenRead(PathOf(fileName));
        return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
    }
}
