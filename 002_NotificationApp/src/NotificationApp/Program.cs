/*
 * Shows the command-line arguments, joined by spaces, in a NotificationForm until it closes.
 */
namespace NotificationApp;

internal static class Program
{
    [STAThread]
    private static void Main(string[] args)
    {
        Application.Run(new NotificationForm(string.Join(" ", args)));
    }
}
