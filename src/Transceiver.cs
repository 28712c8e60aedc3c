/*
 * A Windows Forms control that edits one CAN transceiver's wake-message settings: baud rate, CDR
 * clock, standard or extended ID and mask, DLC, eight payload bytes, and, for one special title, a
 * second baud list, a bit-rate ratio and a selective-wake choice. The constructor builds the
 * designer controls, switches layout for that title, adds the payload boxes and then sets the
 * initial state. Every hex text box feeds hexBox_TextChanged, which strips non-hex characters and
 * reruns the DLC or ID/mask checks that set error icons, payload box colors and the highlighted
 * binary views. serialize and deserialize turn the settings into and from a Base64 comma list, and
 * the get methods give callers the parsed values.
 */
namespace CAN_Wake_Configurator
{
    using System;
    using System.Windows.Forms;

    public class Transceiver : UserControl
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private ComboBox baudRateCombo;
        private ComboBox TRXbaudRateCombo;
        private Label label2;
        private CheckBox extendedCheckBox;
        private Label label3;
        private Label label4;
        private Label label5;
        private Hacks.HorizontalSeparator horizontalSeparator1;
        private Label label6;
        private CheckBox fdTolerantCheckBox;
        private ComboBox cdrCombo;
        private Label label7;
        private Label label7a;
        private Label titleLabel;
        private TextBox idTextBox;
        private Label label8;
        private Label label9;
        private ErrorProvider errorProvider1;
        private TextBox maskTextBox;
        private Label label10;
        private TextBox DLCTextBox;
        private Label transmissionSpeedLabel;
        private RadioButton transmissionSpeedRB5Mb;
        private RadioButton transmissionSpeedRB2Mb;
        private RichTextBox IDBinaryRTB;
        private RichTextBox maskBinaryRTB;
        /// <summary>
        /// Payload boxes indexed by byte position 0 to 7; they are built in configureFurther, not
        /// InitializeComponent, and are read by index in serialize, deserialize, dlcValueChanged
        /// and getData.
        /// </summary>
        private TextBox[] messageTextBox = new TextBox[8];
        private Label label12;
        private Label label11;
        private ComboBox Select_BR_Ratio;
        private ComboBox SEL_Wake_combo;

        /// <summary>
        /// The default title never matches the special title, so the standard layout is used.
        /// </summary>
        public Transceiver() : this("Unnamed Transceiver") { }

        public Transceiver(string title)
        {
            this.InitializeComponent();
            // An exact, case-sensitive match hides the CDR, FD and first baud controls and shows
            // the second baud list, ratio and wake controls; both baud combos sit at the same
            // point, so only one is visible. A null title throws here.
            if (title.Equals("TLE9255"))
            {
                label6.Visible = false;
                cdrCombo.Visible = false;
                fdTolerantCheckBox.Visible = false;
                baudRateCombo.Visible = false;
                TRXbaudRateCombo.Visible = true;
                SEL_Wake_combo.Visible = true;
                Select_BR_Ratio.Visible = true;
                label11.Visible = true;
                label12.Visible = true;

            }
            this.titleLabel.Text = title;
            // Must follow InitializeComponent, since it adds to Controls and setInitState works on
            // designer controls.
            this.configureFurther();
        }
        /// <summary>
        /// deserialize runs only after full construction, so the payload boxes it fills already
        /// exist.
        /// </summary>
        public Transceiver(string title, string values) : this(title) { this.deserialize(values); }

        private void configureFurther()
        {
            // Each box takes at most two hex characters, one byte, and shares the hex filter
            // handler.
            for (int i = 0; i < 8; i++)
            {
                this.messageTextBox[i] = new TextBox();
                this.messageTextBox[i].Name = "dataTextBox" + i;
                this.messageTextBox[i].Size = new System.Drawing.Size(21, 20);
                this.Controls.Add(this.messageTextBox[i]);
                this.messageTextBox[i].MaxLength = 2;
                this.messageTextBox[i].TextChanged += new EventHandler(hexBox_TextChanged);
            }

            // One row, 20 px apart from x 347, index 0 leftmost, level with the DLC box.
            int y_pos = 182;
            this.messageTextBox[0].Location = new System.Drawing.Point(347, y_pos);
            this.messageTextBox[1].Location = new System.Drawing.Point(367, y_pos);
            this.messageTextBox[2].Location = new System.Drawing.Point(387, y_pos);
            this.messageTextBox[3].Location = new System.Drawing.Point(407, y_pos);
            this.messageTextBox[4].Location = new System.Drawing.Point(427, y_pos);
            this.messageTextBox[5].Location = new System.Drawing.Point(447, y_pos);
            this.messageTextBox[6].Location = new System.Drawing.Point(467, y_pos);
            this.messageTextBox[7].Location = new System.Drawing.Point(487, y_pos);
            // Runs last because dlcValueChanged colors the payload boxes created above.
            this.setInitState();
        }

        private void setInitState()
        {
            // Selecting index 0 fires baudRateCombo_SelectedIndexChanged, filling cdrCombo for
            // "500kbps" and picking its first clock. The two handlers below ignore their
            // arguments, so null is passed; they draw the empty binary views and hide the speed
            // radios while FD is unchecked.
            this.baudRateCombo.SelectedIndex = 0;
            this.extendedCheckBox_CheckedChanged(null, null);
            this.fdTolerantCheckBox_CheckedChanged(null, null);
            this.dlcValueChanged();
        }

        private void baudRateCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each baud rate offers two clock names, e.g. "250kbps" gives "40MHz" then "20MHz".
            // TRXbaudRateCombo also uses this handler, but the list is still rebuilt from
            // baudRateCombo.
            this.cdrCombo.Items.Clear();
            if (this.baudRateCombo.SelectedItem.ToString().Equals("500kbps"))
            {
                this.cdrCombo.Items.Insert(0, "80MHz");
                this.cdrCombo.Items.Insert(1, "40MHz");
            }
            else if (this.baudRateCombo.SelectedItem.ToString().Equals("250kbps"))
            {
                this.cdrCombo.Items.Insert(0, "40MHz");
                this.cdrCombo.Items.Insert(1, "20MHz");
            }
            else if (this.baudRateCombo.SelectedItem.ToString().Equals("125kbps"))
            {
                this.cdrCombo.Items.Insert(0, "20MHz");
                this.cdrCombo.Items.Insert(1, "10MHz");
            }
            // The clock resets to the first entry on every baud change, so any CDR index must be
            // set after the baud index.
            this.cdrCombo.SelectedIndex = 0;
        }

        private void extendedCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.maskAndIDCheck();
        }

        public string serialize()
        {
            // Fields 0 to 7 are baud index, CDR index, extended, FD, ID, mask, DLC and 2Mb choice.
            // Booleans become "True" or "False". Hex fields cannot hold commas because the filter
            // keeps only 0-9 and A-F.
            string s = this.baudRateCombo.SelectedIndex + "," + this.cdrCombo.SelectedIndex + "," + this.extendedCheckBox.Checked.ToString() + "," + fdTolerantCheckBox.Checked.ToString() + "," + this.idTextBox.Text + "," + this.maskTextBox.Text + "," + this.DLCTextBox.Text + "," + this.transmissionSpeedRB2Mb.Checked.ToString();

            for (int i = 0; i < 8; i++)
            {
                // Payload bytes go to fields 8 to 15, empty boxes as empty fields.
                s += "," + this.messageTextBox[i].Text;
            }
            // Fields 16 to 18 hold the variant combo indexes, -1 when nothing is selected, for 19
            // fields in all.
            s += "," + this.TRXbaudRateCombo.SelectedIndex + "," + this.Select_BR_Ratio.SelectedIndex + "," + this.SEL_Wake_combo.SelectedIndex;
            // Base64 of the UTF-8 text makes the whole setting one token with no commas.
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(s));
        }

        public void deserialize(string s)
        {
            s = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(s));
            string[] values = s.Split(',');
            // Setting the baud index first refills the CDR list, so the CDR index below lands in
            // the right list.
            this.baudRateCombo.SelectedIndex = Convert.ToInt16(values[0]);
            this.cdrCombo.SelectedIndex = Convert.ToInt16(values[1]);
            // Set before the ID and mask, whose text changes rerun the range check in the matching
            // mode.
            this.extendedCheckBox.Checked = Convert.ToBoolean(values[2]);
            this.fdTolerantCheckBox.Checked = Convert.ToBoolean(values[3]);
            this.idTextBox.Text = values[4];
            this.maskTextBox.Text = values[5];
            this.DLCTextBox.Text = values[6];
            this.transmissionSpeedRB2Mb.Checked = Convert.ToBoolean(values[7]);
            // Both radios are set from the same field, so exactly one ends up checked.
            this.transmissionSpeedRB5Mb.Checked = !Convert.ToBoolean(values[7]);

            for (int i = 0; i < 8; i++)
            {
                this.messageTextBox[i].Text = values[i + 8];
            }
            // A 16-field list still loads and leaves the three variant combos as they were.
            if (values.Length > 16)
            {
                this.TRXbaudRateCombo.SelectedIndex = Convert.ToInt16(values[16]);
                this.Select_BR_Ratio.SelectedIndex = Convert.ToInt16(values[17]);
                this.SEL_Wake_combo.SelectedIndex = Convert.ToInt16(values[18]);
            }
        }

        private void dlcValueChanged()
        {
            // The box holds one hex digit, 0 to F; anything above 8 is flagged, and the error text
            // is cleared otherwise.
            if (this.DLCTextBox.Text.Length > 0 && Convert.ToUInt32(this.DLCTextBox.Text, 16) > 8)
            {
                this.errorProvider1.SetError(DLCTextBox, "Values more than 0X8 are not supported in NON-FD CAN.");
            }
            else
            {
                this.errorProvider1.SetError(DLCTextBox, "");
            }
            // E.g. "5" makes boxes 0 to 4 white and 5 to 7 khaki; "C" gives 12, which the first
            // loop caps at 8, so all stay white and the second loop does not run.
            int dataBytes = (this.DLCTextBox.Text.Length != 0 ? Convert.ToInt16(this.DLCTextBox.Text, 16) : 0);

            for (int i = 0; i < dataBytes && i < 8; i++)
            {
                this.messageTextBox[i].BackColor = System.Drawing.Color.White;
            }

            for (int i = dataBytes; i < 8; i++)
            {
                this.messageTextBox[i].BackColor = System.Drawing.Color.Khaki;
            }
        }

        /// <summary>
        /// mask is the formatted mask string, or empty when the ID or mask is out of range.
        /// </summary>
        private void updateIDBinaryRepresentaion(string mask)
        {
            // Convert.ToInt32 reads eight hex digits as two's complement, so "FFFFFFFF" is -1 with
            // 32 ones, cut below to its low 29 bits.
            string binary = this.idTextBox.Text.Length > 0 ? Convert.ToString(Convert.ToInt32(this.idTextBox.Text, 16), 2) : "";
            if (binary.Length > 29)
            {
                binary = binary.Remove(0, binary.Length - 29);
            }

            // Pads to 11 bits for standard IDs or 29 for extended ones; a longer string is left as
            // is.
            int padding = (this.extendedCheckBox.Checked ? 29 : 11) - binary.Length;
            if (padding > 0)
            {
                binary = new string('0', padding) + binary;
            }

            string formatted = "";
            for (int i = 0; i < binary.Length; i++)
            {
                // A " . " goes after each bit whose remaining count is 1 mod 4 and above 1,
                // grouping fours from the right: 11 bits give 3, 4, 4, and 29 bits give 1 then
                // seven groups of 4.
                formatted += binary[i].ToString() + ((((binary.Length - i) % 4 == 1) && (binary.Length - i) > 1) ? " . " : "");
            }

            // The two-character ": " prefix is why the highlight below starts at i + 2.
            this.IDBinaryRTB.Text = ": " + formatted;

            // When both values are in range, both strings have the same width and separators, so
            // each '1' in the mask highlights the matching ID character.
            for (int i = 0; i < mask.Length; i++)
            {
                if (mask[i] == '1')
                {
                    this.IDBinaryRTB.SelectionStart = i + 2;
                    this.IDBinaryRTB.SelectionLength = 1;
                    this.IDBinaryRTB.SelectionBackColor = System.Drawing.Color.FromArgb(12311807);
                }
            }
        }

        private string updateMaskBinaryRepresentation()
        {
            // Same parse, trim, pad and grouping as the ID view; the returned string lacks the ":
            // " prefix.
            string binary = this.maskTextBox.Text.Length > 0 ? Convert.ToString(Convert.ToInt32(this.maskTextBox.Text, 16), 2) : "";
            if (binary.Length > 29)
            {
                binary = binary.Remove(0, binary.Length - 29);
            }

            int padding = (this.extendedCheckBox.Checked ? 29 : 11) - binary.Length;
            if (padding > 0)
            {
                binary = new string('0', padding) + binary;
            }

            string formatted = "";
            for (int i = 0; i < binary.Length; i++)
            {
                formatted += binary[i].ToString() + ((((binary.Length - i) % 4 == 1) && (binary.Length - i) > 1) ? " . " : "");
            }

            this.maskBinaryRTB.Text = ": " + formatted;
            return formatted;
        }

        private void maskAndIDCheck()
        {
            bool anyError = false;
            // Limits are 0x7FF, 11 bits, for standard IDs and 0x1FFFFFFF, 29 bits, for extended
            // ones, checked separately for ID and mask.
            if (this.extendedCheckBox.Checked)
            {
                if (this.idTextBox.Text.Length > 0 && Convert.ToUInt32(this.idTextBox.Text, 16) > 0x1FFFFFFF)
                {
                    this.errorProvider1.SetError(this.idTextBox, "Values more than 0X1FFF FFFF not possible");
                    anyError = true;
                }
                else
                {
                    this.errorProvider1.SetError(this.idTextBox, "");
                }
            }
            else
            {
                if (this.idTextBox.Text.Length > 0 && Convert.ToUInt32(this.idTextBox.Text, 16) > 0x000007FF)
                {
                    this.errorProvider1.SetError(this.idTextBox, "Values more than 0X7FF not possible");
                    anyError = true;
                }
                else
                {
                    this.errorProvider1.SetError(this.idTextBox, "");
                }
            }

            if (this.extendedCheckBox.Checked)
            {
                if (this.maskTextBox.Text.Length > 0 && Convert.ToUInt32(this.maskTextBox.Text, 16) > 0x1FFFFFFF)
                {
                    this.errorProvider1.SetError(this.maskTextBox, "Values more than 0X1FFF FFFF not possible");
                    anyError = true;
                }
                else
                {
                    this.errorProvider1.SetError(this.maskTextBox, "");
                }
            }
            else
            {
                if (this.maskTextBox.Text.Length > 0 && Convert.ToUInt32(this.maskTextBox.Text, 16) > 0x000007FF)
                {
                    this.errorProvider1.SetError(this.maskTextBox, "Values more than 0X7FF not possible");
                    anyError = true;
                }
                else
                {
                    this.errorProvider1.SetError(this.maskTextBox, "");
                }
            }

            // The mask view is always redrawn; the ID is highlighted only without errors, since an
            // oversized value breaks the equal-width layout.
            string formatedMask = updateMaskBinaryRepresentation();
            if (anyError)
            {
                updateIDBinaryRepresentaion("");
            }
            else
            {
                updateIDBinaryRepresentaion(formatedMask);
            }
        }

        private void fdTolerantCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The speed label and radios show only while the FD box is checked.
            this.transmissionSpeedLabel.Visible = this.fdTolerantCheckBox.Checked;
            this.transmissionSpeedRB2Mb.Visible = this.fdTolerantCheckBox.Checked;
            this.transmissionSpeedRB5Mb.Visible = this.fdTolerantCheckBox.Checked;
        }

        private void hexBox_TextChanged(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            int selectionStart = tb.SelectionStart;
            int extraCount = 0;

            if (sender is TextBox)
            {
                string s = "";
                // Uppercases, keeps only 0-9 and A-F, and counts dropped characters.
                string text = tb.Text.ToUpper();
                for (int i = 0; i < text.Length; i++)
                {
                    char c = text[i];
                    if ((c >= 'A' && c <= 'F') || (c >= '0' && c <= '9'))
                    {
                        s += c.ToString();
                    }
                    else
                    {
                        extraCount++;
                    }
                }
                tb.Text = s;
                // The caret moves back by the dropped count, e.g. typing "G" after "1" with caret
                // 2 leaves "1" with caret 1.
                tb.SelectionStart = selectionStart - extraCount;

                // Payload boxes need no further check; DLC and the ID/mask pair each rerun their
                // own check.
                if (sender.Equals(this.DLCTextBox))
                {
                    this.dlcValueChanged();
                }
                else if(sender.Equals(this.maskTextBox) || sender.Equals(this.idTextBox))
                {
                    this.maskAndIDCheck();
                }
            }
        }

        public byte getCDRValue()
        {
            // Maps clock names to codes 0 to 3; no selection casts to null, which falls to default
            // and gives 0xFF.
            switch ((string)cdrCombo.SelectedItem)
            {
                case "80MHz": return 0;
                case "40MHz": return 1;
                case "20MHz": return 2;
                case "10MHz": return 3;
                default: return 0xFF;
            }
        }

        public string getBaudRate()
        {
            return (string)this.baudRateCombo.SelectedItem;
        }

        public string TRXgetBaudRate()
        {
            // TRX, ratio and wake combos get no selection at construction, so these return null
            // until the user or deserialize picks one.
            return (string)this.TRXbaudRateCombo.SelectedItem;
        }

        public string SelWake()
        {
            return (string)this.SEL_Wake_combo.SelectedItem;
        }

        public string selBR()
        {
            return (string)this.Select_BR_Ratio.SelectedItem;
        }

        public bool isExtended()
        {
            return this.extendedCheckBox.Checked;
        }

        public bool isFDTolerrant()
        {
            return this.fdTolerantCheckBox.Checked;
        }

        public int getID()
        {
            // An empty box gives 0; eight digits above 7FFFFFFF come back negative as two's
            // complement.
            return (this.idTextBox.Text.Length == 0 ? 0 : Convert.ToInt32(this.idTextBox.Text, 16));
        }

        public int getMask()
        {
            return (this.maskTextBox.Text.Length == 0 ? 0 : Convert.ToInt32(this.maskTextBox.Text, 16));
        }

        public byte getDLC()
        {
            // One hex digit, 0 to 15, returned without the DLC's limit of 8.
            return (this.DLCTextBox.Text.Length == 0 ? (byte)0x00 : Convert.ToByte(this.DLCTextBox.Text, 16));
        }

        public TRANSMISSION_SPEED getTransmissionSpeed()
        {
            // The radios form one group, so anything but 2Mb reads as 5Mb.
            return (this.transmissionSpeedRB2Mb.Checked ? TRANSMISSION_SPEED.TWO_MEGA_BIT : TRANSMISSION_SPEED.FIVE_MEGA_BIT);
        }

        public byte[] getData()
        {
            // Always eight bytes whatever the DLC, empty boxes as 0.
            byte[] data = new byte[8];
            for (int i = 0; i < 8; i++)
            {
                if (this.messageTextBox[i].Text.Length == 0)
                {
                    data[i] = 0x00;
                }
                else
                {
                    data[i] = Convert.ToByte(this.messageTextBox[i].Text, 16);
                }
            }
            return data;
        }

        private void label7a_Click(object sender, EventArgs e)
        {
        }

        private void Select_BR_Ratio_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void SEL_Wake_combo_SelcetedIndexChanged(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // This also disposes errorProvider1, which was created in components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new Label();
            this.baudRateCombo = new ComboBox();
            this.TRXbaudRateCombo = new ComboBox();
            this.label2 = new Label();
            this.extendedCheckBox = new CheckBox();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.fdTolerantCheckBox = new CheckBox();
            this.cdrCombo = new ComboBox();
            this.label7 = new Label();
            this.label7a = new Label();
            this.titleLabel = new Label();
            this.idTextBox = new TextBox();
            this.label8 = new Label();
            this.label9 = new Label();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.maskTextBox = new TextBox();
            this.DLCTextBox = new TextBox();
            this.label10 = new Label();
            this.transmissionSpeedRB2Mb = new RadioButton();
            this.transmissionSpeedRB5Mb = new RadioButton();
            this.transmissionSpeedLabel = new Label();
            this.IDBinaryRTB = new RichTextBox();
            this.maskBinaryRTB = new RichTextBox();
            this.horizontalSeparator1 = new Hacks.HorizontalSeparator();
            this.label11 = new Label();
            this.label12 = new Label();
            this.Select_BR_Ratio = new ComboBox();
            this.SEL_Wake_combo = new ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(290, 138);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Baudrate:";
            //
            // baudRateCombo
            //
            this.baudRateCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.baudRateCombo.FormattingEnabled = true;
            this.baudRateCombo.Items.AddRange(new object[] { "500kbps", "250kbps", "125kbps" });
            this.baudRateCombo.Location = new System.Drawing.Point(346, 135);
            this.baudRateCombo.Name = "baudRateCombo";
            this.baudRateCombo.Size = new System.Drawing.Size(121, 21);
            this.baudRateCombo.TabIndex = 1;
            this.baudRateCombo.SelectedIndexChanged += new EventHandler(this.baudRateCombo_SelectedIndexChanged);
            //
            // TRXbaudRateCombo
            //
            this.TRXbaudRateCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.TRXbaudRateCombo.FormattingEnabled = true;
            this.TRXbaudRateCombo.Items.AddRange(new object[] { "1000kbps", "500kbps", "250kbps", "125kbps" });
            this.TRXbaudRateCombo.Location = new System.Drawing.Point(346, 135);
            this.TRXbaudRateCombo.Name = "TRXbaudRateCombo";
            this.TRXbaudRateCombo.Size = new System.Drawing.Size(121, 21);
            this.TRXbaudRateCombo.TabIndex = 1;
            this.TRXbaudRateCombo.Visible = false;
            this.TRXbaudRateCombo.SelectedIndexChanged += new EventHandler(this.baudRateCombo_SelectedIndexChanged);
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(33, 77);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Message ID:";
            //
            // extendedCheckBox
            //
            this.extendedCheckBox.AutoSize = true;
            this.extendedCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.extendedCheckBox.Location = new System.Drawing.Point(31, 49);
            this.extendedCheckBox.Name = "extendedCheckBox";
            this.extendedCheckBox.Size = new System.Drawing.Size(87, 17);
            this.extendedCheckBox.TabIndex = 3;
            this.extendedCheckBox.Text = "extended ID:";
            this.extendedCheckBox.UseVisualStyleBackColor = true;
            this.extendedCheckBox.CheckedChanged += new EventHandler(this.extendedCheckBox_CheckedChanged);
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(49, 106);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(50, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "ID Mask:";
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(22, 184);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Message DLC:";
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(269, 185);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(48, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Payload:";
            //
            // label6
            //
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(66, 143);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(33, 13);
            this.label6.TabIndex = 13;
            this.label6.Text = "CDR:";
            //
            // fdTolerantCheckBox
            //
            this.fdTolerantCheckBox.AutoSize = true;
            this.fdTolerantCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.fdTolerantCheckBox.Location = new System.Drawing.Point(164, 49);
            this.fdTolerantCheckBox.Name = "fdTolerantCheckBox";
            this.fdTolerantCheckBox.RightToLeft = RightToLeft.No;
            this.fdTolerantCheckBox.Size = new System.Drawing.Size(110, 17);
            this.fdTolerantCheckBox.TabIndex = 4;
            this.fdTolerantCheckBox.Text = "CAN FD Tolerant:";
            this.fdTolerantCheckBox.UseVisualStyleBackColor = true;
            this.fdTolerantCheckBox.CheckedChanged += new EventHandler(this.fdTolerantCheckBox_CheckedChanged);
            //
            // cdrCombo
            //
            this.cdrCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cdrCombo.FormattingEnabled = true;
            this.cdrCombo.Location = new System.Drawing.Point(108, 140);
            this.cdrCombo.Name = "cdrCombo";
            this.cdrCombo.Size = new System.Drawing.Size(121, 21);
            this.cdrCombo.TabIndex = 2;
            //
            // label7
            //
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(323, 185);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(19, 13);
            this.label7.TabIndex = 16;
            this.label7.Text = "0x";
            //
            // label7a
            //
            this.label7a.AutoSize = true;
            this.label7a.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7a.Location = new System.Drawing.Point(314, 202);
            this.label7a.Name = "label7a";
            this.label7a.Size = new System.Drawing.Size(187, 13);
            this.label7a.TabIndex = 77;
            this.label7a.Text = "Byte  7   6  5  4  3  2   1  0";
            this.label7a.Click += new EventHandler(this.label7a_Click);
            //
            // titleLabel
            //
            this.titleLabel.AutoSize = true;
            this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.Location = new System.Drawing.Point(4, 14);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(107, 20);
            this.titleLabel.TabIndex = 24;
            this.titleLabel.Text = "Transceiver <i>";
            //
            // idTextBox
            //
            this.idTextBox.Location = new System.Drawing.Point(131, 74);
            this.idTextBox.MaxLength = 8;
            this.idTextBox.Name = "idTextBox";
            this.idTextBox.Size = new System.Drawing.Size(62, 20);
            this.idTextBox.TabIndex = 5;
            this.idTextBox.TextChanged += new EventHandler(this.hexBox_TextChanged);
            //
            // label8
            //
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(105, 78);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(19, 13);
            this.label8.TabIndex = 29;
            this.label8.Text = "0x";
            //
            // label9
            //
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(105, 107);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(19, 13);
            this.label9.TabIndex = 32;
            this.label9.Text = "0x";
            //
            // errorProvider1
            //
            this.errorProvider1.ContainerControl = this;
            //
            // maskTextBox
            //
            this.maskTextBox.Location = new System.Drawing.Point(131, 103);
            this.maskTextBox.MaxLength = 8;
            this.maskTextBox.Name = "maskTextBox";
            this.maskTextBox.Size = new System.Drawing.Size(62, 20);
            this.maskTextBox.TabIndex = 6;
            this.maskTextBox.TextChanged += new EventHandler(this.hexBox_TextChanged);
            //
            // DLCTextBox
            //
            this.DLCTextBox.Location = new System.Drawing.Point(130, 182);
            this.DLCTextBox.MaxLength = 1;
            this.DLCTextBox.Name = "DLCTextBox";
            this.DLCTextBox.Size = new System.Drawing.Size(15, 20);
            this.DLCTextBox.TabIndex = 7;
            this.DLCTextBox.TextChanged += new EventHandler(this.hexBox_TextChanged);
            //
            // label10
            //
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(105, 186);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(19, 13);
            this.label10.TabIndex = 35;
            this.label10.Text = "0x";
            //
            // transmissionSpeedRB2Mb
            //
            this.transmissionSpeedRB2Mb.AutoSize = true;
            this.transmissionSpeedRB2Mb.Checked = true;
            this.transmissionSpeedRB2Mb.Location = new System.Drawing.Point(421, 48);
            this.transmissionSpeedRB2Mb.Name = "transmissionSpeedRB2Mb";
            this.transmissionSpeedRB2Mb.Size = new System.Drawing.Size(46, 17);
            this.transmissionSpeedRB2Mb.TabIndex = 36;
            this.transmissionSpeedRB2Mb.TabStop = true;
            this.transmissionSpeedRB2Mb.Text = "2Mb";
            this.transmissionSpeedRB2Mb.UseVisualStyleBackColor = true;
            //
            // transmissionSpeedRB5Mb
            //
            this.transmissionSpeedRB5Mb.AutoSize = true;
            this.transmissionSpeedRB5Mb.Location = new System.Drawing.Point(473, 48);
            this.transmissionSpeedRB5Mb.Name = "transmissionSpeedRB5Mb";
            this.transmissionSpeedRB5Mb.Size = new System.Drawing.Size(46, 17);
            this.transmissionSpeedRB5Mb.TabIndex = 37;
            this.transmissionSpeedRB5Mb.Text = "5Mb";
            this.transmissionSpeedRB5Mb.UseVisualStyleBackColor = true;
            //
            // transmissionSpeedLabel
            //
            this.transmissionSpeedLabel.AutoSize = true;
            this.transmissionSpeedLabel.Location = new System.Drawing.Point(288, 50);
            this.transmissionSpeedLabel.Name = "transmissionSpeedLabel";
            this.transmissionSpeedLabel.Size = new System.Drawing.Size(117, 13);
            this.transmissionSpeedLabel.TabIndex = 38;
            this.transmissionSpeedLabel.Text = "Transmission Baudrate:";
            //
            // IDBinaryRTB
            //
            this.IDBinaryRTB.BorderStyle = BorderStyle.None;
            this.IDBinaryRTB.Location = new System.Drawing.Point(211, 76);
            this.IDBinaryRTB.Name = "IDBinaryRTB";
            this.IDBinaryRTB.ReadOnly = true;
            this.IDBinaryRTB.Size = new System.Drawing.Size(299, 20);
            this.IDBinaryRTB.TabIndex = 39;
            this.IDBinaryRTB.Text = "";
            //
            // maskBinaryRTB
            //
            this.maskBinaryRTB.BorderStyle = BorderStyle.None;
            this.maskBinaryRTB.Location = new System.Drawing.Point(211, 105);
            this.maskBinaryRTB.Name = "maskBinaryRTB";
            this.maskBinaryRTB.ReadOnly = true;
            this.maskBinaryRTB.Size = new System.Drawing.Size(299, 20);
            this.maskBinaryRTB.TabIndex = 40;
            this.maskBinaryRTB.Text = "";
            //
            // horizontalSeparator1
            //
            this.horizontalSeparator1.Location = new System.Drawing.Point(3, 36);
            this.horizontalSeparator1.MaximumSize = new System.Drawing.Size(2000, 2);
            this.horizontalSeparator1.MinimumSize = new System.Drawing.Size(0, 2);
            this.horizontalSeparator1.Name = "horizontalSeparator1";
            this.horizontalSeparator1.Size = new System.Drawing.Size(514, 2);
            this.horizontalSeparator1.TabIndex = 12;
            //
            // label11
            //
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(290, 244);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(53, 13);
            this.label11.TabIndex = 78;
            this.label11.Text = "BR Ratio:";
            this.label11.Visible = false;
            //
            // label12
            //
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(19, 244);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(86, 13);
            this.label12.TabIndex = 79;
            this.label12.Text = "Selective Wake:";
            this.label12.Visible = false;
            //
            // Select_BR_Ratio
            //
            this.Select_BR_Ratio.DropDownStyle = ComboBoxStyle.DropDownList;
            this.Select_BR_Ratio.FormattingEnabled = true;
            this.Select_BR_Ratio.Items.AddRange(new object[] { "4", "10" });
            this.Select_BR_Ratio.Location = new System.Drawing.Point(346, 239);
            this.Select_BR_Ratio.Name = "Select_BR_Ratio";
            this.Select_BR_Ratio.Size = new System.Drawing.Size(121, 21);
            this.Select_BR_Ratio.TabIndex = 80;
            this.Select_BR_Ratio.Visible = false;
            this.Select_BR_Ratio.SelectedIndexChanged += new EventHandler(this.Select_BR_Ratio_SelectedIndexChanged);
            //
            // SEL_Wake_combo
            //
            this.SEL_Wake_combo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.SEL_Wake_combo.FormattingEnabled = true;
            this.SEL_Wake_combo.Items.AddRange(new object[] { "Enable", "Disable" });
            this.SEL_Wake_combo.Location = new System.Drawing.Point(108, 239);
            this.SEL_Wake_combo.Name = "SEL_Wake_combo";
            this.SEL_Wake_combo.Size = new System.Drawing.Size(121, 21);
            this.SEL_Wake_combo.TabIndex = 81;
            this.SEL_Wake_combo.Visible = false;
            this.SEL_Wake_combo.SelectedIndexChanged += new EventHandler(this.SEL_Wake_combo_SelcetedIndexChanged);
            //
            // Transceiver
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.SEL_Wake_combo);
            this.Controls.Add(this.Select_BR_Ratio);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.maskBinaryRTB);
            this.Controls.Add(this.IDBinaryRTB);
            this.Controls.Add(this.transmissionSpeedLabel);
            this.Controls.Add(this.transmissionSpeedRB5Mb);
            this.Controls.Add(this.transmissionSpeedRB2Mb);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.DLCTextBox);
            this.Controls.Add(this.maskTextBox);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.idTextBox);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label7a);
            this.Controls.Add(this.cdrCombo);
            this.Controls.Add(this.fdTolerantCheckBox);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.horizontalSeparator1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.extendedCheckBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.baudRateCombo);
            this.Controls.Add(this.TRXbaudRateCombo);
            this.Controls.Add(this.label1);
            this.Name = "Transceiver";
            this.Size = new System.Drawing.Size(526, 276);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// FIVE_MEGA_BIT takes the value 1 after TWO_MEGA_BIT's 0.
        /// </summary>
        public enum TRANSMISSION_SPEED { TWO_MEGA_BIT = 0, FIVE_MEGA_BIT };
    }
}
