/*
 * Holds two lists of names, one per gender; both stay null until assigned, since the constructor
 * sets nothing.
 */
namespace CatNameGenerator.Model;

public class DataModel
{
    public DataModel() { }

    public List<string> Male { get; set; }
    
    public List<string> Female { get; set; }
}
