/*
 * Picker view with nothing beyond GObject's reset placement.
 */
namespace GalbeVia
{
    public class GPiker : GObject
    {
    }
}
