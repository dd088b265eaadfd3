/*
 * Shows a message in a small centred window with one button that closes it, and plays an alert
 * sound while the form is being constructed.
 */
using System.ComponentModel;
using System.Media;
using System.Reflection;

namespace NotificationApp;

public class NotificationForm : Form
{
    private IContainer? components;
    private System.Windows.Forms.Label lblMessage;
    private System.Windows.Forms.Button btnOk;

    public NotificationForm(string message)
    {
        // InitializeComponent creates lblMessage, so it has to run before the label's text is set.
        InitializeComponent();
        lblMessage.Text = message;
        PlayAlertSound();
    }

    private void PlayAlertSound()
    {
        try
        {
            // The embedded wav is tried first. A missing resource (a null stream) or an exception
            // from loading or playing falls through to the system exclamation sound.
            using var stream = Assembly.GetExecutingAssembly()
                .GetManifestResourceStream("NotificationApp.alert.wav");
            if (stream != null)
            {
                using var player = new SoundPlayer(stream);
                player.Load();
                player.Play();
                return;
            }
        }
        catch
        {
            // Fall back to system sound
        }
        SystemSounds.Exclamation.Play();
    }

    private void btnOk_Click(object? sender, EventArgs e)
    {
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// The label's maximum size of 360 wide and 0 high makes AutoSize wrap long messages at 360
    /// pixels with no limit on height.
    /// </summary>
    private void InitializeComponent()
    {
        StartPosition = FormStartPosition.CenterScreen;
        lblMessage = new System.Windows.Forms.Label();
        btnOk = new System.Windows.Forms.Button();
        SuspendLayout();
        // 
        // lblMessage
        // 
        lblMessage.AutoSize = true;
        lblMessage.Location = new Point(12, 20);
        lblMessage.MaximumSize = new Size(360, 0);
        lblMessage.Name = "lblMessage";
        lblMessage.Size = new Size(46, 17);
        lblMessage.TabIndex = 0;
        lblMessage.Text = "Mesaj";
        // 
        // btnOk
        // 
        btnOk.Location = new Point(150, 100);
        btnOk.Name = "btnOk";
        btnOk.Size = new Size(100, 30);
        btnOk.TabIndex = 1;
        btnOk.Text = "Tamam";
        btnOk.UseVisualStyleBackColor = true;
        btnOk.Click += btnOk_Click;
        // 
        // NotificationForm
        // 
        AutoScaleDimensions = new SizeF(8F, 16F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(400, 150);
        Controls.Add(btnOk);
        Controls.Add(lblMessage);
        Name = "NotificationForm";
        Text = "Uyarı";
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion
}
