/*
 * Holds one checkbox entry: a label, an int standing for an enum member, and a checked state, none
 * of which raise change notifications.
 */
namespace CatNameGenerator.Model;

public class CheckBoxModel
{
    #region Properties
    
    public string Name { get; set; }
    
    public int EnumValue { get; set; }
    
    public bool IsChecked { get; set; }

    #endregion
    
    public CheckBoxModel(string name, int enumValue, bool isChecked = false)
    {
        Name = name;
        EnumValue = enumValue;
        IsChecked = isChecked;
    }
}
