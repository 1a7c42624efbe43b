using System.Globalization;
using System.Resources;

namespace CommonControls
{
    /// <summary>
    /// The program's localized strings, read from Strings.resx for the current UI culture.
    /// </summary>
    public class Resources : IResources
    {
        private readonly ResourceManager strings = new ResourceManager("AudioMaker.CommonControls.Strings", typeof(Resources).Assembly);

        public static Resources Instance { get; } = new Resources();

        public string GetLocalizedValue(string key)
        {
            return strings.GetString(key, CultureInfo.CurrentUICulture);
        }
    }
}
