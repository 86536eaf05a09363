// Stand-in for the phone's message box (System.Windows.MessageBox on Windows Phone 7), which
// cannot be had off the phone. It prints the caption and the text and reads the answer from
// standard input: "ok" in any case is OK; anything else, or the end of input, is Cancel.
using System;

namespace System.Windows
{
    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None, OK, Cancel }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine(caption);
            Console.WriteLine(messageBoxText);
            Console.Write("ok / cancel: ");
            string answer = Console.ReadLine();
            return string.Equals(answer?.Trim(), "ok", StringComparison.OrdinalIgnoreCase) ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }
}
