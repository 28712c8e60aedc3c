/*
 * Runs every test on a single-threaded apartment thread, which Windows Forms controls need. The
 * helpers build stored transceiver values, check lines in order and host a control in a shown
 * form.
 */
[assembly: NUnit.Framework.Apartment(System.Threading.ApartmentState.STA)]

namespace CAN_Wake_Configurator.Tests
{
    using System;
    using System.Windows.Forms;
    using NUnit.Framework;

    static class TestHelpers
    {
        // a transceiver's settings in the form that Transceiver.serialize stores them
        public static string values(string csv)
        {
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(csv));
        }

        public static void assertLinesInOrder(string text, params string[] lines)
        {
            // Only '\n' splits, so a trailing '\r' would stop a line matching exactly.
            string[] all = text.Split('\n');
            int at = 0;
            foreach (string line in lines)
            {
                // Searching from just after the previous match enforces the order, and a repeated
                // expected line needs its own later occurrence.
                int found = Array.IndexOf(all, line, at);
                Assert.That(found, Is.GreaterThanOrEqualTo(0), "not found in this order: " + line);
                at = found + 1;
            }
        }

        public static Form show(Control control)
        {
            Form form = new Form();
            form.Controls.Add(control);
            form.Show();
            return form;
        }
    }
}
