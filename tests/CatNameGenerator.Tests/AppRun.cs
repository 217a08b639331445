using System.Globalization;
using CatNameGenerator.Droid.Common;
using CatNameGenerator.Service;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CatNameGenerator.Tests;

/// <summary>Starts the app the way the host does, in a fresh data folder, and gives the output of
/// the host's commands.</summary>
public sealed class AppRun : IDisposable
{
    private readonly StringWriter _output = new();
    private readonly TextWriter _console = Console.Out, _consoleError = Console.Error;
    private readonly CultureInfo _culture = CultureInfo.CurrentCulture;
    private readonly Host _host = new();

    public AppRun(string dataFolder = null, string culture = "en-US", bool privacyConfirmed = false)
    {
        DataFolder = dataFolder ?? Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("APP_DATA_DIR", DataFolder);
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        Console.SetOut(_output);
        Console.SetError(Errors);
        // A new process would start with these cleared.
        AppOpenAdManager.AppOpenAd = null;
        AppOpenAdManager.IsShowingAd = false;
        InterstitialAdManager.InterstitialAd = null;
        InterstitialAdManager.IsShowingAd = InterstitialAdManager.IsAdLoading = false;
        if (privacyConfirmed)
            SettingsService.IsPrivacyConfirmed = true;
        _host.Start();
        StartOutput = _output.ToString();
    }

    public string DataFolder { get; }

    public string StartOutput { get; }

    public StringWriter Errors { get; } = new();

    public string Run(params string[] commands)
    {
        var start = _output.GetStringBuilder().Length;
        foreach (var command in commands)
            _host.Run(command);
        return _output.ToString()[start..];
    }

    /// <summary>The value that the host's show command prints.</summary>
    public string Show(string path) => Run("show " + path).Split(path + " = ").Last().Trim();

    /// <summary>Past the app-open ad, on the Main screen (privacy confirmed).</summary>
    public static AppRun Main(string culture = "en-US")
    {
        var app = new AppRun(culture: culture, privacyConfirmed: true);
        app.Run("ad close");
        return app;
    }

    public void Dispose()
    {
        Console.SetOut(_console);
        Console.SetError(_consoleError);
        CultureInfo.CurrentCulture = _culture;
    }
}
