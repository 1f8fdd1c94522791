/*
 * Starts a WPF application whose titled window shows a TranslationControl, on an STA thread.
 */
using System;
using System.Windows;

namespace Translation.Example
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            new Application().Run(new Window { Title = "Translation", Content = new TranslationControl() });
        }
    }
}
