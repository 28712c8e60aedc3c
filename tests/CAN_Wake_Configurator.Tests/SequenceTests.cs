/*
 * Checks the SPI code text that each chip model builds in getSPISequence, line by line and in
 * order. SetUp sets the static SBC.ReadFunction and WriteFunction first, because every expected
 * line uses spiRead and spiWrite and these statics are shared by all chip objects. Each test
 * creates a chip and loads its transceivers with deserialize from a base64 CSV made by values,
 * then compares the sequence. The CSV fields run: baud-rate index, CDR index, extended ID, FD
 * tolerant, hex ID, hex mask, DLC, 2 Mbit choice, then eight payload bytes.
 */
namespace CAN_Wake_Configurator.Tests
{
    using System.Windows.Forms;
    using NUnit.Framework;
    using static TestHelpers;

    public class SequenceTests
    {
        [SetUp]
        public void nameTheSpiFunctions()
        {
            SBCs.SBC.ReadFunction = "spiRead";
            SBCs.SBC.WriteFunction = "spiWrite";
        }

        /// <summary>
        /// Builds a Lite chip, loads its single transceiver from the CSV and returns the whole
        /// sequence.
        /// </summary>
        private static string liteSequence(string csv)
        {
            SBCs.Lite lite = new SBCs.Lite();
            lite.transceivers[0].deserialize(values(csv));
            return lite.getSPISequence();
        }

        [Test]
        public void liteWritesIdMaskDlcPayloadAndCdrBetweenModeChanges()
        {
            // ID and mask are shifted left by 5 into two registers: 0x123 << 5 = 0x2460 gives ID3
            // 0x24 and ID2 0x60, and 0x7F5 << 5 = 0xFEA0 gives mask bytes 0xfe and 0xa0.
            string sequence = liteSequence("0,1,False,False,123,7F5,2,True,AB,CD,,,,,,");
            // M_S_CTRL is read, its top two bits are cleared to 00, and it is written back before
            // the wake registers. After SWK_STAT it is read again and its top bits are set to 01.
            // Payload AB and CD land in DATA7 and DATA6, and the empty DATA0 becomes 0x00.
            assertLinesInOrder(sequence,
                "byte M_S_CTRL_VAL = spiRead(0b00000001); // Reading value of M_S_CTRL.",
                "M_S_CTRL_VAL = (M_S_CTRL_VAL & 0b00111111) | 0b00000000; // Bitwise OR",
                "spiWrite(0b10000001, M_S_CTRL_VAL); // Setting value for M_S_CTRL.",
                "spiWrite(0b10111101, 0b00000001); // Setting value 0x01 for SWK_CDR_CTRL2.",
                "spiWrite(0b10100001, 0b01010000); // Setting value 0x50 for SWK_BTL0_CTRL.",
                "spiWrite(0b10111110, 0b01010100); // Setting value 0x54 for SWK_CDR_LIMIT_HIGH_CTRL.",
                "spiWrite(0b10111111, 0b01001100); // Setting value 0x4c for SWK_CDR_LIMIT_LOW_CTRL.",
                "spiWrite(0b10100011, 0b00100100); // Setting value 0x24 for SWK_ID3_CTRL.",
                "spiWrite(0b10100100, 0b01100000); // Setting value 0x60 for SWK_ID2_CTRL.",
                "spiWrite(0b10100101, 0b00000000); // Setting value 0x00 for SWK_ID1_CTRL.",
                "spiWrite(0b10100110, 0b00000000); // Setting value 0x00 for SWK_ID0_CTRL.",
                "spiWrite(0b10100111, 0b11111110); // Setting value 0xfe for SWK_MASK_ID3_CTRL.",
                "spiWrite(0b10101000, 0b10100000); // Setting value 0xa0 for SWK_MASK_ID2_CTRL.",
                "spiWrite(0b10101011, 0b00000010); // Setting value 0x02 for SWK_DLC_CTRL.",
                "spiWrite(0b10101100, 0b10101011); // Setting value 0xab for SWK_DATA7_CTRL.  (Byte[7] of payload)",
                "spiWrite(0b10101101, 0b11001101); // Setting value 0xcd for SWK_DATA6_CTRL.  (Byte[6] of payload)",
                "spiWrite(0b10110011, 0b00000000); // Setting value 0x00 for SWK_DATA0_CTRL.  (Byte[0] of payload)",
                "byte SWK_STAT_VAL = spiRead(0b01110000); // Reading value of SWK_STAT.",
                "M_S_CTRL_VAL = spiRead(0b00000001); // Reading value of M_S_CTRL.",
                "M_S_CTRL_VAL = (M_S_CTRL_VAL & 0b00111111) | 0b01000000; // Bitwise OR",
                "spiWrite(0b10000001, M_S_CTRL_VAL); // Setting value for M_S_CTRL.");
            // FD tolerant is False in this CSV, so no FD filter register is written.
            StringAssert.DoesNotContain("SWK_CAN_FD_CTRL", sequence);
        }

        [Test]
        public void mcpConfiguresEachTransceiverInItsOwnBank()
        {
            // Four transceivers with IDs 8, 10, 18 and 20 and different baud-rate and CDR indexes,
            // so each bank's values can be told apart.
            SBCs.MCP mcp = new SBCs.MCP();
            mcp.transceivers[0].deserialize(values("0,0,False,False,8,,,True,,,,,,,,"));
            mcp.transceivers[1].deserialize(values("1,1,False,True,10,,,False,,,,,,,,"));
            mcp.transceivers[2].deserialize(values("2,0,False,False,18,,,True,,,,,,,,"));
            mcp.transceivers[3].deserialize(values("2,1,False,False,20,,,True,,,,,,,,"));
            // Splitting on the bank header leaves the text before the first bank plus one section
            // per transceiver, hence 5 parts.
            string[] sections = mcp.getSPISequence().Split(new[] { "// Banking Control. Set Control For CAN " }, System.StringSplitOptions.None);

            Assert.AreEqual(5, sections.Length);
            // BUS_CTRL_3 carries the bank number in its top two bits: 0x00, 0x40, 0x80 and 0xc0
            // for banks 0 to 3. ID 8 << 5 = 0x100 gives ID3 0x01, and IDs 10, 18 and 20 give 0x02,
            // 0x03 and 0x04 in the same way.
            assertLinesInOrder(sections[1],
                "spiWrite(0b10001011, 0b00000000); // Setting value 0x00 for BUS_CTRL_3.",
                "spiWrite(0b10111101, 0b00000000); // Setting value 0x00 for SWK_CDR_CTRL2.",
                "spiWrite(0b10100001, 0b10100000); // Setting value 0xa0 for SWK_BTL1_CTRL.",
                "spiWrite(0b10100011, 0b00000001); // Setting value 0x01 for SWK_ID3_CTRL.",
                "byte SWK_STAT_0_VAL = spiRead(0b01110000); // Reading value of SWK_STAT_0.");
            // Only transceiver 1 is FD tolerant, and with the 5 Mbit choice at baud-rate index 1
            // its filter is 0x29, the same as the Lite case for that pair.
            assertLinesInOrder(sections[2],
                "spiWrite(0b10001011, 0b01000000); // Setting value 0x40 for BUS_CTRL_3.",
                "spiWrite(0b10111101, 0b00000010); // Setting value 0x02 for SWK_CDR_CTRL2.",
                "spiWrite(0b10100001, 0b01010000); // Setting value 0x50 for SWK_BTL1_CTRL.",
                "spiWrite(0b10100011, 0b00000010); // Setting value 0x02 for SWK_ID3_CTRL.",
                "spiWrite(0b10110100, 0b00101001); // Setting value 0x29 for SWK_CAN_FD_CTRL.",
                "byte SWK_STAT_1_VAL = spiRead(0b01101100); // Reading value of SWK_STAT_1.");
            // CDR_CTRL2 is the baud-rate index plus the CDR index, 2 + 0 here. The bit-time
            // register, named SWK_BTL1_CTRL at the Lite's BTL0 address, holds 0xa0 for CDR index 0
            // and 0x50 for index 1.
            assertLinesInOrder(sections[3],
                "spiWrite(0b10001011, 0b10000000); // Setting value 0x80 for BUS_CTRL_3.",
                "spiWrite(0b10111101, 0b00000010); // Setting value 0x02 for SWK_CDR_CTRL2.",
                "spiWrite(0b10100001, 0b10100000); // Setting value 0xa0 for SWK_BTL1_CTRL.",
                "spiWrite(0b10100011, 0b00000011); // Setting value 0x03 for SWK_ID3_CTRL.",
                "byte SWK_STAT_2_VAL = spiRead(0b01101000); // Reading value of SWK_STAT_2.");
            // Each bank reads its own status register, and the read address steps down by 4 per
            // bank.
            assertLinesInOrder(sections[4],
                "spiWrite(0b10001011, 0b11000000); // Setting value 0xc0 for BUS_CTRL_3.",
                "spiWrite(0b10111101, 0b00000011); // Setting value 0x03 for SWK_CDR_CTRL2.",
                "spiWrite(0b10100001, 0b01010000); // Setting value 0x50 for SWK_BTL1_CTRL.",
                "spiWrite(0b10100011, 0b00000100); // Setting value 0x04 for SWK_ID3_CTRL.",
                "byte SWK_STAT_3_VAL = spiRead(0b01100100); // Reading value of SWK_STAT_3.");
            // The other three banks are not FD tolerant and get no FD filter write.
            StringAssert.DoesNotContain("SWK_CAN_FD_CTRL", sections[1] + sections[3] + sections[4]);
        }

        [Test]
        public void mrRecalibratesOscillatorAndClearsItsStatusRegisters()
        {
            SBCs.MR mr = new SBCs.MR();
            // Baud-rate index 1, CDR index 0 and FD tolerant with the 2 Mbit choice give CDR_CTRL2
            // 0x01, bit time 0xa0 and FD filter 0x2d, the same values the Lite gives for these
            // inputs.
            mr.transceivers[0].deserialize(values("1,0,False,True,,,,True,,,,,,,,"));
            // Expected order: SWK_CTRL is written 0x60, SWK_OPT_CTRL gets a read-modify-write that
            // sets its top bit, and SWK_CTRL goes back to 0x00 before the wake setup. After
            // SWK_STAT, SWK_CTRL gets 0x01, BUS_STAT_1, WK_STAT_1 and WK_STAT_2 are written 0x00,
            // and BUS_CTRL_1 moves from 0x00 to 0x05 before M_S_CTRL's top bits become 01.
            assertLinesInOrder(mr.getSPISequence(),
                "byte M_S_CTRL_VAL = spiRead(0b00000001); // Reading value of M_S_CTRL.",
                "spiWrite(0b10100000, 0b01100000); // Setting value 0x60 for SWK_CTRL.",
                "byte SWK_OPT_CTRL_VAL = spiRead(0b00111001); // Reading value of SWK_OPT_CTRL.",
                "SWK_OPT_CTRL_VAL = SWK_OPT_CTRL_VAL | 0b10000000; // Bitwise OR",
                "spiWrite(0b10111001, SWK_OPT_CTRL_VAL); // Setting value for SWK_OPT_CTRL.",
                "spiWrite(0b10100000, 0b00000000); // Setting value 0x00 for SWK_CTRL.",
                "spiWrite(0b10000100, 0b00000000); // Setting value 0x00 for BUS_CTRL_1.",
                "spiWrite(0b10111101, 0b00000001); // Setting value 0x01 for SWK_CDR_CTRL2.",
                "spiWrite(0b10100001, 0b10100000); // Setting value 0xa0 for SWK_BTL1_CTRL.",
                "spiWrite(0b10111110, 0b10101000); // Setting value 0xa8 for SWK_CDR_LIMIT_HIGH_CTRL.",
                "spiWrite(0b10111111, 0b10011000); // Setting value 0x98 for SWK_CDR_LIMIT_LOW_CTRL.",
                "spiWrite(0b10110100, 0b00101101); // Setting value 0x2d for SWK_CAN_FD_CTRL.",
                "byte SWK_STAT_VAL = spiRead(0b01110000); // Reading value of SWK_STAT.",
                "spiWrite(0b10100000, 0b00000001); // Setting value 0x01 for SWK_CTRL.",
                "spiWrite(0b11000100, 0b00000000); // Setting value 0x00 for BUS_STAT_1.",
                "spiWrite(0b10000100, 0b00000101); // Setting value 0x05 for BUS_CTRL_1.",
                "spiWrite(0b11000110, 0b00000000); // Setting value 0x00 for WK_STAT_1.",
                "spiWrite(0b11000111, 0b00000000); // Setting value 0x00 for WK_STAT_2.",
                "M_S_CTRL_VAL = (M_S_CTRL_VAL & 0b00111111) | 0b01000000; // Bitwise OR");
        }

        /// <summary>
        /// Builds the TLE9255 chip type, SBCs.PN, with its one transceiver loaded from the CSV.
        /// </summary>
        private static SBCs.PN tle9255(string csv)
        {
            SBCs.PN pn = new SBCs.PN();
            pn.transceivers[0].deserialize(values(csv));
            return pn;
        }

        [Test]
        public void tle9255WritesItsBaudRateWordAndCommentsEachWrite()
        {
            // This CSV has no TLE9255 fields, so the baud rate, ratio and wake combos are set
            // directly after loading.
            SBCs.PN pn = tle9255("0,0,False,False,123,7FF,8,True,5A,,,,,,,");
            ((ComboBox)pn.transceivers[0].Controls["TRXbaudRateCombo"]).SelectedItem = "500kbps";
            ((ComboBox)pn.transceivers[0].Controls["Select_BR_Ratio"]).SelectedItem = "10";
            ((ComboBox)pn.transceivers[0].Controls["SEL_Wake_combo"]).SelectedItem = "Enable";
            // Each write is followed by a comment line that repeats the hex value, the binary
            // value and the register. Here ID is shifted left only 2: 0x123 << 2 = 0x48C gives ID3
            // 0x04 and ID2 0x8c, and mask 0x7FF << 2 = 0x1FFC gives 0x1f and 0xfc.
            assertLinesInOrder(pn.getSPISequence(),
                "spiWrite(0b10000001, 0b00001000); // Setting value 0x08 for MODE_CTRL.",
                "//  Hex Value: 0x08 | Byte Value: 0b00001000 | Register: MODE_CTRL",
                "// Selected Baudrate: 500 kbps",
                "// Selected BR Ratio: 10",
                "spiWrite(0b10000110, 0b10010100); // Setting value 0x94 for SWK_CTRL_2.",
                "//  Hex Value: 0x94 | Byte Value: 10010100 | Register: SWK_CTRL_2",
                "spiWrite(0b10000111, 0b00000100); // Setting value 0x04 for SWK_ID3_CTRL.",
                "//  Hex Value: 0x04 | Byte Value: 0b00000100 | Register: SWK_ID3_CTRL",
                "spiWrite(0b10001000, 0b10001100); // Setting value 0x8c for SWK_ID2_CTRL.",
                "//  Hex Value: 0x8c | Byte Value: 0b10001100 | Register: SWK_ID2_CTRL",
                "spiWrite(0b10001011, 0b00011111); // Setting value 0x1f for SWK_MASK_ID3_CTRL.",
                "//  Hex Value: 0x1f | Byte Value: 0b00011111 | Register: SWK_MASK_ID3_CTRL",
                "spiWrite(0b10001100, 0b11111100); // Setting value 0xfc for SWK_MASK_ID2_CTRL.",
                "//  Hex Value: 0xfc | Byte Value: 0b11111100 | Register: SWK_MASK_ID2_CTRL",
                "spiWrite(0b10001111, 0b00001000); // Setting value 0x08 for SWK_DLC_CTRL.",
                "//  Hex Value: 0x08 | Byte Value: 0b00001000 | Register: SWK_DLC_CTRL",
                "spiWrite(0b10010000, 0b01011010); // Setting value 0x5a for SWK_DATA7_CTRL. (Additional information: This is Byte[7] of payload)",
                "//  Hex Value: 0x5a | Byte Value: 0b01011010 | Register: SWK_DATA7_CTRL");
        }

        [Test]
        public void extendedIdAndMaskUseEachChipsLayout()
        {
            // The Lite spreads the 29-bit ID over four registers in its own layout, 0x91 0xa2 0xb3
            // 0x61 for 0x12345678, whose top three bytes equal 0x12345678 << 3 = 0x91A2B3C0.
            assertLinesInOrder(liteSequence("0,0,True,False,12345678,1FFFFFFF,,True,,,,,,,,"),
                "spiWrite(0b10100011, 0b10010001); // Setting value 0x91 for SWK_ID3_CTRL.",
                "spiWrite(0b10100100, 0b10100010); // Setting value 0xa2 for SWK_ID2_CTRL.",
                "spiWrite(0b10100101, 0b10110011); // Setting value 0xb3 for SWK_ID1_CTRL.",
                "spiWrite(0b10100110, 0b01100001); // Setting value 0x61 for SWK_ID0_CTRL.",
                "spiWrite(0b10100111, 0b11111111); // Setting value 0xff for SWK_MASK_ID3_CTRL.",
                "spiWrite(0b10101010, 0b01111100); // Setting value 0x7c for SWK_MASK_ID0_CTRL.");
            // The TLE9255 writes extended ID bytes unshifted, high byte first: 0x12, 0x34, 0x56,
            // 0x78. Mask 0x1FFFFFFF gives 0x1f for ID3 and 0xff for ID0.
            assertLinesInOrder(tle9255("0,0,True,False,12345678,1FFFFFFF,,True,,,,,,,,").getSPISequence(),
                "spiWrite(0b10000111, 0b00010010); // Setting value 0x12 for SWK_ID3_CTRL.",
                "spiWrite(0b10001000, 0b00110100); // Setting value 0x34 for SWK_ID2_CTRL.",
                "spiWrite(0b10001001, 0b01010110); // Setting value 0x56 for SWK_ID1_CTRL.",
                "spiWrite(0b10001010, 0b01111000); // Setting value 0x78 for SWK_ID0_CTRL.",
                "spiWrite(0b10001011, 0b00011111); // Setting value 0x1f for SWK_MASK_ID3_CTRL.",
                "spiWrite(0b10001110, 0b11111111); // Setting value 0xff for SWK_MASK_ID0_CTRL.");
        }

        /// <summary>
        /// For baud-rate indexes 0, 1 and 2 the filter is 0x29, 0x2d and 0x2f with 2 Mbit, and
        /// 0x25, 0x29 and 0x2f with 5 Mbit.
        /// </summary>
        [TestCase(0, true, "0b00101001); // Setting value 0x29", TestName = "FD 2Mb at 500kbps")]
        [TestCase(1, true, "0b00101101); // Setting value 0x2d", TestName = "FD 2Mb at 250kbps")]
        [TestCase(2, true, "0b00101111); // Setting value 0x2f", TestName = "FD 2Mb at 125kbps")]
        [TestCase(0, false, "0b00100101); // Setting value 0x25", TestName = "FD 5Mb at 500kbps")]
        [TestCase(1, false, "0b00101001); // Setting value 0x29", TestName = "FD 5Mb at 250kbps")]
        [TestCase(2, false, "0b00101111); // Setting value 0x2f", TestName = "FD 5Mb at 125kbps")]
        public void fdToleranceFilterFollowsSpeedAndBaudRate(int baudRate, bool twoMegaBit, string value)
        {
            // Concatenating a bool gives True or False, the same text the CSV uses for flags, and
            // the FD tolerant field is True in every case.
            assertLinesInOrder(liteSequence(baudRate + ",0,False,True,,,," + twoMegaBit + ",,,,,,,,"),
                "spiWrite(0b10110100, " + value + " for SWK_CAN_FD_CTRL.");
        }

        /// <summary>
        /// CDR_CTRL2 equals the baud-rate index plus the CDR index, for example 2 + 1 = 3. The
        /// bit-time value is 0xa0 for CDR index 0 and 0x50 for index 1 at every baud rate.
        /// </summary>
        [TestCase(0, 0, "0b00000000); // Setting value 0x00", "0b10100000); // Setting value 0xa0", TestName = "CDR 80MHz at 500kbps")]
        [TestCase(0, 1, "0b00000001); // Setting value 0x01", "0b01010000); // Setting value 0x50", TestName = "CDR 40MHz at 500kbps")]
        [TestCase(1, 0, "0b00000001); // Setting value 0x01", "0b10100000); // Setting value 0xa0", TestName = "CDR 40MHz at 250kbps")]
        [TestCase(1, 1, "0b00000010); // Setting value 0x02", "0b01010000); // Setting value 0x50", TestName = "CDR 20MHz at 250kbps")]
        [TestCase(2, 0, "0b00000010); // Setting value 0x02", "0b10100000); // Setting value 0xa0", TestName = "CDR 20MHz at 125kbps")]
        [TestCase(2, 1, "0b00000011); // Setting value 0x03", "0b01010000); // Setting value 0x50", TestName = "CDR 10MHz at 125kbps")]
        public void cdrChoiceSetsBitTimeAtEachBaudRate(int baudRate, int cdr, string cdrValue, string bitTime)
        {
            // The CDR line must come before the bit-time line.
            assertLinesInOrder(liteSequence(baudRate + "," + cdr + ",False,False,,,,True,,,,,,,,"),
                "spiWrite(0b10111101, " + cdrValue + " for SWK_CDR_CTRL2.",
                "spiWrite(0b10100001, " + bitTime + " for SWK_BTL0_CTRL.");
        }
    }
}
