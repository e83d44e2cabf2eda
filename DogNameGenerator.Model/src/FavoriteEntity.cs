/*
 * A favorite name stored as a SQLite row under a Guid primary key.
 */
using SQLite;

namespace DogNameGenerator.Model
{
    public class FavoriteEntity
    {
        /// <summary>
        /// sqlite-net needs a parameterless constructor to build rows it reads.
        /// </summary>
        public FavoriteEntity()
        {
        }

        /// <summary>
        /// Copies the name and gender, then stamps a new Id and the local time.
        /// </summary>
        public FavoriteEntity(NameModel model)
        {
            Id = Guid.NewGuid();
            Name = model.Name;
            Gender = model.Gender;
            Date = DateTime.Now;
        }

        [PrimaryKey]
        public Guid Id { get; set; }

        public string Name { get; set; }

        public Gender Gender { get; set; }

        public DateTime Date { get; set; }
    }
}
