/*
 * Wraps a stored favourite for a list row. It copies Name and Gender from the entity once, at
 * construction, and derives an icon name and a colour from Gender. Its commands change nothing
 * themselves: they only publish messenger messages with this item as sender. Name and Gender are
 * plain properties, so later edits reach neither the entity nor bound views.
 */
using System.Drawing;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace CatNameGenerator.Model;

public class FavoriteModel : MvxViewModel
{
    public FavoriteEntity Entity { get; set; }

    public FavoriteModel(IMvxMessenger messenger, FavoriteEntity entity)
    {
        _messenger = messenger;
        Entity = entity;
        Name = entity.Name;
        Gender = entity.Gender;
    }

    #region Properties

    public string Name { get; set; }

    public Gender Gender { get; set; }

    /// <summary>
    /// Lowercases the enum name, so Gender.Female gives ic_female.
    /// </summary>
    public string GenderIcon => $"ic_{Gender.ToString().ToLower()}";

    /// <summary>
    /// Male gets one fixed colour, and every other value gets the second.
    /// </summary>
    public Color IconColor => Gender == Gender.Male ? Color.FromArgb(173, 216, 230) : Color.FromArgb(255, 182, 193);

    #endregion

    #region Command

    private IMvxCommand _copyCommand;
    private readonly IMvxMessenger _messenger;
    private IMvxCommand _deleteCommand;
    private IMvxCommand _editCommand;

    /// <summary>
    /// Each command is created on first access and then reused, so bindings always see the same
    /// instance.
    /// </summary>
    public IMvxCommand CopyCommand => _copyCommand ??= new MvxCommand(() =>
    {
        _messenger.Publish(new CopyNameMessage(this));
    });

    public IMvxCommand DeleteCommand => _deleteCommand ??= new MvxCommand(() =>
    {
        // Sends the wrapped entity with IsRemoveFromFavorite set to true.
        _messenger.Publish(new RemoveFavoriteMessage(this, Entity, true));
    });

    public IMvxCommand EditCommand => _editCommand ??= new MvxCommand(() =>
    {
        _messenger.Publish(new EditFavoriteItemMessage(this));
    });

    #endregion

    /// <summary>
    /// GenderIcon and IconColor are computed, and Gender does not notify, so call this after
    /// changing Gender or bound views keep the old icon and colour.
    /// </summary>
    public void UpdateGenderIcon()
    {
        RaisePropertyChanged(nameof(GenderIcon));
        RaisePropertyChanged(nameof(IconColor));
    }
}
