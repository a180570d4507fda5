// Stand-in: the phone's application model that App.xaml.cs uses (System.Windows.Application, the
// root frame, PhoneApplicationService and their event arguments). There is no screen here: the
// frame shows nothing, and the host (example/) raises the lifetime events.
using System;
using System.IO;
using Microsoft.Phone.Controls;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
            Host = new SilverlightHost();
        }

        public static Application Current { get; private set; }
        public SilverlightHost Host { get; private set; }
        public object RootVisual { get; set; }

        /// <summary>
        /// A resource of the app package is a file below the app's folder; null when there is none.
        /// </summary>
        public static Stream GetResourceStream(Uri uri)
        {
            string path = Path.Combine(AppContext.BaseDirectory, uri.OriginalString.TrimStart('/'));
            return File.Exists(path) ? File.OpenRead(path) : null;
        }

        /// <summary>
        /// Parsing XAML into objects is the phone's renderer's work, which is not rebuilt here.
        /// </summary>
        public static void LoadComponent(object component, Uri uri)
        {
            throw new NotSupportedException("XAML is loaded on the phone only: " + uri);
        }
    }

    public class SilverlightHost
    {
        public SilverlightHost()
        {
            Settings = new Settings();
        }

        public Settings Settings { get; private set; }
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame
    {
        public event EventHandler<System.Windows.Navigation.NavigationEventArgs> Navigated;
        public event EventHandler<System.Windows.Navigation.NavigationFailedEventArgs> NavigationFailed;
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;

        /// <summary>
        /// The phone raises this when the app starts fresh; here the host calls it.
        /// </summary>
        public void RaiseLaunching()
        {
            if (Launching != null)
            {
                Launching(this, new LaunchingEventArgs());
            }
        }
    }
}
