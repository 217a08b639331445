/*
 * Describes one settings entry by its title, icon name and the Setting member it stands for;
 * although it derives from MvxViewModel, its properties raise no change notifications.
 */
using MvvmCross.ViewModels;

namespace CatNameGenerator.Model;

public class SettingsModel: MvxViewModel
{
    public SettingsModel(string title, string icon, Setting setting)
    {
        Title = title;
        Icon = icon;
        Setting = setting;
    }

    public string Title { get; set; }
    
    public string Icon { get; set; }
    
    public Setting Setting { get; set; }
}
