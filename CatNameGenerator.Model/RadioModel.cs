/*
 * Represents one radio choice that carries either an int or a string payload, with a selection
 * flag that notifies bound views when it changes.
 */
using MvvmCross.ViewModels;

namespace CatNameGenerator.Model;

public class RadioModel : MvxViewModel
{
    public RadioModel() { }
    
    public RadioModel(string name, int value, bool isSelected = false)
    {
        Name = name;
        Value = value;
        IsSelected = isSelected;
    }
    
    /// <summary>
    /// Sets StringValue instead of Value, so Value stays 0 here, just as the int constructor leaves
    /// StringValue null.
    /// </summary>
    public RadioModel(string name, string value, bool isSelected = false)
    {
        Name = name;
        StringValue = value;
        IsSelected = isSelected;
    }
    
    public string Name { get; set; }
    
    public int Value { get; set; }
    
    public string StringValue { get; set; }
    
    private bool _isSelected;

    public bool IsSelected
    {
        get => _isSelected;
        // SetProperty raises PropertyChanged only when the value really changes; Name and both
        // values raise nothing.
        set => SetProperty(ref _isSelected, value);
    }

    public override string ToString()
    {
        return Name;
    }
}
