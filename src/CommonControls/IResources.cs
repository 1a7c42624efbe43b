/*
 * A contract for looking up a localized display string by its key.
 */
namespace CommonControls
{
    public interface IResources
    {
        string GetLocalizedValue(string key);
    }
}
