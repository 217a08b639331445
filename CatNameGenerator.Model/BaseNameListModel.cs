/*
 * The base of the rows in the A-Z list: a name with its gender, as NameModel holds it.
 */
namespace CatNameGenerator.Model;

public class BaseNameListModel : NameModel
{
    public BaseNameListModel() { }

    public BaseNameListModel(string name, Gender gender) : base(name, gender) { }
}
