namespace WinSkatt {
    
    
    /// <summary>
    /// App
    /// </summary>
    public partial class App : System.Windows.Application {
        
        public static string[] StartupArgs;
        
        public static System.Windows.SplashScreen splashScreen = null;
        
        private void Main(object sender, System.Windows.StartupEventArgs e)
        {
            splashScreen = new System.Windows.SplashScreen("Resources\\Images\\SplashScreen.png");
            splashScreen.Show(false);
            StartupArgs = e.Args;
        }
        
        public void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            WinSkattMainClass.WinSkattMain.Instance.HandleException(e, "<USERNAME>", "<PASSWORD>", "FenraRex", "2013.5.107");
        }
    }
}
