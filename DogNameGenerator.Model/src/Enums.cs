/*
 * Enumerations for gender, the settings entries and the sort orders AZ, ZA and created date in
 * either direction.
 */
namespace DogNameGenerator.Model
{
    public enum Gender
    {
        Male,
        Female
    }

    public enum Setting
    {
        Rate,
        PrivacyPolicy,
        About,
        Contact
    }

    public enum SortType
    {
        AZ,
        ZA,
        CreatedDateAscending,
        CreatedDateDescending
    }
}
