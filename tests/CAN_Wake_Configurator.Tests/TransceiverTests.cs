/*
 * Tests one Transceiver control on its own, setting child controls by name and reading back text,
 * colours, visibility and validation errors. Errors come from the private errorProvider1 field,
 * read by reflection, where an empty string means no error. Visibility and typing tests host the
 * control in a form shown through show, since a control reports Visible only while its parent is
 * shown. The constructor's chip name picks the layout, and "TLE9255" shows its own choices.
 */
namespace CAN_Wake_Configurator.Tests
{
    using System.Drawing;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using NUnit.Framework;
    using static TestHelpers;

    public class TransceiverTests
    {
        private static string errorOn(Transceiver transceiver, string box)
        {
            // If errorProvider1 is renamed, GetField returns null and this line throws.
            ErrorProvider errors = (ErrorProvider)typeof(Transceiver).GetField("errorProvider1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(transceiver);
            return errors.GetError(transceiver.Controls[box]);
        }

        [Test]
        public void hexBoxesKeepOnlyHexDigits()
        {
            Transceiver transceiver = new Transceiver("T");
            using (show(transceiver))
            {
                TextBox mask = (TextBox)transceiver.Controls["maskTextBox"];
                // Typing 7, x and f leaves "7F": the x is dropped and the f is upper-cased.
                mask.AppendText("7");
                mask.AppendText("x");
                mask.AppendText("f");
                Assert.AreEqual("7F", mask.Text);
            }
        }

        [Test]
        public void idAndMaskAboveTheirLimitAreMarked()
        {
            Transceiver transceiver = new Transceiver("T");
            // A standard ID may go up to 0x7FF, and 0x800 is flagged on both the ID box and the
            // mask box.
            transceiver.Controls["idTextBox"].Text = "7FF";
            Assert.AreEqual("", errorOn(transceiver, "idTextBox"));
            transceiver.Controls["idTextBox"].Text = "800";
            transceiver.Controls["maskTextBox"].Text = "800";
            Assert.AreNotEqual("", errorOn(transceiver, "idTextBox"));
            Assert.AreNotEqual("", errorOn(transceiver, "maskTextBox"));

            ((CheckBox)transceiver.Controls["extendedCheckBox"]).Checked = true;
            // With extended ticked, 0x800 no longer errors, but mask 0x20000000, just past 29
            // bits, still does.
            Assert.AreEqual("", errorOn(transceiver, "idTextBox"));
            transceiver.Controls["maskTextBox"].Text = "20000000";
            Assert.AreNotEqual("", errorOn(transceiver, "maskTextBox"));
        }

        [Test]
        public void idAndMaskAreShownInBinary()
        {
            Transceiver transceiver = new Transceiver("T");
            transceiver.Controls["idTextBox"].Text = "123";
            transceiver.Controls["maskTextBox"].Text = "7F0";
            // Eleven standard bits are grouped 3-4-4, so 0x123 shows as 001 . 0010 . 0011.
            // Extended shows 29 bits as 1 bit plus seven groups of 4.
            Assert.AreEqual(": 001 . 0010 . 0011", transceiver.Controls["IDBinaryRTB"].Text);
            Assert.AreEqual(": 111 . 1111 . 0000", transceiver.Controls["maskBinaryRTB"].Text);
            ((CheckBox)transceiver.Controls["extendedCheckBox"]).Checked = true;
            Assert.AreEqual(": 0 . 0000 . 0000 . 0000 . 0000 . 0001 . 0010 . 0011", transceiver.Controls["IDBinaryRTB"].Text);
        }

        [Test]
        public void dlcAboveEightIsFlaggedAndPayloadPastItTurnsKhaki()
        {
            Transceiver transceiver = new Transceiver("T");
            transceiver.Controls["DLCTextBox"].Text = "9";
            Assert.AreNotEqual("", errorOn(transceiver, "DLCTextBox"));
            transceiver.Controls["DLCTextBox"].Text = "3";
            Assert.AreEqual("", errorOn(transceiver, "DLCTextBox"));
            for (int i = 0; i < 8; i++)
            {
                // DLC 3 leaves payload bytes 0 to 2 white and turns bytes 3 to 7 khaki.
                Assert.AreEqual(i < 3 ? Color.White : Color.Khaki, transceiver.Controls["dataTextBox" + i].BackColor, "payload byte " + i);
            }
        }

        [Test]
        public void cdrChoicesFollowTheBaudRate()
        {
            Transceiver transceiver = new Transceiver("T");
            ComboBox baudRate = (ComboBox)transceiver.Controls["baudRateCombo"];
            ComboBox cdr = (ComboBox)transceiver.Controls["cdrCombo"];
            // CDR choices by baud-rate index: 0 gives 80 and 40MHz, 1 gives 40 and 20MHz, 2 gives
            // 20 and 10MHz.
            string[][] choices = { new[] { "80MHz", "40MHz" }, new[] { "40MHz", "20MHz" }, new[] { "20MHz", "10MHz" } };
            // Counting down makes each assignment after the first a real change of selection,
            // ending with index 0.
            for (int i = 2; i >= 0; i--)
            {
                baudRate.SelectedIndex = i;
                CollectionAssert.AreEqual(choices[i], cdr.Items.Cast<string>(), (string)baudRate.SelectedItem);
            }
        }

        [Test]
        public void fdSpeedsShowOnlyWhenFdTolerant()
        {
            Transceiver transceiver = new Transceiver("T");
            using (show(transceiver))
            {
                Assert.IsFalse(transceiver.Controls["transmissionSpeedRB2Mb"].Visible);
                ((CheckBox)transceiver.Controls["fdTolerantCheckBox"]).Checked = true;
                Assert.IsTrue(transceiver.Controls["transmissionSpeedRB2Mb"].Visible);
                Assert.IsTrue(transceiver.Controls["transmissionSpeedRB5Mb"].Visible);
            }
        }

        [Test]
        public void tle9255PanelShowsItsOwnChoicesInsteadOfCdrAndFd()
        {
            Transceiver transceiver = new Transceiver("TLE9255");
            using (show(transceiver))
            {
                foreach (string own in new[] { "TRXbaudRateCombo", "Select_BR_Ratio", "SEL_Wake_combo" })
                {
                    Assert.IsTrue(transceiver.Controls[own].Visible, own);
                }
                foreach (string other in new[] { "baudRateCombo", "cdrCombo", "fdTolerantCheckBox" })
                {
                    Assert.IsFalse(transceiver.Controls[other].Visible, other);
                }
            }
        }

        [Test]
        public void serializeThenDeserializeGivesBackTheSettings()
        {
            // The value has 19 fields, the 16 shared ones followed by three TLE9255 fields, here
            // -1. serialize must return exactly the stored string.
            string stored = values("1,1,True,True,1ABCDEF,1FFFF00,6,False,01,23,45,67,89,AB,,,-1,-1,-1");
            Transceiver restored = new Transceiver("T");
            restored.deserialize(stored);
            Assert.AreEqual(stored, restored.serialize());
            // CDR index 1 at baud-rate index 1 restores the second choice, 20MHz.
            Assert.AreEqual("20MHz", ((ComboBox)restored.Controls["cdrCombo"]).SelectedItem);

            // The trailing 2, 1 and 0 come back through the TLE9255 getters as 250kbps, ratio 10
            // and Enable.
            stored = values("0,0,False,False,1A,,,True,,,,,,,,,2,1,0");
            // This constructor loads the stored state at once, without a separate deserialize
            // call.
            Transceiver tle9255 = new Transceiver("TLE9255", stored);
            Assert.AreEqual(stored, tle9255.serialize());
            Assert.AreEqual("250kbps", tle9255.TRXgetBaudRate());
            Assert.AreEqual("10", tle9255.selBR());
            Assert.AreEqual("Enable", tle9255.SelWake());
            // a state saved before the TLE9255's own choices were kept
            Assert.DoesNotThrow(() => new Transceiver("TLE9255", values("0,0,False,False,1A,,,True,,,,,,,,")));
        }
    }
}
