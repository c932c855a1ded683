/*
 * Starts the program: one window, sized to the board, whose content is a new board.
 */
namespace Simon
{
    using System;
    using System.Windows;

    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            new App().Run(new Window { Content = new Simon(), SizeToContent = SizeToContent.WidthAndHeight });
        }
    }
}
