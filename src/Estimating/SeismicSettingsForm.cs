/*
 * A modal editor for seismic analysis settings. The constructor clones the caller's parameters,
 * and LoadSettings pushes that copy into the controls, clamping each value through Math.Clamp or
 * ToClampedDecimal. Reset refills the controls from fresh defaults. OK checks the range pair,
 * reads every control into a new SeismicParameters, stores it in Settings and closes with
 * DialogResult.OK. After the dialog closes, the caller reads Settings.
 */
using System;
using System.Windows.Forms;
using Dialogs;
using GarbeRia;
using Messages = GarbeRia.Resources.Messages;
namespace Estimating
{
	/// <summary>
	/// Edits a copy of the caller's parameters. Settings is replaced with a new object only when OK
	/// passes the range check, so Cancel leaves the caller's values untouched.
	/// </summary>
	internal class SeismicSettingsForm : global::System.Windows.Forms.Form
	{
		/// <summary>
		/// Until OkButton_Click replaces it, this holds the clone made in the constructor, so after
		/// Cancel it still carries the caller's values.
		/// </summary>
		public SeismicParameters Settings { get; private set; }

		public SeismicSettingsForm(SeismicParameters settings)
		{
			// This has to run before LoadSettings, because the controls and their Minimum and
			// Maximum bounds only exist after it.
			this.InitializeComponent();
			// Cloning keeps control edits and Reset away from the object the caller passed in.
			this.Settings = settings.Clone();
			// This overwrites the Value that InitializeComponent gave each control, so the
			// designer values only show if they match the settings.
			this.LoadSettings(this.Settings);
			Lang.Register(this);
		}

		/// <summary>
		/// Each value is clamped to its control's Minimum and Maximum first, because
		/// NumericUpDown.Value and ComboBox.SelectedIndex throw when set out of range. MethodIndex
		/// is held to 0..1 for the two combo entries.
		/// </summary>
		private void LoadSettings(SeismicParameters settings)
		{
			// For example, MethodIndex 5 selects entry 1 and -1 selects entry 0.
			this.methodComboBox.SelectedIndex = Math.Clamp(settings.MethodIndex, 0, 1);
			// Fractional settings go through ToClampedDecimal. For example, a Damping of 250.0
			// becomes dampingNumeric's maximum of 100.
			this.dampingNumeric.Value = SeismicSettingsForm.ToClampedDecimal(settings.Damping, this.dampingNumeric.Minimum, this.dampingNumeric.Maximum);
			this.frequencyNumeric.Value = SeismicSettingsForm.ToClampedDecimal(settings.Frequency, this.frequencyNumeric.Minimum, this.frequencyNumeric.Maximum);
			this.depthNumeric.Value = SeismicSettingsForm.ToClampedDecimal(settings.Depth, this.depthNumeric.Minimum, this.depthNumeric.Maximum);
			// The bounds of the whole-number controls are integers such as 1 and 100, so the int
			// casts are exact. A LayerCount of 150 shows as 100.
			this.layerCountNumeric.Value = (decimal)Math.Clamp(settings.LayerCount, (int)this.layerCountNumeric.Minimum, (int)this.layerCountNumeric.Maximum);
			this.toleranceNumeric.Value = SeismicSettingsForm.ToClampedDecimal(settings.Tolerance, this.toleranceNumeric.Minimum, this.toleranceNumeric.Maximum);
			this.iterationCountNumeric.Value = (decimal)Math.Clamp(settings.IterationCount, (int)this.iterationCountNumeric.Minimum, (int)this.iterationCountNumeric.Maximum);
			this.seedNumeric.Value = (decimal)Math.Clamp(settings.Seed, (int)this.seedNumeric.Minimum, (int)this.seedNumeric.Maximum);
			this.strainNumeric.Value = SeismicSettingsForm.ToClampedDecimal(settings.Strain, this.strainNumeric.Minimum, this.strainNumeric.Maximum);
			// A MaxSteps below 10, such as 5, is raised to maxStepsNumeric's minimum of 10.
			this.maxStepsNumeric.Value = (decimal)Math.Clamp(settings.MaxSteps, (int)this.maxStepsNumeric.Minimum, (int)this.maxStepsNumeric.Maximum);
			// Check boxes have no range, so these values are assigned without clamping.
			this.useDampingCheckBox.Checked = settings.UseDamping;
			this.useSecondaryCheckBox.Checked = settings.UseSecondary;
			this.rangeMinNumeric.Value = SeismicSettingsForm.ToClampedDecimal(settings.RangeMin, this.rangeMinNumeric.Minimum, this.rangeMinNumeric.Maximum);
			this.rangeMaxNumeric.Value = SeismicSettingsForm.ToClampedDecimal(settings.RangeMax, this.rangeMaxNumeric.Minimum, this.rangeMaxNumeric.Maximum);
		}

		/// <summary>
		/// Casting NaN, an infinity or a double beyond decimal's range throws, and such input falls
		/// back to min. Other values are clamped, so 0.05 with min 0.10 and max 100 gives 0.10.
		/// </summary>
		private static decimal ToClampedDecimal(double value, decimal min, decimal max)
		{
			decimal num;
			
			try
			{
				num = (decimal)value;
			}
			catch
			{
				num = min;
			}
			// Max applies min and Min then applies max, so when min is at most max the result
			// always lies within the two.
			return Math.Min(max, Math.Max(min, num));
		}

		/// <summary>
		/// This only refills the controls. Settings changes only if OK follows.
		/// </summary>
		private void ResetButton_Click(object sender, EventArgs e)
		{
			// Every initializer default lies inside its control's range, so nothing is clamped
			// here. For example, Strain 1.0 equals strainNumeric's maximum of 1.00, and Depth 1.0
			// lies within 0.50 to 3.00.
			this.LoadSettings(SeismicParameters.CreateDefaults());
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			// RangeMax must be strictly above RangeMin, so equal values such as 0.50 and 0.50 are
			// rejected. The dialog stays open because okButton carries no DialogResult of its own.
			if (this.rangeMaxNumeric.Value <= this.rangeMinNumeric.Value)
			{
				MessageDialogs.ShowMessage(this, Lang.Translate(Messages.Pi()), Lang.Translate(Messages.apH()), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				// Returning here leaves Settings as it was, so the user can correct the pair and
				// press OK again.
				return;
			}
			// The new object starts from the property initializers, so any property with no
			// control here, such as PassCount, keeps its initializer value.
			SeismicParameters parameters = new SeismicParameters();
			// The DropDownList style and LoadSettings together keep this at 0 or 1, never -1.
			parameters.MethodIndex = this.methodComboBox.SelectedIndex;
			// Each decimal is converted to the nearest double, so 0.10 is stored as a binary
			// approximation of 0.1.
			parameters.Damping = (double)this.dampingNumeric.Value;
			parameters.Frequency = (double)this.frequencyNumeric.Value;
			parameters.Depth = (double)this.depthNumeric.Value;
			parameters.LayerCount = (int)this.layerCountNumeric.Value;
			parameters.Tolerance = (double)this.toleranceNumeric.Value;
			parameters.IterationCount = (int)this.iterationCountNumeric.Value;
			parameters.Seed = (int)this.seedNumeric.Value;
			parameters.Strain = (double)this.strainNumeric.Value;
			parameters.MaxSteps = (int)this.maxStepsNumeric.Value;
			parameters.UseDamping = this.useDampingCheckBox.Checked;
			parameters.UseSecondary = this.useSecondaryCheckBox.Checked;
			parameters.RangeMin = (double)this.rangeMinNumeric.Value;
			parameters.RangeMax = (double)this.rangeMaxNumeric.Value;
			// This is the only place Settings gets a new object, and it happens only after the
			// range check has passed.
			this.Settings = parameters;
			// The caller's ShowDialog returns OK only through this path.
			base.DialogResult = DialogResult.OK;
			base.Close();
		}

		protected override void Dispose(bool disposing)
		{
			// The components container is released only on an explicit Dispose. The base call
			// still runs on both paths.
			if (disposing)
			{
				global::System.ComponentModel.IContainer container = this.components;
				if (container != null)
				{
					container.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// In the decimal(int[]) literals the fourth int holds the scale in bits 16-23. 131072 is
		/// scale 2, so {10,0,0,131072} is 0.10. 393216 is scale 6, so {1,0,0,393216} is 0.000001.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			this.titleLabel = new global::System.Windows.Forms.Label();
			this.descriptionLabel = new global::System.Windows.Forms.Label();
			this.analysisGroupBox = new global::System.Windows.Forms.GroupBox();
			this.methodLabel = new global::System.Windows.Forms.Label();
			this.methodComboBox = new global::System.Windows.Forms.ComboBox();
			this.dampingLabel = new global::System.Windows.Forms.Label();
			this.dampingNumeric = new global::System.Windows.Forms.NumericUpDown();
			this.frequencyLabel = new global::System.Windows.Forms.Label();
			this.frequencyNumeric = new global::System.Windows.Forms.NumericUpDown();
			this.depthLabel = new global::System.Windows.Forms.Label();
			this.depthNumeric = new global::System.Windows.Forms.NumericUpDown();
			this.layerCountLabel = new global::System.Windows.Forms.Label();
			this.layerCountNumeric = new global::System.Windows.Forms.NumericUpDown();
			this.toleranceLabel = new global::System.Windows.Forms.Label();
			this.toleranceNumeric = new global::System.Windows.Forms.NumericUpDown();
			this.iterationCountLabel = new global::System.Windows.Forms.Label();
			this.iterationCountNumeric = new global::System.Windows.Forms.NumericUpDown();
			this.seedLabel = new global::System.Windows.Forms.Label();
			this.seedNumeric = new global::System.Windows.Forms.NumericUpDown();
			this.strainLabel = new global::System.Windows.Forms.Label();
			this.strainNumeric = new global::System.Windows.Forms.NumericUpDown();
			this.maxStepsLabel = new global::System.Windows.Forms.Label();
			this.maxStepsNumeric = new global::System.Windows.Forms.NumericUpDown();
			this.useDampingCheckBox = new global::System.Windows.Forms.CheckBox();
			this.useSecondaryCheckBox = new global::System.Windows.Forms.CheckBox();
			this.rangeGroupBox = new global::System.Windows.Forms.GroupBox();
			this.rangeMinLabel = new global::System.Windows.Forms.Label();
			this.rangeMinNumeric = new global::System.Windows.Forms.NumericUpDown();
			this.rangeMaxLabel = new global::System.Windows.Forms.Label();
			this.rangeMaxNumeric = new global::System.Windows.Forms.NumericUpDown();
			this.rangeHintLabel = new global::System.Windows.Forms.Label();
			this.resetButton = new global::System.Windows.Forms.Button();
			this.cancelButton = new global::System.Windows.Forms.Button();
			this.okButton = new global::System.Windows.Forms.Button();
			this.analysisGroupBox.SuspendLayout();
			this.rangeGroupBox.SuspendLayout();
			this.dampingNumeric.BeginInit();
			this.frequencyNumeric.BeginInit();
			this.depthNumeric.BeginInit();
			this.layerCountNumeric.BeginInit();
			this.toleranceNumeric.BeginInit();
			this.iterationCountNumeric.BeginInit();
			this.seedNumeric.BeginInit();
			this.strainNumeric.BeginInit();
			this.maxStepsNumeric.BeginInit();
			this.rangeMinNumeric.BeginInit();
			this.rangeMaxNumeric.BeginInit();
			base.SuspendLayout();
			this.titleLabel.Text = Messages.apW();
			this.titleLabel.Font = new global::System.Drawing.Font(Messages.k(), 15f, global::System.Drawing.FontStyle.Bold);
			this.titleLabel.ForeColor = global::System.Drawing.Color.FromArgb(31, 78, 121);
			this.titleLabel.Location = new global::System.Drawing.Point(18, 15);
			this.titleLabel.AutoSize = true;
			this.descriptionLabel.Text = Messages.aPB();
			this.descriptionLabel.ForeColor = global::System.Drawing.Color.DimGray;
			this.descriptionLabel.Location = new global::System.Drawing.Point(20, 49);
			this.descriptionLabel.Size = new global::System.Drawing.Size(610, 36);
			this.analysisGroupBox.Text = Messages.mB();
			this.analysisGroupBox.Font = new global::System.Drawing.Font(Messages.k(), 9f, global::System.Drawing.FontStyle.Bold);
			this.analysisGroupBox.Location = new global::System.Drawing.Point(18, 82);
			this.analysisGroupBox.Size = new global::System.Drawing.Size(612, 315);
			this.analysisGroupBox.Controls.AddRange(new global::System.Windows.Forms.Control[]
			{
				this.methodLabel,
				this.methodComboBox,
				this.dampingLabel,
				this.dampingNumeric,
				this.depthLabel,
				this.depthNumeric,
				this.layerCountLabel,
				this.layerCountNumeric,
				this.toleranceLabel,
				this.toleranceNumeric,
				this.iterationCountLabel,
				this.iterationCountNumeric,
				this.seedLabel,
				this.seedNumeric,
				this.strainLabel,
				this.strainNumeric,
				this.maxStepsLabel,
				this.maxStepsNumeric,
				this.frequencyLabel,
				this.frequencyNumeric,
				this.useDampingCheckBox,
				this.useSecondaryCheckBox
			});
			this.methodLabel.Text = Messages.mA();
			this.methodLabel.Location = new global::System.Drawing.Point(14, 28);
			this.methodLabel.AutoSize = true;
			this.methodComboBox.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.methodComboBox.Items.AddRange(new object[]
			{
				Messages.BHm(),
				Messages.BHN()
			});
			this.methodComboBox.Location = new global::System.Drawing.Point(14, 48);
			this.methodComboBox.Size = new global::System.Drawing.Size(278, 23);
			this.dampingLabel.Text = Messages.BAC();
			this.dampingLabel.Location = new global::System.Drawing.Point(313, 28);
			this.dampingLabel.AutoSize = true;
			this.dampingNumeric.Location = new global::System.Drawing.Point(313, 48);
			this.dampingNumeric.Size = new global::System.Drawing.Size(110, 23);
			this.dampingNumeric.DecimalPlaces = 2;
			this.dampingNumeric.Increment = new decimal(new int[]
			{
				25,
				0,
				0,
				131072
			});
			this.dampingNumeric.Minimum = new decimal(new int[]
			{
				10,
				0,
				0,
				131072
			});
			this.dampingNumeric.Maximum = new decimal(new int[]
			{
				100,
				0,
				0,
				0
			});
			this.dampingNumeric.Value = new decimal(new int[]
			{
				10,
				0,
				0,
				0
			});
			this.depthLabel.Text = Messages.BHn();
			this.depthLabel.Location = new global::System.Drawing.Point(444, 28);
			this.depthLabel.AutoSize = true;
			this.depthNumeric.Location = new global::System.Drawing.Point(444, 48);
			this.depthNumeric.Size = new global::System.Drawing.Size(110, 23);
			this.depthNumeric.DecimalPlaces = 3;
			this.depthNumeric.Increment = new decimal(new int[]
			{
				1,
				0,
				0,
				131072
			});
			this.depthNumeric.Minimum = new decimal(new int[]
			{
				50,
				0,
				0,
				131072
			});
			this.depthNumeric.Maximum = new decimal(new int[]
			{
				300,
				0,
				0,
				131072
			});
			this.depthNumeric.Value = new decimal(new int[]
			{
				100,
				0,
				0,
				131072
			});
			this.layerCountLabel.Text = Messages.acM();
			this.layerCountLabel.Location = new global::System.Drawing.Point(14, 91);
			this.layerCountLabel.AutoSize = true;
			this.layerCountNumeric.Location = new global::System.Drawing.Point(14, 111);
			this.layerCountNumeric.Size = new global::System.Drawing.Size(105, 23);
			this.layerCountNumeric.Minimum = decimal.One;
			this.layerCountNumeric.Maximum = new decimal(new int[]
			{
				100,
				0,
				0,
				0
			});
			this.layerCountNumeric.Value = new decimal(new int[]
			{
				30,
				0,
				0,
				0
			});
			this.toleranceLabel.Text = Messages.BHp();
			this.toleranceLabel.Location = new global::System.Drawing.Point(141, 91);
			this.toleranceLabel.AutoSize = true;
			this.toleranceNumeric.Location = new global::System.Drawing.Point(141, 111);
			this.toleranceNumeric.Size = new global::System.Drawing.Size(128, 23);
			this.toleranceNumeric.DecimalPlaces = 6;
			this.toleranceNumeric.Increment = new decimal(new int[]
			{
				1,
				0,
				0,
				393216
			});
			this.toleranceNumeric.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				393216
			});
			this.toleranceNumeric.Maximum = new decimal(new int[]
			{
				100000,
				0,
				0,
				393216
			});
			this.toleranceNumeric.Value = new decimal(new int[]
			{
				10000,
				0,
				0,
				393216
			});
			this.iterationCountLabel.Text = Messages.acP();
			this.iterationCountLabel.Location = new global::System.Drawing.Point(291, 91);
			this.iterationCountLabel.AutoSize = true;
			this.iterationCountNumeric.Location = new global::System.Drawing.Point(291, 111);
			this.iterationCountNumeric.Size = new global::System.Drawing.Size(90, 23);
			this.iterationCountNumeric.Minimum = decimal.One;
			this.iterationCountNumeric.Maximum = new decimal(new int[]
			{
				100,
				0,
				0,
				0
			});
			this.iterationCountNumeric.Value = new decimal(new int[]
			{
				40,
				0,
				0,
				0
			});
			this.seedLabel.Text = Messages.TG();
			this.seedLabel.Location = new global::System.Drawing.Point(403, 91);
			this.seedLabel.AutoSize = true;
			this.seedNumeric.Location = new global::System.Drawing.Point(403, 111);
			this.seedNumeric.Size = new global::System.Drawing.Size(90, 23);
			this.seedNumeric.Minimum = decimal.Zero;
			this.seedNumeric.Maximum = new decimal(new int[]
			{
				100,
				0,
				0,
				0
			});
			this.seedNumeric.Value = new decimal(new int[]
			{
				20,
				0,
				0,
				0
			});
			this.strainLabel.Text = Messages.BHq();
			this.strainLabel.Location = new global::System.Drawing.Point(14, 157);
			this.strainLabel.AutoSize = true;
			this.strainNumeric.Location = new global::System.Drawing.Point(14, 177);
			this.strainNumeric.Size = new global::System.Drawing.Size(105, 23);
			this.strainNumeric.DecimalPlaces = 2;
			this.strainNumeric.Increment = new decimal(new int[]
			{
				5,
				0,
				0,
				131072
			});
			this.strainNumeric.Minimum = new decimal(new int[]
			{
				10,
				0,
				0,
				131072
			});
			this.strainNumeric.Maximum = new decimal(new int[]
			{
				100,
				0,
				0,
				131072
			});
			this.strainNumeric.Value = new decimal(new int[]
			{
				100,
				0,
				0,
				131072
			});
			this.frequencyLabel.Text = Messages.BAD();
			this.frequencyLabel.Location = new global::System.Drawing.Point(291, 157);
			this.frequencyLabel.AutoSize = true;
			this.frequencyNumeric.Location = new global::System.Drawing.Point(291, 177);
			this.frequencyNumeric.Size = new global::System.Drawing.Size(110, 23);
			this.frequencyNumeric.DecimalPlaces = 2;
			this.frequencyNumeric.Increment = new decimal(new int[]
			{
				25,
				0,
				0,
				131072
			});
			this.frequencyNumeric.Minimum = new decimal(new int[]
			{
				10,
				0,
				0,
				131072
			});
			this.frequencyNumeric.Maximum = new decimal(new int[]
			{
				100,
				0,
				0,
				0
			});
			this.frequencyNumeric.Value = new decimal(new int[]
			{
				5,
				0,
				0,
				0
			});
			this.maxStepsLabel.Text = Messages.XP();
			this.maxStepsLabel.Location = new global::System.Drawing.Point(141, 157);
			this.maxStepsLabel.AutoSize = true;
			this.maxStepsNumeric.Location = new global::System.Drawing.Point(141, 177);
			this.maxStepsNumeric.Size = new global::System.Drawing.Size(105, 23);
			this.maxStepsNumeric.Minimum = new decimal(new int[]
			{
				10,
				0,
				0,
				0
			});
			this.maxStepsNumeric.Maximum = new decimal(new int[]
			{
				1000,
				0,
				0,
				0
			});
			this.maxStepsNumeric.Value = new decimal(new int[]
			{
				250,
				0,
				0,
				0
			});
			this.useDampingCheckBox.Text = Messages.rq();
			this.useDampingCheckBox.Location = new global::System.Drawing.Point(14, 225);
			this.useDampingCheckBox.Size = new global::System.Drawing.Size(210, 24);
			this.useDampingCheckBox.Checked = true;
			this.useSecondaryCheckBox.Text = Messages.nu();
			this.useSecondaryCheckBox.Location = new global::System.Drawing.Point(14, 256);
			this.useSecondaryCheckBox.Size = new global::System.Drawing.Size(430, 25);
			this.useSecondaryCheckBox.Checked = true;
			this.rangeGroupBox.Text = Messages.NO();
			this.rangeGroupBox.Font = new global::System.Drawing.Font(Messages.k(), 9f, global::System.Drawing.FontStyle.Bold);
			this.rangeGroupBox.Location = new global::System.Drawing.Point(18, 407);
			this.rangeGroupBox.Size = new global::System.Drawing.Size(612, 122);
			this.rangeGroupBox.Controls.AddRange(new global::System.Windows.Forms.Control[]
			{
				this.rangeMinLabel,
				this.rangeMinNumeric,
				this.rangeMaxLabel,
				this.rangeMaxNumeric,
				this.rangeHintLabel
			});
			this.rangeMinLabel.Text = Messages.aXu();
			this.rangeMinLabel.Location = new global::System.Drawing.Point(14, 28);
			this.rangeMinLabel.AutoSize = true;
			this.rangeMinNumeric.Location = new global::System.Drawing.Point(14, 48);
			this.rangeMinNumeric.Size = new global::System.Drawing.Size(110, 23);
			this.rangeMinNumeric.DecimalPlaces = 2;
			this.rangeMinNumeric.Increment = new decimal(new int[]
			{
				5,
				0,
				0,
				131072
			});
			this.rangeMinNumeric.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				131072
			});
			this.rangeMinNumeric.Maximum = new decimal(new int[]
			{
				500,
				0,
				0,
				131072
			});
			this.rangeMinNumeric.Value = new decimal(new int[]
			{
				20,
				0,
				0,
				131072
			});
			this.rangeMaxLabel.Text = Messages.aXt();
			this.rangeMaxLabel.Location = new global::System.Drawing.Point(145, 28);
			this.rangeMaxLabel.AutoSize = true;
			this.rangeMaxNumeric.Location = new global::System.Drawing.Point(145, 48);
			this.rangeMaxNumeric.Size = new global::System.Drawing.Size(110, 23);
			this.rangeMaxNumeric.DecimalPlaces = 2;
			this.rangeMaxNumeric.Increment = new decimal(new int[]
			{
				5,
				0,
				0,
				131072
			});
			this.rangeMaxNumeric.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				131072
			});
			this.rangeMaxNumeric.Maximum = new decimal(new int[]
			{
				500,
				0,
				0,
				131072
			});
			this.rangeMaxNumeric.Value = new decimal(new int[]
			{
				150,
				0,
				0,
				131072
			});
			this.rangeHintLabel.Text = Messages.anX();
			this.rangeHintLabel.ForeColor = global::System.Drawing.Color.DimGray;
			this.rangeHintLabel.Font = new global::System.Drawing.Font(Messages.k(), 8f);
			this.rangeHintLabel.Location = new global::System.Drawing.Point(279, 28);
			this.rangeHintLabel.Size = new global::System.Drawing.Size(314, 68);
			this.resetButton.Text = Messages.aPH();
			this.resetButton.Location = new global::System.Drawing.Point(18, 545);
			this.resetButton.Size = new global::System.Drawing.Size(160, 32);
			this.resetButton.Click += new global::System.EventHandler(this.ResetButton_Click);
			this.cancelButton.Text = Messages.axk();
			this.cancelButton.Location = new global::System.Drawing.Point(430, 545);
			this.cancelButton.Size = new global::System.Drawing.Size(94, 32);
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.okButton.Text = Messages.aAH();
			this.okButton.Location = new global::System.Drawing.Point(536, 545);
			this.okButton.Size = new global::System.Drawing.Size(94, 32);
			this.okButton.Font = new global::System.Drawing.Font(Messages.k(), 9f, global::System.Drawing.FontStyle.Bold);
			this.okButton.Click += new global::System.EventHandler(this.OkButton_Click);
			base.AcceptButton = this.okButton;
			base.CancelButton = this.cancelButton;
			base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new global::System.Drawing.Size(650, 596);
			base.Controls.AddRange(new global::System.Windows.Forms.Control[]
			{
				this.titleLabel,
				this.descriptionLabel,
				this.analysisGroupBox,
				this.rangeGroupBox,
				this.resetButton,
				this.cancelButton,
				this.okButton
			});
			this.Font = new global::System.Drawing.Font(Messages.k(), 9f);
			base.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = Messages.Ok();
			this.analysisGroupBox.ResumeLayout(false);
			this.analysisGroupBox.PerformLayout();
			this.rangeGroupBox.ResumeLayout(false);
			this.rangeGroupBox.PerformLayout();
			this.dampingNumeric.EndInit();
			this.frequencyNumeric.EndInit();
			this.depthNumeric.EndInit();
			this.layerCountNumeric.EndInit();
			this.toleranceNumeric.EndInit();
			this.iterationCountNumeric.EndInit();
			this.seedNumeric.EndInit();
			this.strainNumeric.EndInit();
			this.maxStepsNumeric.EndInit();
			this.rangeMinNumeric.EndInit();
			this.rangeMaxNumeric.EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		/// <summary>
		/// This is created in InitializeComponent and disposed in Dispose.
		/// </summary>
		private global::System.ComponentModel.IContainer components;
		private global::System.Windows.Forms.Label titleLabel;
		private global::System.Windows.Forms.Label descriptionLabel;
		private global::System.Windows.Forms.Label methodLabel;
		private global::System.Windows.Forms.Label dampingLabel;
		private global::System.Windows.Forms.Label frequencyLabel;
		private global::System.Windows.Forms.Label depthLabel;
		private global::System.Windows.Forms.Label layerCountLabel;
		private global::System.Windows.Forms.Label toleranceLabel;
		private global::System.Windows.Forms.Label iterationCountLabel;
		private global::System.Windows.Forms.Label seedLabel;
		private global::System.Windows.Forms.Label strainLabel;
		private global::System.Windows.Forms.Label maxStepsLabel;
		private global::System.Windows.Forms.Label rangeMinLabel;
		private global::System.Windows.Forms.Label rangeMaxLabel;
		private global::System.Windows.Forms.Label rangeHintLabel;
		private global::System.Windows.Forms.GroupBox analysisGroupBox;
		private global::System.Windows.Forms.GroupBox rangeGroupBox;
		private global::System.Windows.Forms.ComboBox methodComboBox;
		private global::System.Windows.Forms.NumericUpDown dampingNumeric;
		private global::System.Windows.Forms.NumericUpDown frequencyNumeric;
		private global::System.Windows.Forms.NumericUpDown depthNumeric;
		private global::System.Windows.Forms.NumericUpDown layerCountNumeric;
		private global::System.Windows.Forms.NumericUpDown toleranceNumeric;
		private global::System.Windows.Forms.NumericUpDown iterationCountNumeric;
		private global::System.Windows.Forms.NumericUpDown seedNumeric;
		private global::System.Windows.Forms.NumericUpDown strainNumeric;
		private global::System.Windows.Forms.NumericUpDown maxStepsNumeric;
		private global::System.Windows.Forms.NumericUpDown rangeMinNumeric;
		private global::System.Windows.Forms.NumericUpDown rangeMaxNumeric;
		private global::System.Windows.Forms.CheckBox useDampingCheckBox;
		private global::System.Windows.Forms.CheckBox useSecondaryCheckBox;
		private global::System.Windows.Forms.Button resetButton;
		/// <summary>
		/// cancelButton carries DialogResult.Cancel and is the form's CancelButton, so a click or
		/// Esc closes the dialog without any handler running.
		/// </summary>
		private global::System.Windows.Forms.Button cancelButton;
		/// <summary>
		/// okButton is the AcceptButton, so Enter runs OkButton_Click and its range check as well.
		/// </summary>
		private global::System.Windows.Forms.Button okButton;
	}
}
