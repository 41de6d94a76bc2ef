// Stand-in for the XamlConverterLibrary converter library (no registry serves it), which App loads
// by type and assembly name.
using System.Windows.Data;

namespace Converters;

/// <summary>
/// The parameter is a collection of two items: true gives the second, false the first.
/// </summary>
public class BooleanToObjectConverter : IValueConverter
{
    public object? Convert(object? value, object? parameter)
    {
        return ((CompositeCollection)parameter!).Items[value is true ? 1 : 0];
    }
}
