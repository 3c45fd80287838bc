/*
 * Shows a progress dialog that a long-running caller drives and polls. The caller calls
 * SetProgress after each step; it clamps the percent, updates the bar and label, repaints, and
 * pumps messages so a Stop click can be handled mid-work. The click sets a one-way flag. The
 * caller's next DurdurulduysaAt call then throws OperationCanceledException to end the work.
 */
using Dialogs;
using System;

using System.Drawing;

using System.Windows.Forms;



namespace GarbeRia

{

    public class ReportProgressForm : Form

    {

        private System.ComponentModel.IContainer components;

        private ProgressBar progressBar;

        private Label lblTitle;

        private Label lblText;

        private Button btnStop;



        /// <summary>
        /// Only btnStop_Click sets this and nothing clears it, so one click cancels for the rest of
        /// the form's life.
        /// </summary>
        private bool durdurmaIstendi;



        public ReportProgressForm()

        {

            InitializeComponent();
            Lang.Register(this);


        }



        public bool DurdurmaIstendi

        {

            get { return durdurmaIstendi; }

            private set { durdurmaIstendi = value; }

        }



        private void btnStop_Click(object sender, EventArgs e)

        {

            // A repeated click does nothing; the button is also disabled below.
            if (DurdurmaIstendi)
                return;



            DurdurmaIstendi = true;

            btnStop.Enabled = false;

            lblText.Text = Lang.Translate("Görev durduruluyor…");

            // Repaints at once, because control may not return to the message loop until the
            // caller's next SetProgress.
            lblText.Refresh();

        }



        public void DurdurulduysaAt()

        {

            // Callers check between steps. Once Stop has been clicked, every call throws.
            if (DurdurmaIstendi)
                throw new OperationCanceledException(Lang.Translate("Rapor oluşturma kullanıcı tarafından durduruldu."));

        }



        public void SetProgress(int percent, string text)

        {

            // For example, -5 becomes 0 and 150 becomes 100, keeping Value inside the bar's 0 to
            // 100 range.
            percent = Math.Clamp(percent, 0, 100);



            lblText.Text = Lang.Translate(text);

            if (percent >= 100)
            {

                progressBar.Value = 100;

            }

            else
            {

                // Going one past the target and then back makes the bar show the target at once
                // instead of animating towards it. At 100 there is nothing higher, so it is set
                // directly.
                progressBar.Value = Math.Min(100, percent + 1);

                progressBar.Value = percent;

            }



            progressBar.Refresh();

            lblText.Refresh();

            this.Refresh();

            // Pumps pending messages so a Stop click is handled while the caller keeps working
            // between progress updates.
            Application.DoEvents();

        }



        protected override void Dispose(bool disposing)

        {

            if (disposing && components != null)
            {

                components.Dispose();

            }



            base.Dispose(disposing);

        }



        private void InitializeComponent()

        {

            components = new System.ComponentModel.Container();

            lblTitle = new Label();

            lblText = new Label();

            progressBar = new ProgressBar();

            btnStop = new Button();



            SuspendLayout();



            lblTitle.AutoSize = true;

            lblTitle.Font = new Font(AppFont.Family, 11F, FontStyle.Bold);

            lblTitle.Location = new Point(18, 16);

            lblTitle.Name = "lblTitle";

            lblTitle.Size = new Size(152, 25);

            lblTitle.TabIndex = 0;

            lblTitle.Text = "Rapor Hazırlanıyor";



            lblText.AutoEllipsis = true;

            lblText.Location = new Point(20, 54);

            lblText.Name = "lblText";

            lblText.Size = new Size(410, 24);

            lblText.TabIndex = 1;

            lblText.Text = "Hazırlanıyor…";



            progressBar.Location = new Point(20, 86);

            progressBar.Maximum = 100;

            progressBar.Name = "progressBar";

            progressBar.Size = new Size(410, 22);

            progressBar.Style = ProgressBarStyle.Continuous;

            progressBar.TabIndex = 2;



            btnStop.Location = new Point(332, 118);

            btnStop.Name = "btnStop";

            btnStop.Size = new Size(98, 30);

            btnStop.TabIndex = 3;

            btnStop.Text = "Durdur";

            btnStop.Click += btnStop_Click;



            AutoScaleDimensions = new SizeF(8F, 20F);

            AutoScaleMode = AutoScaleMode.Font;

            BackColor = Color.White;

            ClientSize = new Size(452, 162);

            ControlBox = false;

            Controls.Add(btnStop);

            Controls.Add(progressBar);

            Controls.Add(lblText);

            Controls.Add(lblTitle);

            FormBorderStyle = FormBorderStyle.FixedDialog;

            MaximizeBox = false;

            MinimizeBox = false;

            Name = "ReportProgressForm";

            ShowIcon = false;

            ShowInTaskbar = false;

            StartPosition = FormStartPosition.CenterParent;

            Text = "İlerleme";

            TopMost = true;

            ResumeLayout(false);

            PerformLayout();

        }

    }

}
