/*
 * Creates the main window, gives it the first command-line argument as its source path when there
 * is one, then shows it.
 */
using System;
using System.Windows;

namespace PathCreator
{
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            MainWindow window = new MainWindow();

            // 送るメニューなどから渡されたパスを設定
            if (e.Args.Length > 0)
            {
                window.SourceFile = e.Args[0];
            }

            window.Show();
        }
    }
}
