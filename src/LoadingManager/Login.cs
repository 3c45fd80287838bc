/*
 * A sign-in dialog that checks email and password with a two-step call to GeoApi, stores the
 * session through SessionStore and exposes it as Result. It can also send a password reset email
 * and keep a remembered email and password on disk. A sign-in click first calls
 * SignInWithPasswordAsync, then passes its Data and the confirmation text to LoginAsync. If the
 * server reports a password mismatch, a hidden confirmation panel appears, and the next click
 * needs that field filled in. The remembered file is written after each successful sign-in and
 * read back when the form loads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using GeoShared;

namespace LoadingManager;

public class Login : Form
{
    private IContainer? components = null;
    private Label label1 = null!;
    private Label label2 = null!;
    private TextBox emailTextBox = null!;
    private TextBox passwordTextBox = null!;
    private Button button1 = null!;
    private Button button2 = null!;
    private CheckBox checkBox3 = null!;
    private CheckBox checkBox1 = null!;
    private GroupBox panel1 = null!;
    private Label label3 = null!;
    private Label label4 = null!;
    private TextBox confirmPasswordTextBox = null!;
    private Label label5 = null!;

    /// <summary>
    /// Stays null until a sign-in succeeds. The finally block in BtnSignIn uses it to tell success
    /// from failure.
    /// </summary>
    public LicenseSession? Result { get; private set; }

    public Login() : base()
    {
        Build();
        button1.Click += BtnSignIn;
        button2.Click += BtnResetPwd;
        // Unchecking the box turns masking back on. Form1_Load sets the starting state, so the box
        // and the mask agree from the first show.
        checkBox1.CheckedChanged += (_, _) => passwordTextBox.UseSystemPasswordChar = !checkBox1.Checked;
    }

    /// <summary>
    /// Runs as an async void event handler, so every failure must be caught here, including errors
    /// thrown by the awaited calls.
    /// </summary>
    private async void BtnSignIn(object? sender, EventArgs e)
    {
        var email    = emailTextBox.Text.Trim();
        var password = passwordTextBox.Text;
        // The password is not trimmed, so leading or trailing spaces are sent. The email and
        // confirmation values are trimmed.
        var confirm  = confirmPasswordTextBox.Text.Trim();

        if (email.Length == 0 || password.Length == 0) { MessageBox.Show(this, GeoCeviri.T("Geo.l01")); return; }
        // The confirmation field is only required once panel1 has been revealed by a mismatch
        // reply from an earlier attempt.
        if (panel1.Visible && confirm.Length == 0)
        {
            MessageBox.Show(this, GeoMessages.Tr(GeoMessages.CodePasswordMismatch, null));
            confirmPasswordTextBox.Focus();
            return;
        }

        // Disabling the button blocks a second click from starting another sign-in while the
        // awaits are pending.
        button1.Enabled = false;
        try
        {
            var preLogin = await GeoApi.SignInWithPasswordAsync(email, password);
            if (!preLogin.Ok) { MessageBox.Show(this, GeoMessages.Tr(preLogin.Code, preLogin.Message)); return; }

            // An empty confirm string is passed while the panel is still hidden.
            var res = await GeoApi.LoginAsync(preLogin.Data!, confirm);
            if (!res.Ok)
            {
                if (res.Code == GeoMessages.CodePasswordMismatch)
                {
                    // Revealing the panel is what makes the confirmation check above apply on the
                    // next click.
                    panel1.Visible = true;
                    confirmPasswordTextBox.Focus();
                }
                MessageBox.Show(this, GeoMessages.Tr(res.Code, res.Message));
                return;
            }

            // Saves only after LoginAsync succeeds, so a failed attempt never overwrites the
            // remembered file.
            SaveRemembered();
            var stored = new StoredSession(res.Data!.Email, res.Data.SessionToken);
            SessionStore.Save(stored);
            Result = new LicenseSession(stored, res.Data);
            // Setting DialogResult closes a form shown with ShowDialog, and the caller then reads
            // Result.
            DialogResult = DialogResult.OK;
        }
        catch (Exception ex) { MessageBox.Show(this, GeoCeviri.K("Geo.l04", ex.Message)); }
        finally { if (Result is null) button1.Enabled = true; }
    }

    /// <summary>
    /// Works the same way as sign-in: it validates input, disables its button and catches every
    /// exception. Here the button is always enabled again afterwards.
    /// </summary>
    private async void BtnResetPwd(object? sender, EventArgs e)
    {
        var email = emailTextBox.Text.Trim();
        if (email.Length == 0)
        {
            MessageBox.Show(this, GeoCeviri.T("Geo.l02"));
            emailTextBox.Focus();
            return;
        }

        button2.Enabled = false;
        try
        {
            var res = await GeoApi.SendPasswordResetAsync(email);
            // Two server codes get their own text. Any other failure falls back to GeoMessages.Tr
            // with the server's code and message.
            if (res.Ok)
                MessageBox.Show(this, GeoCeviri.K("Geo.l05", email));
            else if (res.Code == GeoMessages.CodeResetRequired)
                MessageBox.Show(this, GeoCeviri.T("Geo.l09"));
            else if (res.Code == GeoMessages.CodeRateLimited)
                MessageBox.Show(this, GeoCeviri.T("Geo.l10"));
            else
                MessageBox.Show(this, GeoMessages.Tr(res.Code, res.Message));
        }
        catch (Exception ex) { MessageBox.Show(this, GeoCeviri.K("Geo.l04", ex.Message)); }
        finally { button2.Enabled = true; }
    }

    /// <summary>
    /// Builds the path under the user's local application data folder. Directory.CreateDirectory
    /// does nothing if the folder already exists, so calling this on every read and write costs
    /// little.
    /// </summary>
    internal static string RememberFile()
    {
        var dir = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            GeoBranding.DataFolder,
            GeoBranding.AppDirAll);
        Directory.CreateDirectory(dir);
        return Path.Combine(dir, "Remember_for_LoadingManager.txt");
    }

    private void SaveRemembered()
    {
        // With the box unchecked, nothing is written and an existing file is left as it is.
        if (!checkBox3.Checked) return;
        // The file is two lines: the raw email text, untrimmed, then the protected password.
        // LoadRemembered only accepts a file with exactly two lines.
        File.WriteAllLines(RememberFile(), new[] { emailTextBox.Text, ProtectPassword(passwordTextBox.Text) });
    }

    private static string ProtectPassword(string password)
    {
        // DPAPI with CurrentUser scope and no extra entropy, so only the same Windows user account
        // can reverse it. Base64 lets the bytes fit on one text line.
        var data = ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser);
        return Convert.ToBase64String(data);
    }

    private static string UnprotectPassword(string stored)
    {
        try
        {
            // The reverse of ProtectPassword: Base64 decode, then DPAPI unprotect, then UTF-8
            // decode.
            var data = ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.CurrentUser);
            return Encoding.UTF8.GetString(data);
        }
        catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
        {
            // Files written by earlier versions hold the password as plain text.
            return stored;
        }
    }

    private void LoadRemembered()
    {
        var file = RememberFile();
        if (!File.Exists(file)) return;
        var lines = File.ReadAllLines(file);
        // A file with any other line count is ignored, and the fields stay empty.
        if (lines.Length == 2) { emailTextBox.Text = lines[0]; passwordTextBox.Text = UnprotectPassword(lines[1]); }
    }

    private void Form1_Load(object? sender, EventArgs e)
    {
        // Masking starts on here, matching checkBox1, which starts unchecked.
        passwordTextBox.UseSystemPasswordChar = true;
        LoadRemembered();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and places every control. The Suspend/ResumeLayout pairs delay layout until all
    /// properties are set.
    /// </summary>
    private void Build()
    {
        label1 = new Label();
        label2 = new Label();
        emailTextBox = new TextBox();
        passwordTextBox = new TextBox();
        button1 = new Button();
        button2 = new Button();
        checkBox3 = new CheckBox();
        checkBox1 = new CheckBox();
        panel1 = new GroupBox();
        label5 = new Label();
        confirmPasswordTextBox = new TextBox();
        label4 = new Label();
        label3 = new Label();
        panel1.SuspendLayout();
        SuspendLayout();
        // label1
        label1.AutoSize = true;
        label1.Font = new Font(GeoBranding.UiFont, 12F);
        label1.ForeColor = Color.FromArgb(64, 64, 64);
        label1.Location = new Point(88, 38);
        label1.Name = GeoBranding.L1;
        label1.Size = new Size(38, 19);
        label1.TabIndex = 0;
        label1.Text = GeoCeviri.T("Geo.l01");
        // label2
        label2.AutoSize = true;
        label2.Font = new Font(GeoBranding.UiFont, 12F);
        label2.ForeColor = Color.FromArgb(64, 64, 64);
        label2.Location = new Point(87, 76);
        label2.Name = GeoBranding.L2;
        label2.Size = new Size(38, 19);
        label2.TabIndex = 2;
        label2.Text = GeoCeviri.T("Geo.l02");
        // emailTextBox
        emailTextBox.Location = new Point(143, 34);
        emailTextBox.Name = GeoBranding.TEM;
        emailTextBox.Size = new Size(182, 23);
        emailTextBox.TabIndex = 4;
        // passwordTextBox
        passwordTextBox.Location = new Point(142, 77);
        passwordTextBox.Name = GeoBranding.TPW;
        passwordTextBox.Size = new Size(182, 23);
        passwordTextBox.TabIndex = 5;
        // button1 (login)
        button1.Font = new Font(GeoBranding.UiFont, 12F, FontStyle.Regular, GraphicsUnit.Point, 162);
        button1.ForeColor = Color.FromArgb(64, 64, 64);
        button1.Location = new Point(143, 113);
        button1.Name = GeoBranding.BLO;
        button1.Size = new Size(182, 38);
        button1.TabIndex = 6;
        button1.Text = GeoCeviri.T("Geo.l03");
        button1.UseVisualStyleBackColor = true;
        // button2 (sifremi unuttum)
        button2.Location = new Point(143, 157);
        button2.Name = GeoBranding.BFG;
        button2.Size = new Size(182, 32);
        button2.TabIndex = 7;
        button2.Text = GeoCeviri.T("Geo.l06");
        button2.UseVisualStyleBackColor = true;
        // checkBox3 (hatirla)
        checkBox3.AutoSize = true;
        // The remember option starts checked, so a successful sign-in saves credentials unless the
        // user unchecks it.
        checkBox3.Checked = true;
        checkBox3.CheckState = CheckState.Checked;
        checkBox3.Location = new Point(143, 195);
        checkBox3.Name = GeoBranding.KRM;
        checkBox3.Size = new Size(163, 19);
        checkBox3.TabIndex = 8;
        checkBox3.Text = GeoCeviri.T("Geo.l07");
        checkBox3.UseVisualStyleBackColor = true;
        // checkBox1 (goster)
        checkBox1.AutoSize = true;
        checkBox1.Location = new Point(330, 83);
        checkBox1.Name = GeoBranding.KPW;
        checkBox1.Size = new Size(15, 14);
        checkBox1.TabIndex = 9;
        checkBox1.TextAlign = ContentAlignment.MiddleCenter;
        checkBox1.UseVisualStyleBackColor = true;
        // panel1 (onay sifresi)
        panel1.Controls.Add(label4);
        panel1.Controls.Add(confirmPasswordTextBox);
        panel1.Controls.Add(label5);
        panel1.Controls.Add(label3);
        panel1.Location = new Point(89, 220);
        panel1.Name = GeoBranding.OSP;
        panel1.Size = new Size(272, 127);
        panel1.TabIndex = 10;
        panel1.TabStop = false;
        // Hidden until LoginAsync returns CodePasswordMismatch, which BtnSignIn handles.
        panel1.Visible = false;
        // label3 (aciklama metni)
        label3.Location = new Point(6, 19);
        label3.Name = GeoBranding.Q15;
        label3.Size = new Size(250, 56);
        label3.TabIndex = 0;
        // Turns literal backslash-n pairs in the text into real line breaks, so the label can span
        // several lines.
        label3.Text = GeoCeviri.K("Geo.l23", GeoBranding.AppName).Replace("\\n", "\n");
        // label5 (onay alan etiketi)
        label5.AutoSize = true;
        label5.Location = new Point(6, 77);
        label5.Name = GeoBranding.Q14;
        label5.Size = new Size(82, 15);
        label5.TabIndex = 1;
        label5.Text = GeoCeviri.T("Geo.l24");
        // confirmPasswordTextBox
        confirmPasswordTextBox.Location = new Point(94, 72);
        confirmPasswordTextBox.Name = GeoBranding.Q17;
        confirmPasswordTextBox.Size = new Size(105, 23);
        confirmPasswordTextBox.TabIndex = 11;
        // label4 (ipucu)
        label4.AutoSize = true;
        label4.ForeColor = SystemColors.ControlDarkDark;
        label4.Location = new Point(94, 98);
        label4.Name = GeoBranding.Q16;
        label4.Size = new Size(76, 15);
        label4.TabIndex = 12;
        label4.Text = GeoCeviri.T("Geo.l25");
        // Form
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(456, 360);
        Controls.Add(panel1);
        Controls.Add(checkBox1);
        Controls.Add(checkBox3);
        Controls.Add(button2);
        Controls.Add(button1);
        Controls.Add(passwordTextBox);
        Controls.Add(emailTextBox);
        Controls.Add(label2);
        Controls.Add(label1);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        Name = GeoBranding.LGN;
        StartPosition = FormStartPosition.CenterScreen;
        Text = GeoBranding.AppName;
        // Wired here so that Form1_Load runs when the form is first shown, after all controls
        // exist.
        Load += Form1_Load;
        panel1.ResumeLayout(false);
        panel1.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
