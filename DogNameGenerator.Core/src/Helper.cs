using MvvmCross.ViewModels;

namespace DogNameGenerator.Core
{
    public static class Helper
    {
        // The first letters of the names in both name files, Polish letters in their alphabet places.
        public static List<string> Alphabet { get; } =
        [
            "A", "Ą", "B", "C", "Ć", "D", "E", "Ę", "F", "G", "H", "I", "J", "K", "L", "Ł", "M", "N", "Ń",
            "O", "Ó", "P", "Q", "R", "S", "Ś", "T", "U", "V", "W", "X", "Y", "Z", "Ź", "Ż"
        ];
    }

    public static class Constants
    {
        public static MvxBundle ClearBackStackBundle => new(new Dictionary<string, string> { { "ClearBackStack", "True" } });
    }
}
