/*
 * Supplies fixed plugin constants through IGeneralConstantsService: license module id, user pin,
 * release version and type, project name, and error and log endpoints.
 */
using Plugin.Sdk.Interfaces;

namespace Plugin.App.Services;

/// <inheritdoc />
public sealed class GeneralConstantsService : IGeneralConstantsService
{
    /// <summary>
    /// Also returned by PluginLicenseModuleId, so the const and the property give one value.
    /// </summary>
    public const int PluginLicense = 21016318;
    
    /// <summary>
    /// Also returned by ReleaseVersion.
    /// </summary>
    public const string Version = "0.3.1.10";

    /// <inheritdoc />
    public int PluginLicenseModuleId => PluginLicense;
    
    /// <inheritdoc />
    public string IikoUserPin => "USER_PIN_PLACEHOLDER";

    /// <inheritdoc />
    public string ReleaseVersion => Version;

    /// <inheritdoc />
    public string SentryDsn => "https://SENTRY_KEY_PLACEHOLDER@sentry.vendor.example/19";

    /// <inheritdoc />
    public string ElkUrl => "https://logs.vendor.example";

    /// <inheritdoc />
    public string ProjectName => "iiko-sdk-v8";

    /// <inheritdoc />
    public string ReleaseType => "dev";

    /// <inheritdoc />
    public string AppMetricaToken => string.Empty;
}
