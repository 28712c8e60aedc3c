/*
 * Main window that builds an SPI access sequence for one of four SBC models. Picking a model in
 * the combo box shows that model's transceiver controls in the left panel. Generate puts the typed
 * read and write function names into static SBC fields, asks the chosen model for its sequence and
 * marks in red what changed since the last run. The selected index, the model's serialized state
 * and both function names are restored from application settings at startup and saved when the
 * form closes.
 */
namespace CAN_Wake_Configurator
{
    using System;
    using System.Windows.Forms;

    public class MainForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private PictureBox logoPictureBox;
        private Label sbcLabel;
        private ComboBox sbcCombo;
        private Label readFunctionLabel;
        private TextBox readFunctionTextBox;
        private Label writeFunctionLabel;
        private TextBox writeFunctionTextBox;
        private Button generateButton;
        private FlowLayoutPanel transceiverPanel;
        private Hacks.VerticalSeparator verticalSeparator1;
        private RichTextBox outputRTB;
        /// <summary>
        /// Stays null until the first Generate, so the first output gets no red marking.
        /// </summary>
        private string lastSequence;

        public MainForm()
        {
            this.InitializeComponent();
            this.sbcCombo.Items.AddRange(new object[] { new SBCs.Lite(), new SBCs.MCP(), new SBCs.MR(), new SBCs.PN() });
            this.readFunctionTextBox.Text = Properties.Settings.Default.readFunction;
            this.writeFunctionTextBox.Text = Properties.Settings.Default.writeFunction;

            // Setting index 0 fires SelectedIndexChanged, which fills the panel even when the
            // saved state is missing. The saved state is used only when it splits into exactly two
            // comma-separated parts; for example, "2,…" selects the third model.
            this.sbcCombo.SelectedIndex = 0;
            string[] state = Properties.Settings.Default.state.Split(',');
            if (state.Length == 2)
            {
                this.sbcCombo.SelectedIndex = Convert.ToInt32(state[0]);
                // This runs after the index change, so it restores the model whose panels are
                // already shown.
                this.getSBC().deserialize(state[1]);
            }
        }

        private SBCs.SBC getSBC()
        {
            return (SBCs.SBC)this.sbcCombo.SelectedItem;
        }

        private void sbcCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // hidden while the chip's panels are added, so that Mono wraps their binary views at the scaled width
            this.transceiverPanel.Visible = false;
            this.transceiverPanel.Controls.Clear();
            this.transceiverPanel.Controls.AddRange(this.getSBC().transceivers.ToArray());
            this.transceiverPanel.Visible = true;
        }

        private void generateButton_Click(object sender, EventArgs e)
        {
            // These names are static, so they must be set before getSPISequence builds its text.
            SBCs.SBC.ReadFunction = this.readFunctionTextBox.Text;
            SBCs.SBC.WriteFunction = this.writeFunctionTextBox.Text;
            string sequence = this.getSBC().getSPISequence();
            this.outputRTB.Text = sequence;

            if (this.lastSequence != null)
            {
                foreach (Tuple<int, int> area in Hacks.Alignment.diff(sequence, this.lastSequence))
                {
                    // the line break stays out: Mono's RichTextBox miscounts a selection that crosses it
                    this.outputRTB.Select(area.Item1, Math.Max(0, area.Item2 - area.Item1 - 1));
                    this.outputRTB.SelectionColor = System.Drawing.Color.Red;
                }
            }
            this.lastSequence = sequence;
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Properties.Settings.Default.readFunction = this.readFunctionTextBox.Text;
            Properties.Settings.Default.writeFunction = this.writeFunctionTextBox.Text;
            // Writes the "index,state" form that the constructor parses.
            Properties.Settings.Default.state = this.sbcCombo.SelectedIndex + "," + this.getSBC().serialize();
            Properties.Settings.Default.Save();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The handlers for the combo box, the button and FormClosing are attached here, so this
        /// method must run before the constructor sets SelectedIndex.
        /// </summary>
        private void InitializeComponent()
        {
            this.logoPictureBox = new PictureBox();
            this.sbcLabel = new Label();
            this.sbcCombo = new ComboBox();
            this.readFunctionLabel = new Label();
            this.readFunctionTextBox = new TextBox();
            this.writeFunctionLabel = new Label();
            this.writeFunctionTextBox = new TextBox();
            this.generateButton = new Button();
            this.transceiverPanel = new FlowLayoutPanel();
            this.verticalSeparator1 = new Hacks.VerticalSeparator();
            this.outputRTB = new RichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.SuspendLayout();
            //
            // logoPictureBox
            //
            this.logoPictureBox.Image = Properties.Resources.BRIRARA_Signet_Pelrebex_Toolbox_RGB;
            this.logoPictureBox.Location = new System.Drawing.Point(12, 12);
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.Size = new System.Drawing.Size(160, 48);
            this.logoPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            this.logoPictureBox.TabIndex = 0;
            this.logoPictureBox.TabStop = false;
            //
            // sbcLabel
            //
            this.sbcLabel.AutoSize = true;
            this.sbcLabel.Location = new System.Drawing.Point(190, 15);
            this.sbcLabel.Name = "sbcLabel";
            this.sbcLabel.Size = new System.Drawing.Size(31, 13);
            this.sbcLabel.TabIndex = 1;
            this.sbcLabel.Text = "SBC:";
            //
            // sbcCombo
            //
            this.sbcCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.sbcCombo.FormattingEnabled = true;
            this.sbcCombo.Location = new System.Drawing.Point(230, 12);
            this.sbcCombo.Name = "sbcCombo";
            this.sbcCombo.Size = new System.Drawing.Size(150, 21);
            this.sbcCombo.TabIndex = 2;
            this.sbcCombo.SelectedIndexChanged += new EventHandler(this.sbcCombo_SelectedIndexChanged);
            //
            // readFunctionLabel
            //
            this.readFunctionLabel.AutoSize = true;
            this.readFunctionLabel.Location = new System.Drawing.Point(400, 15);
            this.readFunctionLabel.Name = "readFunctionLabel";
            this.readFunctionLabel.Size = new System.Drawing.Size(100, 13);
            this.readFunctionLabel.TabIndex = 3;
            this.readFunctionLabel.Text = "SPI read function:";
            //
            // readFunctionTextBox
            //
            this.readFunctionTextBox.Location = new System.Drawing.Point(510, 12);
            this.readFunctionTextBox.Name = "readFunctionTextBox";
            this.readFunctionTextBox.Size = new System.Drawing.Size(150, 20);
            this.readFunctionTextBox.TabIndex = 4;
            //
            // writeFunctionLabel
            //
            this.writeFunctionLabel.AutoSize = true;
            this.writeFunctionLabel.Location = new System.Drawing.Point(400, 42);
            this.writeFunctionLabel.Name = "writeFunctionLabel";
            this.writeFunctionLabel.Size = new System.Drawing.Size(100, 13);
            this.writeFunctionLabel.TabIndex = 5;
            this.writeFunctionLabel.Text = "SPI write function:";
            //
            // writeFunctionTextBox
            //
            this.writeFunctionTextBox.Location = new System.Drawing.Point(510, 39);
            this.writeFunctionTextBox.Name = "writeFunctionTextBox";
            this.writeFunctionTextBox.Size = new System.Drawing.Size(150, 20);
            this.writeFunctionTextBox.TabIndex = 6;
            //
            // generateButton
            //
            this.generateButton.Location = new System.Drawing.Point(680, 12);
            this.generateButton.Name = "generateButton";
            this.generateButton.Size = new System.Drawing.Size(100, 47);
            this.generateButton.TabIndex = 7;
            this.generateButton.Text = "Generate";
            this.generateButton.UseVisualStyleBackColor = true;
            this.generateButton.Click += new EventHandler(this.generateButton_Click);
            //
            // transceiverPanel
            //
            this.transceiverPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.transceiverPanel.AutoScroll = true;
            this.transceiverPanel.FlowDirection = FlowDirection.TopDown;
            this.transceiverPanel.Location = new System.Drawing.Point(12, 70);
            this.transceiverPanel.Name = "transceiverPanel";
            this.transceiverPanel.Size = new System.Drawing.Size(556, 560);
            this.transceiverPanel.TabIndex = 8;
            this.transceiverPanel.WrapContents = false;
            //
            // verticalSeparator1
            //
            this.verticalSeparator1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.verticalSeparator1.Location = new System.Drawing.Point(574, 70);
            this.verticalSeparator1.Name = "verticalSeparator1";
            this.verticalSeparator1.Size = new System.Drawing.Size(2, 560);
            this.verticalSeparator1.TabIndex = 9;
            //
            // outputRTB
            //
            this.outputRTB.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.outputRTB.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.outputRTB.Location = new System.Drawing.Point(582, 70);
            this.outputRTB.Name = "outputRTB";
            this.outputRTB.ReadOnly = true;
            this.outputRTB.Size = new System.Drawing.Size(466, 560);
            this.outputRTB.TabIndex = 10;
            this.outputRTB.Text = "";
            this.outputRTB.WordWrap = false;
            //
            // MainForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1060, 642);
            this.Controls.Add(this.outputRTB);
            this.Controls.Add(this.verticalSeparator1);
            this.Controls.Add(this.transceiverPanel);
            this.Controls.Add(this.generateButton);
            this.Controls.Add(this.writeFunctionTextBox);
            this.Controls.Add(this.writeFunctionLabel);
            this.Controls.Add(this.readFunctionTextBox);
            this.Controls.Add(this.readFunctionLabel);
            this.Controls.Add(this.sbcCombo);
            this.Controls.Add(this.sbcLabel);
            this.Controls.Add(this.logoPictureBox);
            this.Name = "MainForm";
            this.Text = "CAN Wake Configurator " + Properties.Resources.Version;
            this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
