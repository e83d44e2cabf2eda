/*
 * Derives from NameModel without adding members; both constructors pass their arguments unchanged
 * to the base.
 */
using SQLite;

namespace DogNameGenerator.Model
{
    public class BaseNameListModel : NameModel
    {
        public BaseNameListModel() : base()
        {
        }

        public BaseNameListModel(string name, Gender gender) : base(name, gender)
        {
        }

    }
}
