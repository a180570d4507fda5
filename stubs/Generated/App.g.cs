// Stand-in: on the phone the XAML build writes App.InitializeComponent from App.xaml. This does
// what App.xaml declares: a PhoneApplicationService whose four lifetime events call App's handlers.
using Microsoft.Phone.Shell;

namespace BudgetBox.Mobile.UI
{
    public partial class App
    {
        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;

            PhoneApplicationService service = new PhoneApplicationService();
            service.Launching += Application_Launching;
            service.Closing += Application_Closing;
            service.Activated += Application_Activated;
            service.Deactivated += Application_Deactivated;
        }
    }
}
