/*
 * Represents a generated name in a list, with a favourite flag that drives a heart icon and
 * colour. The copy and favourite commands only publish messenger messages carrying this item as
 * sender. The favourite state changes only through SetIsFavorite or the IsFavorite setter.
 */
using System.Drawing;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace CatNameGenerator.Model;

public class NameListModel : BaseNameListModel
{
    private readonly IMvxMessenger _messenger;

    public NameListModel(IMvxMessenger messenger, string name, Gender gender, bool isFavorite) : base(name, gender)
    {
        _messenger = messenger;
        Name = name;
        Gender = gender;
        IsFavorite = isFavorite;
    }

    public override string ToString()
    {
        return Name;
    }

    /// <summary>
    /// IsFavorite notifies only for itself, but HeartIcon and HeartColor are computed from it, so
    /// they are raised here. Setting IsFavorite directly leaves the heart on screen unchanged.
    /// </summary>
    public void SetIsFavorite(bool isFavorite)
    {
        IsFavorite = isFavorite;
        RaisePropertyChanged(nameof(HeartIcon));
        RaisePropertyChanged(nameof(HeartColor));
    }

    #region Properties

    /// <summary>
    /// For example, true gives ic_heart and false gives ic_heart_o.
    /// </summary>
    public string HeartIcon => IsFavorite ? "ic_heart" : "ic_heart_o";

    public Color HeartColor => IsFavorite ? Color.Red : Color.FromArgb(207, 255, 255);

    #endregion

    #region Command

    private IMvxCommand _copyCommand;
    private IMvxCommand _favoriteCommand;
    private bool _isFavorite;

    /// <summary>
    /// Each command is built lazily once and then reused for every binding.
    /// </summary>
    public IMvxCommand CopyCommand => _copyCommand ??= new MvxCommand(() =>
    {
        _messenger.Publish(new CopyNameMessage(this));
    });

    /// <summary>
    /// Does not toggle IsFavorite itself; the flag changes only when SetIsFavorite or the setter is
    /// called.
    /// </summary>
    public IMvxCommand FavoriteCommand => _favoriteCommand ??= new MvxCommand(() =>
    {
        _messenger.Publish(new FavoriteMessage(this));
    });

    public bool IsFavorite
    {
        get => _isFavorite;
        set => SetProperty(ref _isFavorite, value);
    }

    #endregion
}
