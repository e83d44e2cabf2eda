using Android.Runtime;

namespace DogNameGenerator.Droid
{
    public class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant
    {
    }
}
