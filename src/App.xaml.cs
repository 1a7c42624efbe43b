/*
 * On startup, builds the main view model from the shared settings and shows its window.
 */
using System.Windows;

namespace AudioMaker
{
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            AudioMakerFactory.CreateAudioMakerViewModelInstance(ApplicationSettings.Instance).Window.Show();
        }
    }
}
