/*
 * Holds a name with its gender. The empty constructor sets Name to an empty string, so ToString
 * never returns null from it, and Gender then defaults to Male, the first member.
 */
using MvvmCross.ViewModels;

namespace CatNameGenerator.Model;

public class NameModel : MvxViewModel
{
    public NameModel(string name, Gender gender)
    {
        Name = name;
        Gender = gender;
    }

    public NameModel()
    {
        Name = string.Empty;
    }

    public string Name { get; set; }

    public Gender Gender { get; set; }

    public override string ToString()
    {
        return Name;
    }
}
