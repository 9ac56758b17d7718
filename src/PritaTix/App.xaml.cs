/*
 * Keeps the command-line arguments in a static array that other code can read, then has WPF open
 * MX780.xaml.
 */
using System;
using System.Linq;
using System.Windows;

namespace PritaTix
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Two empty strings when the program gets no arguments; otherwise replaced by a copy
        /// holding exactly the arguments given.
        /// </summary>
        public static string[] Args = { "", "" };

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            if (e.Args.Count() > 0)
            {
                Args = new string[e.Args.Count()];

                for (int i = 0; i < e.Args.Count(); i++)
                {
                    Args[i] = e.Args[i];
                }


            }

            Current.StartupUri = new Uri("MX780.xaml",
                 UriKind.RelativeOrAbsolute);


        }
    }
}
