using CatNameGenerator.Core.ViewModels;
using CatNameGenerator.Model;
using CatNameGenerator.Service;
using StandIn;
using Xunit;

namespace CatNameGenerator.Tests;

public class JobTests
{
    [Fact]
    public void StartShowsTheAppOpenAdThenPrivacyOnAFirstStartAndMainAfter()
    {
        string folder;
        using (var first = new AppRun())
        {
            folder = first.DataFolder;
            Assert.Contains("screen: UpdateActivity\nad: AppOpenAd shown", first.StartOutput);
            Assert.Contains("screen: PrivacyActivity", first.Run("ad close"));
            first.Run("set IsPrivacyPolicyConfirmed true", "do ContinueCommand");
        }

        using var second = new AppRun(folder);
        Assert.Contains("screen: MainActivity", second.Run("ad close"));
        Assert.DoesNotContain("PrivacyActivity", second.StartOutput + second.Run("screen"));
    }

    [Fact]
    public void PrivacyAsksForApprovalShowsThePolicyAndClearsTheBackStack()
    {
        using var app = new AppRun();
        app.Run("ad close");

        Assert.Contains("toast: Approve the privacy policy to continue", app.Run("do ContinueCommand"));
        Assert.Contains("screen: BrowserActivity\ntitle: Privacy policy\nweb: https://", app.Run("do ShowPrivacyPolicyCommand"));
        Assert.Contains("screen: PrivacyActivity", app.Run("menu home"));

        Assert.Contains("screen: MainActivity", app.Run("set IsPrivacyPolicyConfirmed true", "do ContinueCommand"));
        Assert.True(SettingsService.IsPrivacyConfirmed);
        Assert.Single(Device.Activities);
    }

    [Fact]
    public void MainHasFourPagesWithTitlesAConnectionPopupOfflineAndClosesOnTheSecondBack()
    {
        using var app = new AppRun(privacyConfirmed: true);

        var start = app.Run("offline", "ad close");
        Assert.Contains("title: Random", start);
        Assert.Contains("dialog: No internet connection", start);
        Assert.Contains("page: 1 ListFragment\ntitle: A - Z", app.Run("nav fragment_list"));
        Assert.Contains("page: 2 FavoriteFragment\ntitle: Favorites", app.Run("nav fragment_favorites"));
        Assert.Contains("page: 3 SettingsFragment\ntitle: Settings", app.Run("nav fragment_settings"));
        Assert.Contains("page: 0 GeneratorFragment\ntitle: Random", app.Run("nav fragment_generator"));

        Assert.Contains("toast: Press back again to exit", app.Run("back"));
        Assert.Contains("app closed", app.Run("back"));
    }

    [Fact]
    public void GeneratorGivesNamesOfTheGenderCopiesAndTogglesTheFavorite()
    {
        using var app = AppRun.Main();
        var first = app.Show("Result.Name");
        app.Run("touch back_button");
        Assert.Equal(first, app.Show("Result.Name"));

        app.Run("touch draw_button");
        Assert.Contains(app.Show("Result.Name"), Names.Male);
        Assert.Contains($"clipboard: {first}\ntoast: Name copied to clipboard", app.Run("touch back_button", "do CopyCommand"));

        Assert.Contains("toast: Added to favorites", app.Run("touch favorite_button"));
        Assert.Equal("ic_heart_2", app.Show("FavoriteIcon"));
        Assert.Contains("toast: Deleted from favorites", app.Run("touch favorite_button"));
        Assert.Equal("ic_heart_1", app.Show("FavoriteIcon"));

        app.Run("touch favorite_button", "nav fragment_list", $"chip {first[0]}");
        Assert.Contains(first + "*", app.Show("Results"));
        app.Run("nav fragment_favorites");
        Assert.StartsWith($"[{first}]", app.Show("Favorites"));

        app.Run("nav fragment_generator", "menu action_gender_female");
        Assert.Equal("Female", app.Show("SelectedGender"));
        Assert.Contains(app.Show("Result.Name"), Names.Female);
        Assert.Equal("ic_heart_1", app.Show("FavoriteIcon"));
        Assert.Contains("action_gender_male", app.Run("menu"));

        var name = app.Show("Result.Name");
        app.Run("nav fragment_favorites", "do AddCommand", $"set Name {name}", "set SelectedGender Genders[0]", "do SaveCommand", "nav fragment_generator");
        Assert.Contains("toast: Added to favorites", app.Run("touch favorite_button"));
        app.Run("nav fragment_favorites");
        Assert.StartsWith($"[{name}, {name},", app.Show("Favorites"));
    }

    [Fact]
    public void GeneratorSaysSoWhenEveryNameIsAFavorite()
    {
        using var app = AppRun.Main();
        app.Run("nav fragment_list");
        for (var i = 0; i <= Names.Male.Count; i++)
            if (i != 30)
                app.Run($"do Results[{i}].FavoriteCommand");

        app.Run("nav fragment_generator");
        Assert.Contains("toast: No more names", app.Run("touch draw_button"));
    }

    [Fact]
    public void ListShowsSortedNamesWithAdsLetterChipsAndActions()
    {
        using var app = AppRun.Main();
        app.Run("nav fragment_list");
        var results = ((ListViewModel)Device.Top.ContentView.Descendants().OfType<AndroidX.ViewPager.Widget.ViewPager>().Single().Pages
            .OfType<Droid.Views.ListFragment>().Single().ViewModel).Results;

        Assert.Equal(Names.Male.Count + 1, results.Count);
        Assert.IsType<AdModel>(results[30]);
        Assert.Equal(Names.Male.OrderBy(n => n, StringComparer.Ordinal).Take(30), results.Take(30).Select(r => r.Name));

        app.Run("chip B");
        Assert.Equal("[Bandit, Baxter, Bear, Buster] (4)", app.Show("Results"));
        app.Run("chip U");
        Assert.Equal("[Ulysses] (1)", app.Show("Results"));
        Assert.Contains("no chip E", app.Run("chip E"));

        app.Run("chip U", "menu action_gender_female");
        Assert.Contains("no chip U", app.Run("chip U"));
        app.Run("chip B");
        Assert.Equal("[Bella, Belle] (2)", app.Show("Results"));
        Assert.Contains("clipboard: Belle", app.Run("do Results[1].CopyCommand"));
        Assert.Contains("toast: Added to favorites", app.Run("do Results[1].FavoriteCommand"));
        Assert.Equal("[Bella, Belle*] (2)", app.Show("Results"));

        app.Run("nav fragment_favorites", "do AddCommand", "set Name Cleo", "set SelectedGender Genders[1]", "do SaveCommand", "nav fragment_list", "chip B");
        Assert.Contains("Cleo*", app.Show("Results"));
        app.Run("chip B", "nav fragment_favorites", "do Favorites[0].DeleteCommand", "nav fragment_list", "chip B");
        Assert.Contains("Cleo,", app.Show("Results"));
    }

    [Fact]
    public void FavoritesAddEditSearchSortDeleteUndoAndCopy()
    {
        using var app = AppRun.Main();
        app.Run("nav fragment_favorites", "do AddCommand", "set Name Tom", "set SelectedGender Genders[0]");
        Assert.Contains("toast: Name has been added", app.Run("do SaveCommand"));
        app.Run("do AddCommand", "set Name Zoe", "set SelectedGender Genders[1]", "do SaveCommand");
        Assert.Equal("[Zoe, Tom] (2)", app.Show("Favorites"));

        Assert.Contains("dialog: Sorting", app.Run("menu action_sort", "dialog 0"));
        app.Run("dialog ok");
        Assert.Equal(SortType.NameAsc, SettingsService.SelectedSortType);
        Assert.Equal("[Tom, Zoe] (2)", app.Show("Favorites"));

        app.Run("chip Female");
        Assert.Equal("[Zoe] (1)", app.Show("Favorites"));
        app.Run("chip Female", "search OM");
        Assert.Equal("[Tom] (1)", app.Show("Favorites"));
        app.Run("search");

        app.Run("do Favorites[0].EditCommand", "set Name Tim");
        Assert.Contains("toast: Name has been updated", app.Run("do SaveCommand"));
        Assert.Equal("[Tim, Zoe] (2)", app.Show("Favorites"));

        Assert.Contains("snackbar: Deleted: Tim [Undo]", app.Run("do Favorites[0].DeleteCommand"));
        Assert.Equal("[Zoe] (1)", app.Show("Favorites"));
        app.Run("snackbar");
        Assert.Equal("[Tim, Zoe] (2)", app.Show("Favorites"));

        Assert.Contains("clipboard: Zoe", app.Run("do Favorites[1].CopyCommand"));
        Assert.Contains("toast: Name has been added", app.Run("do AddCommand", "set Name Max", "do SaveCommand"));
        Assert.Equal("[Max, Tim, Zoe] (3)", app.Show("Favorites"));
        app.Run("do AddCommand", "back");
        Assert.Equal("False", app.Show("IsAddOrEditPanelVisible"));
        Assert.Contains("screen: MainActivity", app.Run("screen"));

        using var restarted = new AppRun(app.DataFolder, privacyConfirmed: true);
        restarted.Run("ad close", "nav fragment_favorites", "do Favorites[0].EditCommand", "set Name Tam", "do SaveCommand");
        Assert.Contains("snackbar: Deleted: Tam [Undo]", restarted.Run("do Favorites[0].DeleteCommand"));
        Assert.Equal("[Tim, Zoe] (2)", restarted.Show("Favorites"));
    }

    [Fact]
    public void SettingsShowThePolicyAboutContactAndRateApp()
    {
        using var app = AppRun.Main();
        app.Run("nav fragment_settings");

        Assert.Contains("screen: BrowserActivity", app.Run("do SelectSettingCommand Settings[0]"));
        app.Run("back");
        Assert.Contains("dialog: Cat Name Generator | Version: 2.1.0 | OK", app.Run("do SelectSettingCommand Settings[1]"));
        app.Run("dialog ok");
        Assert.Contains("intent: android.intent.action.SENDTO mailto: EMAIL=support@mail.example SUBJECT=CAT NAME GENERATOR",
            app.Run("do SelectSettingCommand Settings[2]"));
        Assert.Contains("intent: android.intent.action.VIEW market://details?id=com.example.catnamegenerator",
            app.Run("do SelectSettingCommand RateApp"));

        Device.HandledSchemes.Remove("market");
        Assert.Contains("intent: android.intent.action.VIEW http://play.google.com/store/apps/details?id=com.example.catnamegenerator",
            app.Run("do SelectSettingCommand RateApp"));
    }
}
