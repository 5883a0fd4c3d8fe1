/*
 * Exposes the generated Android resource constants under the app namespace through inheritance.
 */
namespace RalteBex
{
    public class Resource : global::_Microsoft.Android.Resource.Designer.ResourceConstant
    {
        public Resource() { }
    }

}
