/*
 * Drives MainForm through its controls, found by name, to check the title, the chip list,
 * generated SPI code, red marking of changed output lines and the restored session. SetUp saves
 * known function names and an empty state to the settings before it builds and shows a new form,
 * so tests start alike. TearDown disposes whichever form the field holds. AlignmentTests checks
 * the line ranges that Hacks.Alignment.diff returns.
 */
namespace CAN_Wake_Configurator.Tests
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using NUnit.Framework;

    public class MainFormTests
    {
        private MainForm form;

        [SetUp]
        public void startWithKnownSettings()
        {
            // Save writes these values before the form is built, and the expected lines in later
            // tests use the spiRead and spiWrite names set here.
            Properties.Settings.Default.readFunction = "spiRead";
            Properties.Settings.Default.writeFunction = "spiWrite";
            Properties.Settings.Default.state = "";
            Properties.Settings.Default.Save();
            this.form = new MainForm();
            this.form.Show();
        }

        [TearDown]
        public void closeForm()
        {
            this.form.Dispose();
        }

        private Control control(string name)
        {
            return this.form.Controls[name];
        }

        private Transceiver transceiver(int i)
        {
            // Index i is the order in transceiverPanel's Controls, and the cast throws
            // InvalidCastException if that child isn't a Transceiver.
            return (Transceiver)this.control("transceiverPanel").Controls[i];
        }

        private void generate()
        {
            ((Button)this.control("generateButton")).PerformClick();
        }

        [Test]
        public void startShowsLogoAndVersionInTitle()
        {
            Assert.AreEqual("CAN Wake Configurator 1.0.0.1", this.form.Text);
            Assert.IsNotNull(((PictureBox)this.control("logoPictureBox")).Image);
        }

        [Test]
        public void choosingAChipShowsItsTransceivers()
        {
            ComboBox chips = (ComboBox)this.control("sbcCombo");
            CollectionAssert.AreEqual(new[] { "Lite SBC", "MCP SBC", "MR SBC", "TLE9255" }, chips.Items.Cast<object>().Select(chip => chip.ToString()));
            // Expected panel sizes in list order: Lite SBC 1, MCP SBC 4, MR SBC 1, TLE9255 1.
            int[] counts = { 1, 4, 1, 1 };
            for (int i = 0; i < 4; i++)
            {
                chips.SelectedIndex = i;
                Assert.AreEqual(counts[i], this.control("transceiverPanel").Controls.Count);
                // The panel must hold the chip's own transceivers in the same order.
                CollectionAssert.AreEqual(((SBCs.SBC)chips.Items[i]).transceivers, this.control("transceiverPanel").Controls);
            }
        }

        [Test]
        public void generatedCodeCallsTheNamedSpiFunctions()
        {
            this.control("readFunctionTextBox").Text = "mySpiRead";
            this.control("writeFunctionTextBox").Text = "mySpiWrite";
            this.generate();
            string output = this.control("outputRTB").Text;
            // The leading newline makes each expected call start an output line.
            StringAssert.Contains("\nbyte M_S_CTRL_VAL = mySpiRead(0b00000001); // Reading value of M_S_CTRL.", output);
            StringAssert.Contains("\nmySpiWrite(0b10000001, M_S_CTRL_VAL); // Setting value for M_S_CTRL.", output);
        }

        [Test]
        public void secondGenerateMarksOnlyTheChangedLines()
        {
            // The first generate gives earlier output for the second generate to differ from.
            this.generate();
            ((TextBox)this.transceiver(0).Controls["DLCTextBox"]).AppendText("5");
            // Appending 5 to the DLC box changes only the SWK_DLC_CTRL write, to 0x05.
            this.generate();

            RichTextBox output = (RichTextBox)this.control("outputRTB");
            string changed = "spiWrite(0b10101011, 0b00000101); // Setting value 0x05 for SWK_DLC_CTRL.";
            string unchanged = "spiWrite(0b10100011, 0b00000000); // Setting value 0x00 for SWK_ID3_CTRL.";
            int start = output.Text.IndexOf(changed);
            // Checking both the first and the last character shows the red covers the whole
            // changed line, while a line whose text is unchanged keeps another colour.
            Assert.AreEqual(Color.Red, colourAt(output, start));
            Assert.AreEqual(Color.Red, colourAt(output, start + changed.Length - 1));
            Assert.AreNotEqual(Color.Red, colourAt(output, output.Text.IndexOf(unchanged)));
        }

        private static Color colourAt(RichTextBox box, int position)
        {
            // With one character selected, SelectionColor reports that character's colour.
            box.Select(position, 1);
            return box.SelectionColor;
        }

        [Test]
        public void restartRestoresChipTransceiversAndFunctionNames()
        {
            ((ComboBox)this.control("sbcCombo")).SelectedIndex = 1;
            ((TextBox)this.transceiver(2).Controls["idTextBox"]).AppendText("7A");
            // Index 1 chose MCP SBC and the third of its four transceivers got ID 7A, and these
            // names complete the state that should survive a restart.
            this.control("readFunctionTextBox").Text = "rd";
            this.control("writeFunctionTextBox").Text = "wr";
            // The test expects closing the form to store the chip, the transceiver values and the
            // names in the settings.
            this.form.Close();

            // Reload drops the in-memory setting values, so the next form sees only what was
            // saved.
            Properties.Settings.Default.Reload();
            this.form = new MainForm();
            Assert.AreEqual("MCP SBC", ((ComboBox)this.control("sbcCombo")).SelectedItem.ToString());
            Assert.AreEqual("7A", this.transceiver(2).Controls["idTextBox"].Text);
            // An empty second transceiver shows the ID returned to its own panel only.
            Assert.AreEqual("", this.transceiver(1).Controls["idTextBox"].Text);
            Assert.AreEqual("rd", this.control("readFunctionTextBox").Text);
            Assert.AreEqual("wr", this.control("writeFunctionTextBox").Text);
        }
    }

    /// <summary>
    /// For each changed line, a range runs from the line's start to one past its end, as if a
    /// newline always followed. For example, X in "a\nb\nX" gives (4, 6), though the text has only
    /// 5 characters.
    /// </summary>
    public class AlignmentTests
    {
        // Alignment.diff(new, previous) gives the (start, end) character ranges of the new text's changed lines
        [TestCase("a\nX\nc", "a\nb\nc", 2, 4, TestName = "changed middle line")]
        [TestCase("a\nb\nX", "a\nb\nc", 4, 6, TestName = "changed last line")]
        [TestCase("a\nN\nb", "a\nb", 2, 4, TestName = "added line")]
        public void diffMarksTheNewTextsChangedLine(string newText, string previous, int start, int end)
        {
            CollectionAssert.AreEqual(new[] { Tuple.Create(start, end) }, Hacks.Alignment.diff(newText, previous));
        }

        [Test]
        public void diffMarksTheLineBeforeARemovedLine()
        {
            // With b removed and c unchanged, the range (0, 2) covers a, the line before the gap.
            CollectionAssert.AreEqual(new[] { Tuple.Create(0, 2) }, Hacks.Alignment.diff("a\nc", "a\nb\nc"));
        }
    }
}
