/*
 * Small view data for option lists: a radio choice with a name, an integer value and a selection,
 * a check box with a name and a state, and a settings row tying a title and an icon to a Setting.
 */
namespace DogNameGenerator.Model
{
    public class RadioModel(string name, int value, bool isSelected)
    {
        public string Name { get; } = name;

        public int Value { get; } = value;

        public bool IsSelected { get; set; } = isSelected;
    }

    public class CheckBoxModel
    {
        public string Name { get; set; }

        public bool IsChecked { get; set; }
    }

    public class SettingsModel(string title, string icon, Setting setting)
    {
        public string Title { get; } = title;

        public string Icon { get; } = icon;

        public Setting Setting { get; } = setting;
    }
}
