/*
 * A plain name-and-gender model, an AdModel with an empty name and the default Gender (Male, the
 * first member), and a DataModel holding separate male and female name lists.
 */
using MvvmCross.ViewModels;

namespace DogNameGenerator.Model
{
    public class NameModel : MvxNotifyPropertyChanged
    {
        public NameModel()
        {
        }

        public NameModel(string name, Gender gender)
        {
            Name = name;
            Gender = gender;
        }

        public string Name { get; set; }

        public Gender Gender { get; set; }
    }

    public class AdModel : BaseNameListModel
    {
        public AdModel() : base(string.Empty, default)
        {
        }
    }

    public class DataModel
    {
        public List<string> Male { get; set; }

        public List<string> Female { get; set; }
    }
}
