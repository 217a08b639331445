/*
 * Declares the keys for localised texts, the sort orders, the two genders and the settings
 * entries. SortType shares its member names and the int values 0 to 3 with the first four
 * LanguageKey members, though the two types are separate.
 */
namespace CatNameGenerator.Model;

public enum LanguageKey
{
    NameAsc,

    NameDesc,

    DateAsc,

    DateDesc,

    NameCopiedToClipboard,

    Sorting,

    NameHasBeenAdded,

    Error,

    NameHasBeenUpdated,

    Male,

    Female,

    NoMoreNames,
    
    AddedToFavorites,
    
    DeletedFromFavorites,
    
    ApproveThePrivacyPolicyToContinue,
    
    AppName,
    
    Version,
    
    RateApp,
    
    PrivacyPolicy,
    
    About,
    
    Contact,
    
    Deleted,
    
    Undo,
    
    Random,
    
    Favorite,
    
    Settings,
    
    Loading,
    
    NetworkConnectionError,
    
    NetworkConnectionErrorMessage,
    
    TryAgain
}

public enum SortType
{
    NameAsc,
    
    NameDesc,
    
    DateAsc,
    
    DateDesc
}

/// <summary>
/// SQLite-net stores enum properties by their int value by default, so reordering Male and Female
/// would change what saved favourites mean.
/// </summary>
public enum Gender
{
    Male,
    
    Female
}

public enum Setting
{
    RateApp,
    
    PrivacyPolicy,
    
    About, 
    
    Contact
}
