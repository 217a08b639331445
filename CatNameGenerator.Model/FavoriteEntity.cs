/*
 * Maps a saved favourite to the SQLite table named Favorite; it is built either from a NameModel
 * or, through the empty constructor, by SQLite-net when reading rows.
 */
using SQLite;

namespace CatNameGenerator.Model;

[Table("Favorite")]
public class FavoriteEntity
{
    public FavoriteEntity(NameModel model)
    {
        // The time of creation is stored in UTC, not local time.
        Date = DateTime.UtcNow;
        Name = model.Name;
        Gender = model.Gender;
    }
    
    public FavoriteEntity() { }
    
    [AutoIncrement, PrimaryKey]
    public Guid Id { get; set; }
    
    public string Name { get; set; }
    
    public DateTime Date { get; set; }
    
    public Gender Gender { get; set; }
}
