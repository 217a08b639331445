/*
 * Defines the messenger messages that list items publish for copy, favourite, edit, add and remove
 * actions. The first three carry only the sender, so a subscriber can tell which item acted only
 * from Sender.
 */
using MvvmCross.Plugin.Messenger;

namespace CatNameGenerator.Model;

public class CopyNameMessage : MvxMessage
{
    public CopyNameMessage(object sender) : base(sender) { }
}

public class FavoriteMessage : MvxMessage
{
    public FavoriteMessage(object sender) : base(sender) { }
}

public class EditFavoriteItemMessage : MvxMessage
{
    public EditFavoriteItemMessage(object sender) : base(sender) { }
}

public class AddFavoriteMessage : MvxMessage
{
    public AddFavoriteMessage(object sender, FavoriteEntity entity) : base(sender)
    {
        Entity = entity;
    }
    
    public FavoriteEntity Entity { get; set; }
}

public class RemoveFavoriteMessage : MvxMessage
{
    /// <summary>
    /// isRemoveFromFavorite defaults to false; FavoriteModel's delete command passes true.
    /// </summary>
    public RemoveFavoriteMessage(object sender, FavoriteEntity entity, bool isRemoveFromFavorite = false)
        : base(sender)
    {
        Entity = entity;
        IsRemoveFromFavorite = isRemoveFromFavorite;
    }
    
    public FavoriteEntity Entity { get; set; }
    
    public bool IsRemoveFromFavorite { get; set; }
}
