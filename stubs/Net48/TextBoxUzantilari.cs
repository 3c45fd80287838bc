// Stand-in: TextBox.PlaceholderText (.NET Core 3.0+), which net48 lacks. The text is kept per box;
// on Windows it is also handed to the native edit control as its cue banner.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace System.Windows.Forms
{
    public static class TextBoxUzantilari
    {
        private static readonly ConditionalWeakTable<TextBox, string> Metinler = new();

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, string lParam);

        private const int EmSetCueBanner = 0x1501;

        extension(TextBox kutu)
        {
            public string PlaceholderText
            {
                get => Metinler.TryGetValue(kutu, out var metin) ? metin : string.Empty;
                set
                {
                    Metinler.Remove(kutu);
                    Metinler.Add(kutu, value ?? string.Empty);
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT && kutu.IsHandleCreated && Type.GetType("Mono.Runtime") == null)
                        SendMessage(kutu.Handle, EmSetCueBanner, IntPtr.Zero, value ?? string.Empty);
                }
            }
        }
    }
}
