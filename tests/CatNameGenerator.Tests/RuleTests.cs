using Android.OS;
using CatNameGenerator.Droid;
using CatNameGenerator.Droid.Services;
using CatNameGenerator.Model;
using CatNameGenerator.Service;
using Firebase.Crashlytics;
using Serilog.Events;
using Serilog.Parsing;
using SQLite;
using Xunit;

namespace CatNameGenerator.Tests;

public class RuleTests
{
    [Fact]
    public void FavoritesSortByEachSortChoice()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        using (var db = new SQLiteConnection(Path.Combine(folder, "catnames_e97d98ce4f30.sqlite"), storeDateTimeAsTicks: true))
        {
            db.CreateTable<FavoriteEntity>();
            foreach (var (name, days) in new[] { ("Bella", 3), ("Ace", 1), ("Coco", 2) })
                db.Insert(new FavoriteEntity(new NameModel(name, Gender.Female)) { Date = DateTime.UtcNow.AddDays(-days) });
        }
        using var app = new AppRun(folder, privacyConfirmed: true);
        app.Run("ad close", "nav fragment_favorites");
        Assert.Equal("[Ace, Coco, Bella] (3)", app.Show("Favorites"));

        foreach (var (choice, order) in new[] { (0, "Ace, Bella, Coco"), (1, "Coco, Bella, Ace"), (2, "Bella, Coco, Ace"), (3, "Ace, Coco, Bella") })
        {
            app.Run("menu action_sort", $"dialog {choice}", "dialog ok");
            Assert.Equal((SortType)choice, SettingsService.SelectedSortType);
            Assert.Equal($"[{order}] (3)", app.Show("Favorites"));
        }
    }

    [Fact]
    public void ViewModelCacheHandsBackOnlyToTheLastBundleAndOnlyOnce()
    {
        var cache = new OverrideSingleViewModelCache();
        var viewModel = new NameModel();
        var saved = new Bundle();

        cache.Cache(viewModel, saved);
        Assert.Null(cache.GetAndClear(new Bundle()));
        Assert.Null(cache.GetAndClear(saved));

        cache.Cache(viewModel, saved);
        cache.Cache(new NameModel(), new Bundle());
        Assert.Null(cache.GetAndClear(saved));

        cache.Cache(viewModel, saved);
        Assert.Same(viewModel, cache.GetAndClear(saved));
        Assert.Null(cache.GetAndClear(saved));
    }

    [Fact]
    public void CrashlyticsLoggerDropsVerboseAndRecordsTheExceptionsOfErrors()
    {
        var crashlytics = FirebaseCrashlytics.Instance;
        var (logs, exceptions) = (crashlytics.Logs.Count, crashlytics.Exceptions.Count);
        var sink = new CrashlyticsLogger(null);
        LogEvent Event(LogEventLevel level, Exception exception = null) => new(DateTimeOffset.Now, level, exception,
            new MessageTemplateParser().Parse("Saved {Count} names"), new[] { new LogEventProperty("Count", new ScalarValue(3)) });

        sink.Emit(Event(LogEventLevel.Verbose));
        sink.Emit(Event(LogEventLevel.Warning, new InvalidOperationException("kept out")));
        sink.Emit(Event(LogEventLevel.Error, new InvalidOperationException("recorded")));

        Assert.Equal(new[] { "WARNING: Saved 3 names", "ERROR: Saved 3 names" }, crashlytics.Logs.Skip(logs));
        Assert.Equal("recorded", Assert.Single(crashlytics.Exceptions.Skip(exceptions)).Message);
    }
}
