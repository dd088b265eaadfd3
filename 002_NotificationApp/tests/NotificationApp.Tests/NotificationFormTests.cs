/*
 * Checks that NotificationForm shows the given message, is disposed after its OK button is
 * clicked, and embeds the alert sound. It also checks that the app, started under mono with a
 * message, is still running after 3 seconds.
 */
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace NotificationApp.Tests;

public class NotificationFormTests
{
    [Fact]
    public void FormShowsTheMessageAndOkClosesIt()
    {
        var form = new NotificationForm("Build 42 finished");
        form.Show();

        Assert.Equal("Build 42 finished", form.Controls["lblMessage"].Text);
        ((Button)form.Controls["btnOk"]).PerformClick();
        Assert.True(form.IsDisposed);
        Assert.NotNull(typeof(NotificationForm).Assembly.GetManifestResourceStream("NotificationApp.alert.wav"));
    }

    [Fact]
    public void ProgramKeepsRunningWhileTheAlertPlays()
    {
        using var app = Process.Start("mono", "NotificationApp.exe \"Build 42 finished\"");
        Thread.Sleep(3000);

        Assert.False(app.HasExited);
        app.Kill();
    }
}
