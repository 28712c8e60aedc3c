/*
 * Builds, as text, a C-style listing of SPI register reads and writes that sets up selective wake
 * on an SBC's CAN transceivers and then puts it into sleep mode. The abstract SBC base holds the
 * transceiver settings and a register-name-to-address map filled by each subclass. It also holds
 * the string buffer res, which the readRegister, writeRegister, comment and section helpers append
 * to, naming the calls after the static ReadFunction and WriteFunction strings. Callers go through
 * getSPISequence, which clears res and the set of declared variables before the subclass's
 * generateSPISequence runs, so each call returns a fresh listing. Lite configures one transceiver,
 * while MCP loops over four, selecting each one through BUS_CTRL_3 before writing its settings.
 * serialize and deserialize carry the transceiver settings as one Base64 string.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace CAN_Wake_Configurator.SBCs {
    /// <summary>
    /// SBC variant with a single transceiver; every setting in its sequence is read from
    /// transceivers[0].
    /// </summary>
    internal class Lite : SBC {
        public Lite() {
            this.transceivers.Add(new Transceiver("Transceiver 1"));
            // These names are the only ones readRegister and writeRegister accept for this
            // variant; any other name shows an error box and appends an error line in place of the
            // call.
            this.registers = new Dictionary<string, byte>
            {
                { "M_S_CTRL",0x01 },{ "BUS_CTRL_0",0x04 },{ "SWK_CTRL",0x20 },{ "SWK_BTL0_CTRL",0x21 },
                { "SWK_ID3_CTRL",0x23 },{ "SWK_ID2_CTRL",0x24 },{ "SWK_ID1_CTRL",0x25 },{ "SWK_ID0_CTRL",0x26 },
                { "SWK_MASK_ID3_CTRL",0x27 },{ "SWK_MASK_ID2_CTRL",0x28 },{ "SWK_MASK_ID1_CTRL",0x29 },
                { "SWK_MASK_ID0_CTRL",0x2A },{ "SWK_DLC_CTRL",0x2B },{ "SWK_DATA7_CTRL",0x2C },
                { "SWK_DATA6_CTRL",0x2D },{ "SWK_DATA5_CTRL",0x2E },{ "SWK_DATA4_CTRL",0x2F },
                { "SWK_DATA3_CTRL",0x30 },{ "SWK_DATA2_CTRL",0x31 },{ "SWK_DATA1_CTRL",0x32 },
                { "SWK_DATA0_CTRL",0x33 },{ "SWK_CAN_FD_CTRL",0x34 },{ "SWK_OPT_CTRL",0x39 },
                { "SWK_CDR_CTRL1",0x3C },{ "SWK_CDR_CTRL2",0x3D },{ "SWK_CDR_LIMIT_HIGH_CTRL",0x3E },
                { "SWK_CDR_LIMIT_LOW_CTRL",0x3F },{ "BUS_STAT",0x44 },{ "WK_STAT_0",0x46 },
                { "WK_STAT_1",0x47 },{ "SWK_STAT",0x70 }
            };
        }
        public override string ToString() { return "Lite SBC"; }
        
        /// <summary>
        /// Emits the steps in a fixed order: normal mode, CAN off while baud rate and CDR are set,
        /// then ID, mask, DLC, payload and optional FD settings, CAN off again, a sync read, the
        /// valid flag, error clear, selective-wake CAN mode, wake-status clear and finally sleep.
        /// </summary>
        protected override string generateSPISequence() {
            // Empties the buffer again so a direct call also starts clean, but only getSPISequence
            // clears definedValues.
            res = "";

            // This first read of M_S_CTRL declares M_S_CTRL_VAL with "byte"; the SLEEP call at the
            // end reuses that variable without redeclaring it.
            this.enterMode(MODE.NORMAL);

            comment("Assumption: CAN Transceiver was in Normal Mode before.");

            comment("Configure Baudrate and Clock and Data Recovery");
            // Also switches BUS_CTRL_0 off itself before touching the CDR registers.
            this.configureBaudRateAndCDR();

            comment("Set ID and extended ID ");
            this.setWUFID(this.transceivers[0].isExtended(), this.transceivers[0].getID());

            comment("Set Mask");
            this.setWUFMask(this.transceivers[0].isExtended(), this.transceivers[0].getMask());

            comment("Set DLC");
            this.writeRegister("SWK_DLC_CTRL", this.transceivers[0].getDLC());

            comment("Set payload");
            // The payload array needs at least eight elements; data[0] goes to SWK_DATA7_CTRL and
            // data[7] to SWK_DATA0_CTRL, so array order is reversed against register numbering.
            byte[] data = this.transceivers[0].getData();
            // The same-line comment is appended after a space with no newline, so it lands inside
            // the trailing // comment of the write just emitted.
            writeRegister("SWK_DATA7_CTRL", data[0]); comment(" (Byte[7] of payload)", true);
            writeRegister("SWK_DATA6_CTRL", data[1]); comment(" (Byte[6] of payload)", true);
            writeRegister("SWK_DATA5_CTRL", data[2]); comment(" (Byte[5] of payload)", true);
            writeRegister("SWK_DATA4_CTRL", data[3]); comment(" (Byte[4] of payload)", true);
            writeRegister("SWK_DATA3_CTRL", data[4]); comment(" (Byte[3] of payload)", true);
            writeRegister("SWK_DATA2_CTRL", data[5]); comment(" (Byte[2] of payload)", true);
            writeRegister("SWK_DATA1_CTRL", data[6]); comment(" (Byte[1] of payload)", true);
            writeRegister("SWK_DATA0_CTRL", data[7]); comment(" (Byte[0] of payload)", true);

            //=== FD Tolerance ============================================
            if (this.transceivers[0].isFDTolerrant()) {
                // Inside this branch both conditionals are true, so this is always 1 + (1 << 5) =
                // 33, that is 0b00100001, the same start value MCP uses.
                byte fdCTRL = (byte)((this.transceivers[0].isFDTolerrant() ? 0b00000001 : 0) + ((this.transceivers[0].isFDTolerrant() ? 0b00000001 : 0) << 5));
                if (this.transceivers[0].getTransmissionSpeed() == Transceiver.TRANSMISSION_SPEED.TWO_MEGA_BIT) {
                    // Any baud string other than "500kbps" or "250kbps" takes the last choice.
                    // Example: 2 Mbit at "250kbps" gives 0b00100001 | 0b00001100 = 0b00101101.
                    fdCTRL |= (byte)(this.transceivers[0].getBaudRate() == "500kbps" ? 0b00001000 :
                        this.transceivers[0].getBaudRate() == "250kbps" ? 0b00001100 : 0b00001110);
                } else {    // onlyFD
                    // Reached for every speed other than TWO_MEGA_BIT. Example: "500kbps" gives
                    // 0b00100001 | 0b00000100 = 0b00100101.
                    fdCTRL |= (byte)(this.transceivers[0].getBaudRate() == "500kbps" ? 0b00000100 :
                        this.transceivers[0].getBaudRate() == "250kbps" ? 0b00001000 : 0b00001110);
                }
                comment("Set FD Tolerance. DIS_ERR_CNT is set only when FD Tolerance is set. ");
                this.writeRegister("SWK_CAN_FD_CTRL", fdCTRL);
            }

            comment("Switch off CAN");
            this.writeRegister("BUS_CTRL_0", 0b00000000);

            comment("CAN Protocol Handler in sync? The selective wake routine should be aborted if sync is not set. Note: for SYNC to be set the transceiver must have been in Normal Mode and a valid CAN communication must have been sent on the bus by any node.");
            // Only emits the read into SWK_STAT_VAL; no branch is generated here, so the check
            // described by the emitted comment is left to the generated code's user.
            this.readRegister("SWK_STAT");

            comment("Set SWK Configuration valid");
            this.writeRegister("SWK_CTRL", 0b00000001);

            comment("Clear SWK system error");
            this.writeRegister("BUS_STAT", 0b00000000);

            comment("Set CAN MODE to Selective Wake Capable ");
            // 0b00000101 is written only after the valid flag and the error clear have been
            // emitted.
            this.writeRegister("BUS_CTRL_0", 0b00000101);

            comment("Clear Wake Status Registers, so that SBC can sleep.");
            this.writeRegister("WK_STAT_0", 0b00000000);
            this.writeRegister("WK_STAT_1", 0b00000000);

            // Second enterMode call: M_S_CTRL_VAL is already in definedValues, so the read is
            // emitted as a plain assignment.
            this.enterMode(MODE.SLEEP);

            return res;
        }

        /// <summary>
        /// Writes the CDR value to SWK_CDR_CTRL2, then picks bit-time and limit bytes from the baud
        /// string and that value. Each baud rate accepts two CDR values: 500kbps takes 0/1, 250kbps
        /// takes 1/2 and 125kbps takes 2/3. The lower value gets 0b10100000/0b10101000/0b10011000
        /// and the higher one gets exactly half of each (0b01010000/0b01010100/0b01001100).
        /// </summary>
        protected void configureBaudRateAndCDR() {
            //force CAN off (makes more sense that way)
            comment(" Turning CAN off.");
            this.writeRegister("BUS_CTRL_0", 0b00000000);

            //This needs to be done otherwise there will be no wake-up or, depending on the configuration, CDR will not synchronize.
            comment("Configuring CDR");
            // getCDRValue is called again for each comparison below, so the written value and the
            // chosen branch come from the same transceiver state only if it does not change in
            // between.
            this.writeRegister("SWK_CDR_CTRL2", this.transceivers[0].getCDRValue());

            // A baud string not listed here, or a CDR value outside the two accepted for that
            // rate, emits no BTL or limit writes, leaving those registers as the chip already
            // holds them.
            switch (this.transceivers[0].getBaudRate()) {
                case "500kbps":
                    if (this.transceivers[0].getCDRValue() == 0) {
                        //Bit Time Length &  Quanta
                        this.writeRegister("SWK_BTL0_CTRL", 0b10100000);
                        //Limits For CDR LIMIT HIGH
                        this.writeRegister("SWK_CDR_LIMIT_HIGH_CTRL", 0b10101000);
                        //Limits For CDR LIMIT LOW
                        this.writeRegister("SWK_CDR_LIMIT_LOW_CTRL", 0b10011000);
                    } else if (this.transceivers[0].getCDRValue() == 1) {
                        //Bit Time Length &  Quanta
                        this.writeRegister("SWK_BTL0_CTRL", 0b01010000);
                        //Limits For CDR LIMIT HIGH
                        this.writeRegister("SWK_CDR_LIMIT_HIGH_CTRL", 0b01010100);
                        //Limits For CDR LIMIT LOW
                        this.writeRegister("SWK_CDR_LIMIT_LOW_CTRL", 0b01001100);
                    }
                    break;
                case "250kbps":
                    if (this.transceivers[0].getCDRValue() == 1) {
                        //Bit Time Length &  Quanta
                        this.writeRegister("SWK_BTL0_CTRL", 0b10100000);
                        //Limits For CDR LIMIT HIGH
                        this.writeRegister("SWK_CDR_LIMIT_HIGH_CTRL", 0b10101000);
                        //Limits For CDR LIMIT LOW
                        this.writeRegister("SWK_CDR_LIMIT_LOW_CTRL", 0b10011000);
                    } else if (this.transceivers[0].getCDRValue() == 2) {
                        //Bit Time Length &  Quanta
                        this.writeRegister("SWK_BTL0_CTRL", 0b01010000);
                        //Limits For CDR LIMIT HIGH
                        this.writeRegister("SWK_CDR_LIMIT_HIGH_CTRL", 0b01010100);
                        //Limits For CDR LIMIT LOW
                        this.writeRegister("SWK_CDR_LIMIT_LOW_CTRL", 0b01001100);
                    }
                    break;
                case "125kbps":
                    if (this.transceivers[0].getCDRValue() == 2) {
                        //Bit Time Length &  Quanta
                        this.writeRegister("SWK_BTL0_CTRL", 0b10100000);
                        //Limits For CDR LIMIT HIGH
                        this.writeRegister("SWK_CDR_LIMIT_HIGH_CTRL", 0b10101000);
                        //Limits For CDR LIMIT LOW
                        this.writeRegister("SWK_CDR_LIMIT_LOW_CTRL", 0b10011000);
                    } else if (this.transceivers[0].getCDRValue() == 3) {
                        //Bit Time Length &  Quanta
                        this.writeRegister("SWK_BTL0_CTRL", 0b01010000);
                        //Limits For CDR LIMIT HIGH
                        this.writeRegister("SWK_CDR_LIMIT_HIGH_CTRL", 0b01010100);
                        //Limits For CDR LIMIT LOW
                        this.writeRegister("SWK_CDR_LIMIT_LOW_CTRL", 0b01001100);
                    }
                    break;
            }

            comment("set CDR ON. Time constant of filter: 16 (default)");
            // Emitted after the bit-time and limit writes, so CDR is switched on only once they
            // are in place.
            this.writeRegister("SWK_CDR_CTRL1", 0b00000101);
        }
        /// <summary>
        /// Emits a read-modify-write of M_S_CTRL that keeps the low six bits and replaces the top
        /// two with the mode. Example: SLEEP is 1, 1 &lt;&lt; 6 = 64, 64 &amp; 127 = 64, so the
        /// line is "M_S_CTRL_VAL = (M_S_CTRL_VAL &amp; 0b00111111) | 0b01000000;"; NORMAL gives
        /// 0b00000000.
        /// </summary>
        protected void enterMode(MODE mode) {
            this.comment("Entering " + mode + " Mode");
            string reg = this.readRegister("M_S_CTRL");
            string clearMode = "0b" + Convert.ToString((byte)(((int)mode << 6 & 127)), 2).PadLeft(8, '0');
            // bitWiseOR only appends text; reg is the variable name returned by readRegister, not
            // a value.
            this.bitWiseOR(reg, "(" + reg + " & 0b00111111)", clearMode);
            // Passing the variable name makes the hex parse in writeRegister fail quietly, so this
            // write line carries no "0x.." value in its comment.
            this.writeRegister("M_S_CTRL", reg);
        }
        /// <summary>
        /// Splits the mask like setWUFID splits the ID, but the extended lowest byte gets no low
        /// flag bit. Each (byte) cast keeps only the low eight bits of the shifted int.
        /// </summary>
        private void setWUFMask(bool extended, int maskID) {
            if (extended) {
                this.writeRegister("SWK_MASK_ID3_CTRL", (byte)(maskID >> 21));
                this.writeRegister("SWK_MASK_ID2_CTRL", (byte)(maskID >> 13));
                this.writeRegister("SWK_MASK_ID1_CTRL", (byte)(maskID >> 5));
                this.writeRegister("SWK_MASK_ID0_CTRL", (byte)(((maskID & 31) << 2)));
            } else {
                this.writeRegister("SWK_MASK_ID3_CTRL", (byte)(maskID >> 3));
                this.writeRegister("SWK_MASK_ID2_CTRL", (byte)(((maskID & 7) << 5)));
                this.writeRegister("SWK_MASK_ID1_CTRL", (byte)0);
                this.writeRegister("SWK_MASK_ID0_CTRL", (byte)0);
            }
        }
        /// <summary>
        /// Extended IDs are split as 29 bits: bits 28–21, 20–13, 12–5, then bits 4–0 shifted left
        /// by two with bit 0 set. Example: 0x12345 gives 0x00, 0x09, 0x1A and ((5 &lt;&lt; 2) | 1)
        /// = 0x15. Standard 11-bit IDs fill only ID3 and ID2: 0x123 gives 291 &gt;&gt; 3 = 0x24 and
        /// (3 &lt;&lt; 5) = 0x60, with ID1 and ID0 zero.
        /// </summary>
        private void setWUFID(bool extended, int id) {
            if (extended) {
                this.writeRegister("SWK_ID3_CTRL", (byte)(id >> 21));
                this.writeRegister("SWK_ID2_CTRL", (byte)(id >> 13));
                this.writeRegister("SWK_ID1_CTRL", (byte)(id >> 5));
                this.writeRegister("SWK_ID0_CTRL", (byte)(((id & 31) << 2) | 1));
            } else {
                this.writeRegister("SWK_ID3_CTRL", (byte)(id >> 3));
                this.writeRegister("SWK_ID2_CTRL", (byte)(((id & 7) << 5)));
                this.writeRegister("SWK_ID1_CTRL", (byte)0);
                this.writeRegister("SWK_ID0_CTRL", (byte)0);
            }
        }
    }

    /// <summary>
    /// SBC variant with four transceivers sharing one set of selective-wake registers, which the
    /// sequence switches between by writing a bank index into BUS_CTRL_3.
    /// </summary>
    internal class MCP : SBC {
        public MCP() {
            // Exactly four transceivers are added; generateSPISequence indexes 0 to 3 directly and
            // needs all of them.
            this.transceivers.Add(new Transceiver("Transceiver 0"));
            this.transceivers.Add(new Transceiver("Transceiver 1"));
            this.transceivers.Add(new Transceiver("Transceiver 2"));
            this.transceivers.Add(new Transceiver("Transceiver 3"));
            this.registers = new Dictionary<string, byte>
            {
                { "M_S_CTRL",0x01 },{ "HW_CTRL_0",0x02 },{ "WD_CTRL",0x03 },{ "BUS_CTRL_0",0x04 },
                { "WK_CTRL_0",0x06 },{ "WK_CTRL_1",0x07 },{ "WK_PD_CTRL",0x08 },{ "BUS_CTRL_2",0x0A },{ "BUS_CTRL_3",0x0B },{ "TIMER_CTRL",0x0C },
                { "HW_CTRL_1",0x0E },{ "SYS_STAT_CTRL",0x1E },{ "SWK_CTRL",0x20 },{ "SWK_BTL1_CTRL",0x21 },{ "SWK_BTL2_CTRL",0x22 },
                { "SWK_ID3_CTRL",0x23 },{ "SWK_ID2_CTRL",0x24 },{ "SWK_ID1_CTRL",0x25 },{ "SWK_ID0_CTRL",0x26 },{ "SWK_MASK_ID3_CTRL",0x27 },
                { "SWK_MASK_ID2_CTRL",0x28 },{ "SWK_MASK_ID1_CTRL",0x29 },{ "SWK_MASK_ID0_CTRL",0x2A },{ "SWK_DLC_CTRL",0x2B },{ "SWK_DATA7_CTRL",0x2C },
                { "SWK_DATA6_CTRL",0x2D },{ "SWK_DATA5_CTRL",0x2E },{ "SWK_DATA4_CTRL",0x2F },{ "SWK_DATA3_CTRL",0x30 },{ "SWK_DATA2_CTRL",0x31 },
                { "SWK_DATA1_CTRL",0x32 },{ "SWK_DATA0_CTRL",0x33 },{ "SWK_CAN_FD_CTRL",0x34 },
                { "SWK_OSC_TRIM_CTRL",0x38 },{ "SWK_OPT_CTRL",0x39 },{ "SWK_OSC_CAL_H_STAT",0x3A },{ "SWK_OSC_CAL_L_STAT",0x3B },{ "SWK_CDR_CTRL1",0x3C },
                { "SWK_CDR_CTRL2",0x3D },{ "SWK_CDR_LIMIT_HIGH_CTRL",0x3E },{ "SWK_CDR_LIMIT_LOW_CTRL",0x3F },
                { "SUP_STAT_1",0x40 },{ "SUP_STAT_0",0x41 },{ "THERM_STAT",0x42 },{ "DEV_STAT",0x43 },{ "BUS_STAT_0",0x44 },
                { "WK_STAT_0",0x46 },{ "WK_LVL_STAT",0x48 },{ "WK_STAT_2",0x49 },{ "BUS_STAT_2",0x4A },{ "BUS_STAT_3",0x4B },{ "SMPS_STAT",0x4C },
                { "SWK_STAT_3",0x64 },{ "SWK_ECNT_STAT_3",0x65 },{ "SWK_CDR_STAT_3_1",0x66 },{ "SWK_CDR_STAT_3_0",0x67 },
                { "SWK_STAT_2",0x68 },{ "SWK_ECNT_STAT_2",0x69 },{ "SWK_CDR_STAT_2_1",0x6A },{ "SWK_CDR_STAT_2_0",0x6B },
                { "SWK_STAT_1",0x6C },{ "SWK_ECNT_STAT_1",0x6D },{ "SWK_CDR_STAT_1_1",0x6E },{ "SWK_CDR_STAT_1_0",0x6F },
                { "SWK_STAT_0",0x70 },{ "SWK_ECNT_STAT_0",0x71 },{ "SWK_CDR_STAT_0_1",0x72 },{ "SWK_CDR_STAT_0_2",0x73 },{ "FAM_PROD_STAT",0x7E }
            };
        }
        public override string ToString() { return "MCP SBC"; }

        /// <summary>
        /// Same emitted read-modify-write of M_S_CTRL as Lite.enterMode, with the same mode-to-bits
        /// arithmetic.
        /// </summary>
        protected void enterMode(MODE mode) {
            this.comment("Entering " + mode + " Mode");
            string reg = this.readRegister("M_S_CTRL");
            string clearMode = "0b" + Convert.ToString((byte)(((int)mode << 6 & 127)), 2).PadLeft(8, '0');
            this.bitWiseOR(reg, "(" + reg + " & 0b00111111)", clearMode);
            this.writeRegister("M_S_CTRL", reg);
        }

        /// <summary>
        /// Switches off all three CAN control registers, sets the low-power receiver option once,
        /// then configures each transceiver in turn. Afterwards it clears the error registers, sets
        /// selective-wake CAN modes and enters SLEEP.
        /// </summary>
        protected override string generateSPISequence() {
            res = "";

            this.enterMode(MODE.NORMAL);

            comment("Assumption: CAN Transceivers was in Normal Mode before.");

            comment("Turn off CAN0");
            this.writeRegister("BUS_CTRL_0", 0b00000000);
            comment("Turn off CAN2 and CAN1");
            this.writeRegister("BUS_CTRL_2", 0b00000000);
            comment("Turn off CAN3");
            this.writeRegister("BUS_CTRL_3", 0b00000000);

            //Oscillator Recalibration must be made available.
            comment("Oscillator Recalibration is unlocked");
            // The SWK_OPT_CTRL change is placed between this unlock write and the lock write
            // below, as the emitted comments state.
            this.writeRegister("SWK_CTRL", 0b01100000);

            comment("Low-Power Receiver selected during SWK. This will apply to all 4 CANs.");
            // Read-modify-write so only bit 7 is added and the other bits of SWK_OPT_CTRL keep
            // their read value.
            string reg = this.readRegister("SWK_OPT_CTRL");
            this.bitWiseOR(reg, reg, "0b10000000");
            this.writeRegister("SWK_OPT_CTRL", reg);

            comment("Oscillator Recalibration is locked");
            this.writeRegister("SWK_CTRL", 0b00000000);

            //Setting Register for transceiver
            for (int i = 0; i < 4; i++) {
                // Opens a titled banner so each transceiver's block is easy to find in the
                // listing.
                this.section("Transceiver " + i);

                comment("Banking Control. Set Control For CAN " + i);
                // Bank index in the top two bits: i = 0..3 gives 0b00000000, 0b01000000,
                // 0b10000000, 0b11000000. It must come before the per-transceiver writes in this
                // pass, since those reuse the same register names.
                this.writeRegister("BUS_CTRL_3", (byte)(i << 6));

                comment("Configuring CDR for Transceiver " + i);
                // Same CDR and bit-time table as Lite.configureBaudRateAndCDR, but the bit time
                // goes to SWK_BTL1_CTRL and CAN is not switched off again here.
                this.writeRegister("SWK_CDR_CTRL2", this.transceivers[i].getCDRValue());

                switch (this.transceivers[i].getBaudRate()) {
                    case "500kbps":
                        // Console output goes to the process's standard output, not into res.
                        Console.WriteLine("this is the case.");
                        if (this.transceivers[i].getCDRValue() == 0) {
                            //Bit Time Length &  Quanta
                            this.writeRegister("SWK_BTL1_CTRL", 0b10100000);
                            //Limits For CDR LIMIT HIGH
                            this.writeRegister("SWK_CDR_LIMIT_HIGH_CTRL", 0b10101000);
                            //Limits For CDR LIMIT LOW
                            this.writeRegister("SWK_CDR_LIMIT_LOW_CTRL", 0b10011000);
                        } else if (this.transceivers[i].getCDRValue() == 1) {
                            //Bit Time Length &  Quanta
                            this.writeRegister("SWK_BTL1_CTRL", 0b01010000);
                            //Limits For CDR LIMIT HIGH
                            this.writeRegister("SWK_CDR_LIMIT_HIGH_CTRL", 0b01010100);
                            //Limits For CDR LIMIT LOW
                            this.writeRegister("SWK_CDR_LIMIT_LOW_CTRL", 0b01001100);
                        }

                        break;
                    case "250kbps":
                        if (this.transceivers[i].getCDRValue() == 1) {
                            //Bit Time Length &  Quanta
                            this.writeRegister("SWK_BTL1_CTRL", 0b10100000);
                            //Limits For CDR LIMIT HIGH
                            this.writeRegister("SWK_CDR_LIMIT_HIGH_CTRL", 0b10101000);
                            //Limits For CDR LIMIT LOW
                            this.writeRegister("SWK_CDR_LIMIT_LOW_CTRL", 0b10011000);
                        } else if (this.transceivers[i].getCDRValue() == 2) {
                            //Bit Time Length &  Quanta
                            this.writeRegister("SWK_BTL1_CTRL", 0b01010000);
                            //Limits For CDR LIMIT HIGH
                            this.writeRegister("SWK_CDR_LIMIT_HIGH_CTRL", 0b01010100);
                            //Limits For CDR LIMIT LOW
                            this.writeRegister("SWK_CDR_LIMIT_LOW_CTRL", 0b01001100);
                        }
                        break;
                    case "125kbps":
                        if (this.transceivers[i].getCDRValue() == 2) {
                            //Bit Time Length &  Quanta
                            this.writeRegister("SWK_BTL1_CTRL", 0b10100000);
                            //Limits For CDR LIMIT HIGH
                            this.writeRegister("SWK_CDR_LIMIT_HIGH_CTRL", 0b10101000);
                            //Limits For CDR LIMIT LOW
                            this.writeRegister("SWK_CDR_LIMIT_LOW_CTRL", 0b10011000);
                        } else if (this.transceivers[i].getCDRValue() == 3) {
                            //Bit Time Length &  Quanta
                            this.writeRegister("SWK_BTL1_CTRL", 0b01010000);
                            //Limits For CDR LIMIT HIGH
                            this.writeRegister("SWK_CDR_LIMIT_HIGH_CTRL", 0b01010100);
                            //Limits For CDR LIMIT LOW
                            this.writeRegister("SWK_CDR_LIMIT_LOW_CTRL", 0b01001100);
                        }
                        break;
                }

                comment("Set CDR ON. Time constant of filter: 16 (default)");
                // Placed after the bit-time and limit writes for this bank, matching the order
                // used by Lite.
                this.writeRegister("SWK_CDR_CTRL1", 0b00000101);

                comment("Set ID and extended ID ");
                // ID and mask encoding match Lite's setWUFID and setWUFMask exactly.
                this.setWUFID(this.transceivers[i].isExtended(), this.transceivers[i].getID());

                comment("Set Mask");
                this.setWUFMask(this.transceivers[i].isExtended(), this.transceivers[i].getMask());

                comment("Set DLC");
                this.writeRegister("SWK_DLC_CTRL", this.transceivers[i].getDLC());

                comment("Set payload");
                byte[] data = this.transceivers[i].getData();
                // As in Lite, data[0] maps to SWK_DATA7_CTRL and the array needs at least eight
                // bytes.
                writeRegister("SWK_DATA7_CTRL", data[0]); comment(" (Byte[7] of payload)", true);
                writeRegister("SWK_DATA6_CTRL", data[1]); comment(" (Byte[6] of payload)", true);
                writeRegister("SWK_DATA5_CTRL", data[2]); comment(" (Byte[5] of payload)", true);
                writeRegister("SWK_DATA4_CTRL", data[3]); comment(" (Byte[4] of payload)", true);
                writeRegister("SWK_DATA3_CTRL", data[4]); comment(" (Byte[3] of payload)", true);
                writeRegister("SWK_DATA2_CTRL", data[5]); comment(" (Byte[2] of payload)", true);
                writeRegister("SWK_DATA1_CTRL", data[6]); comment(" (Byte[1] of payload)", true);
                writeRegister("SWK_DATA0_CTRL", data[7]); comment(" (Byte[0] of payload)", true);

                //=== FD Tolerance ============================================
                if (this.transceivers[i].isFDTolerrant()) {

                    // Starts from 0b00100001 and ORs in a rate value. Example: a non-2-Mbit
                    // transceiver at "125kbps" gives 0b00100001 | 0b00001110 = 0b00101111.
                    byte fdCTRL = 0b00100001;

                    if (this.transceivers[i].getTransmissionSpeed() == Transceiver.TRANSMISSION_SPEED.TWO_MEGA_BIT) {
                        fdCTRL |= (byte)(this.transceivers[i].getBaudRate() == "500kbps" ? 0b00001000 :
                       this.transceivers[i].getBaudRate() == "250kbps" ? 0b00001100 : 0b00001110);
                    } else {    // onlyFD
                        fdCTRL |= (byte)(this.transceivers[i].getBaudRate() == "500kbps" ? 0b00000100 :
                            this.transceivers[i].getBaudRate() == "250kbps" ? 0b00001000 : 0b00001110);
                    }
                    comment("Set FD Tolerance. DIS_ERR_CNT (Error Counter) is disabled. ");
                    this.writeRegister("SWK_CAN_FD_CTRL", fdCTRL);

                }

                comment("CAN " + i + " Protocol Handler in sync? The selective wake routine should be aborted if sync is not set. Note: for SYNC to be set the transceiver must have been in Normal Mode and a valid CAN Communication must have been sent on the bus by any node.");
                // Builds SWK_STAT_0 to SWK_STAT_3 from i, all present in the map, and declares a
                // separate _VAL variable for each.
                this.readRegister("SWK_STAT_" + i);

                comment("Set SWK configuration as valid");
                // Emitted once per bank, after that bank's settings and sync read.
                this.writeRegister("SWK_CTRL", 0b00000001);
            }
            // Closes the last section banner after the loop.
            this.sectionEnd();

            comment("Clear SWK system error for CAN0");
            this.writeRegister("BUS_STAT_0", 0b00000000);
            comment("Clear SWK system error for CAN1 and CAN2");
            this.writeRegister("BUS_STAT_2", 0b00000000);
            comment("Clear SWK system error for CAN3");
            this.writeRegister("BUS_STAT_3", 0b00000000);

            comment("Set CAN MODE to Selective Wake Capable ");
            comment("Set CAN0 into Selective wake capable mode.");
            this.writeRegister("BUS_CTRL_0", 0b00000101);
            comment("Set CAN1 and CAN2 to Selective wake capable mode.");
            this.writeRegister("BUS_CTRL_2", 0b00101101);
            comment("Set CAN3 into Selective wake capable mode.");
            // The top two bits, 0b11, match the bank value written for i = 3 in the loop.
            this.writeRegister("BUS_CTRL_3", 0b11000101);

            comment("Clear Wake Status Registers, so that SBC go to SLEEP mode.");
            this.writeRegister("WK_STAT_0", 0b00000000);
            // This variant clears WK_STAT_0 and WK_STAT_2; its map has no WK_STAT_1.
            this.writeRegister("WK_STAT_2", 0b00000000);

            // M_S_CTRL_VAL was declared by the NORMAL call, so this read is a plain assignment.
            this.enterMode(MODE.SLEEP);

            return res;
        }

        /// <summary>
        /// Same splitting as Lite.setWUFMask.
        /// </summary>
        private void setWUFMask(bool extended, int maskID) {
            if (extended) {
                this.writeRegister("SWK_MASK_ID3_CTRL", (byte)(maskID >> 21));
                this.writeRegister("SWK_MASK_ID2_CTRL", (byte)(maskID >> 13));
                this.writeRegister("SWK_MASK_ID1_CTRL", (byte)(maskID >> 5));
                this.writeRegister("SWK_MASK_ID0_CTRL", (byte)(((maskID & 31) << 2)));
            } else {
                this.writeRegister("SWK_MASK_ID3_CTRL", (byte)(maskID >> 3));
                this.writeRegister("SWK_MASK_ID2_CTRL", (byte)(((maskID & 7) << 5)));
                this.writeRegister("SWK_MASK_ID1_CTRL", (byte)0);
                this.writeRegister("SWK_MASK_ID0_CTRL", (byte)0);
            }
        }
        /// <summary>
        /// Same splitting as Lite.setWUFID, with bit 0 set in SWK_ID0_CTRL only for extended IDs.
        /// </summary>
        private void setWUFID(bool extended, int id) {
            if (extended) {
                this.writeRegister("SWK_ID3_CTRL", (byte)(id >> 21));
                this.writeRegister("SWK_ID2_CTRL", (byte)(id >> 13));
                this.writeRegister("SWK_ID1_CTRL", (byte)(id >> 5));
                this.writeRegister("SWK_ID0_CTRL", (byte)(((id & 31) << 2) | 1));
            } else {
                this.writeRegister("SWK_ID3_CTRL", (byte)(id >> 3));
                this.writeRegister("SWK_ID2_CTRL", (byte)(((id & 7) << 5)));
                this.writeRegister("SWK_ID1_CTRL", (byte)0);
                this.writeRegister("SWK_ID0_CTRL", (byte)0);
            }
        }
    }

    /// <summary>
    /// Base for SBC variants: subclasses fill registers and transceivers, and implement
    /// generateSPISequence using the text-emitting helpers below, which all append to res.
    /// </summary>
    internal abstract class SBC {
        public List<Transceiver> transceivers;
        /// <summary>
        /// Maps register names to 7-bit addresses; reads clear bit 7 of the address and writes set
        /// it.
        /// </summary>
        protected Dictionary<string, byte> registers;
        /// <summary>
        /// Holds "&lt;name&gt;_VAL" for each variable already declared in the current listing, so
        /// "byte" is emitted only on the first read.
        /// </summary>
        private HashSet<string> definedValues;
        protected abstract string generateSPISequence();
        /// <summary>
        /// Shared output buffer; every helper appends to it, so calls must run in the order the
        /// listing should appear.
        /// </summary>
        protected string res = "";

        public SBC() {
            this.transceivers = new List<Transceiver>();
            this.definedValues = new HashSet<string>();
        }

        /// <summary>
        /// Static, so one pair of function names applies to every SBC instance. A null name
        /// concatenates as an empty string.
        /// </summary>
        public static string ReadFunction { get; set; }
        public static string WriteFunction { get; set; }

        /// <summary>
        /// Joins each transceiver's text with commas and Base64-encodes the UTF-8 bytes. It needs
        /// at least one transceiver, because transceivers[0] is read unconditionally.
        /// </summary>
        public string serialize() {
            string result = this.transceivers[0].serialize();
            for (int i = 1; i < this.transceivers.Count; i++) {
                result += "," + this.transceivers[i].serialize();
            }
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(result));
        }

        /// <summary>
        /// Reverses serialize: decodes, splits on commas and hands piece i to transceiver i by
        /// position. A comma inside a transceiver's own text would shift every later piece, and
        /// fewer pieces than transceivers throws IndexOutOfRangeException; extra pieces are
        /// ignored.
        /// </summary>
        public void deserialize(string s) {
            s = Encoding.UTF8.GetString(Convert.FromBase64String(s));
            string[] objects = s.Split(',');

            for (int i = 0; i < this.transceivers.Count; i++) {
                this.transceivers[i].deserialize(objects[i]);
            }
        }

        /// <summary>
        /// Entry point that resets both res and definedValues before generating, so repeated calls
        /// redeclare variables in each new listing.
        /// </summary>
        public string getSPISequence() {
            res = "";
            this.definedValues.Clear();
            return generateSPISequence();
        }

        /// <summary>
        /// Emits a read into "&lt;name&gt;_VAL" and returns that variable name for later emitted
        /// expressions. The address is masked with 127 and padded to eight digits, so M_S_CTRL
        /// (0x01) appears as 0b00000001.
        /// </summary>
        protected string readRegister(string name) {
            res += "\n";

            // The declaration check runs before the map lookup, so an unknown name is still
            // recorded as declared.
            if (!(this.definedValues.Contains(name + "_VAL"))) {
                res += "byte ";
                this.definedValues.Add(name + "_VAL");
            }

            if (this.registers.ContainsKey(name)) {
                res += name + "_VAL" + " = " + ReadFunction + "(0b" + Convert.ToString((registers[name] & 127), 2).PadLeft(8, '0') + ")" +
                    "; // Reading value of " + name + ".";
            } else {
                // An unknown name is reported through a modal message box and an error line in the
                // listing; the method still returns the variable name.
                System.Windows.Forms.MessageBox.Show("Application is not configured correctly. '" + name +
                    "' register is not found in the dictionary. Contact developer team.", "Register Mismatch",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                res += "\n\nERORR: trying to read from " + name + "' register failed. Register name not found in the dictionary.\n";
            }

            return name + "_VAL";
        }
        /// <summary>
        /// Appends only the text "name = par1 | par2;"; nothing is evaluated here.
        /// </summary>
        protected void bitWiseOR(string name, string par1, string par2) {
            this.res += "\n" + name + " = " + par1 + " | " + par2 + ";" + " // Bitwise OR";
        }
        protected void bitWiseAND(string name, string par1, string par2) {
            this.res += "\n" + name + " = " + par1 + " & " + par2 + ";" + " // Bitwise AND";
        }

        /// <summary>
        /// Emits "&lt;WriteFunction&gt;(address | 128, data)" with a hex note. Example: BUS_CTRL_0
        /// with "0b00000101" gives "(0b10000100, 0b00000101); // Setting value 0x05 for
        /// BUS_CTRL_0."
        /// </summary>
        protected void writeRegister(string name, string data) {

            string temp = "";
            try {
                // Drops the first two characters (the "0b" prefix) and parses the rest as binary.
                // For a variable name such as "M_S_CTRL_VAL" the parse throws, the catch leaves
                // temp empty, and the hex note is left out.
                temp = "0x" + Convert.ToString(Convert.ToInt16(data.Remove(0, 2), 2), 16).PadLeft(2, '0') + " ";
            } catch { }

            if (this.registers.ContainsKey(name)) {//If key exists in the SPI map
                // The address is not padded, but OR-ing with 128 always sets bit 7, so it prints
                // as eight binary digits.
                res +=
                "\n" + WriteFunction + "(0b" + Convert.ToString((byte)(registers[name] | 128), 2) + ", "
                + data + "); // Setting value " + temp + "for " + name + ".";
            } else {
                System.Windows.Forms.MessageBox.Show("Application is not configured correctly. '" + name +
                    "' register is not found in the dictionary. Contact developer team.", "Register Mismatch",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                res += "\n\nERORR: trying to write " + data + " to '" + name + "' register failed. Register name not found in the dictionary.\n";
            }

        }

        protected void writeRegister(string name, byte data) {//Overloading SetVariable for byte data type 
            // Pads to eight binary digits and adds the "0b" prefix that the string overload strips
            // before its hex parse.
            this.writeRegister(name, "0b" + Convert.ToString(data, 2).PadLeft(8, '0'));
        }

        /// <summary>
        /// Unlike writeRegister, emits no write call: only a comment line with the hex value, the
        /// binary value and the register name.
        /// </summary>
        protected void TRXwriteRegister(string name, string data) {

            string temp = "";
            try {
                temp = "0x" + Convert.ToString(Convert.ToInt16(data.Remove(0, 2), 2), 16).PadLeft(2, '0') + " ";
            } catch { }

            if (this.registers.ContainsKey(name)) {//If key exists in the SPI map
                res +=

                               "\n//  Hex Value: " + temp + "| Byte Value: " + data + " | Register: " + name + "\n" ;
            } else {
                System.Windows.Forms.MessageBox.Show("Application is not configured correctly. '" + name +
                    "' register is not found in the dictionary. Contact developer team.", "Register Mismatch",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                res += "\n\nERORR: trying to write " + data + " to '" + name + "' register failed. Register name not found in the dictionary.\n";
            }

        }

        protected void TRXwriteRegister(string name, byte data) {//Overloading SetVariable for byte data type 
            this.TRXwriteRegister(name, "0b" + Convert.ToString(data, 2).PadLeft(8, '0'));
        }

        /// <summary>
        /// Takes data without a "0b" prefix, which is added in the emitted call. It emits both the
        /// write call and the same summary comment line as TRXwriteRegister.
        /// </summary>
        protected void TRXwriteRegisterBaud(string name, string data) {

            string temp = "";
            try {
                // Parses the whole string because no prefix is expected here.
                temp = "0x" + Convert.ToString(Convert.ToInt16(data, 2), 16).PadLeft(2, '0') + " ";
            } catch { }

            if (this.registers.ContainsKey(name)) {//If key exists in the SPI map
                res +=
                "\n" + WriteFunction + "(0b" + Convert.ToString((byte)(registers[name] | 128), 2) + ", "
                + "0b" + data + "); // Setting value " + temp + "for " + name + ".";
                res +=

                                "\n//  Hex Value: " + temp + "| Byte Value: " + data + " | Register: " + name + "\n"; 
            } else {
                System.Windows.Forms.MessageBox.Show("Application is not configured correctly. '" + name +
                    "' register is not found in the dictionary. Contact developer team.", "Register Mismatch",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                res += "\n\nERORR: trying to write " + data + " to '" + name + "' register failed. Register name not found in the dictionary.\n";
            }

        }

        protected void TRXwriteRegisterBaud(string name, byte data) {//Overloading SetVariable for byte data type 
            // No "0b" is added, matching the string overload's expectation.
            this.TRXwriteRegisterBaud(name, Convert.ToString(data, 2).PadLeft(8, '0'));
        }

        /// <summary>
        /// Starts a new comment line after a blank line, so each commented step stands apart in the
        /// listing.
        /// </summary>
        protected void comment(string comment) {
            this.res += "\n\n// " + comment;
        }
        /// <summary>
        /// Adds no "//": with sameLine true the text relies on a // already open on the current
        /// line. With false it starts a new line with no comment marker.
        /// </summary>
        protected void comment(string comment, bool sameLine) {
            this.res += (sameLine ? " " : "\n") + comment;
        }

        /// <summary>
        /// Centers the title in an 80-character dash line between two full dash lines. Example:
        /// "Transceiver 0" (13 characters) is padded left to 40 + 6 = 46, giving 33 dashes before
        /// it and 34 after it.
        /// </summary>
        protected void section(string title) {
            this.res += "\n\n//" + new string('-', 80) + "\n//" + title.PadLeft(40 + title.Length / 2, '-').PadRight(80, '-') + "\n//" + new string('-', 80);
        }
        /// <summary>
        /// Three full dash lines closing the last opened section.
        /// </summary>
        protected void sectionEnd() {
            this.res += "\n\n//" + new string('-', 80) + "\n//" + new string('-', 80) + "\n//" + new string('-', 80);
        }

        /// <summary>
        /// Byte-backed values run 0 to 7 in declaration order.
        /// </summary>
        protected enum FD_FILTER : byte {
            _50ns, _100ns, _150ns, _200ns,
            _250ns, _300ns, _350ns, _387ns
        }

        /// <summary>
        /// enterMode shifts these values (0 to 3) left by six and then masks the result with 127.
        /// </summary>
        protected enum MODE {
            NORMAL, SLEEP, STOP, RESET
        }
    }
}
