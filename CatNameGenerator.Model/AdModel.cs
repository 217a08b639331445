/*
 * Each AdModel gets a new random Guid when created, so otherwise alike entries stay
 * distinguishable.
 */
namespace CatNameGenerator.Model;

public class AdModel : BaseNameListModel
{
    public AdModel()
    {
        Uuid = Guid.NewGuid();
    }

    public Guid Uuid { get; set; }
}
