/*
 * Builds, as text, the SPI command sequence that sets up a single-transceiver SBC for selective
 * wake and then puts it to sleep. The constructor fills the name-to-address register map.
 * generateSPISequence resets the shared res buffer and then drives the helpers in a fixed order.
 * Every helper appends to res through the inherited comment, readRegister, writeRegister and
 * bitWiseOR calls, and reads its settings from transceivers[0]. The register names passed to those
 * calls are keys of the map built here.
 */
using System;
using System.Collections.Generic;

namespace CAN_Wake_Configurator.SBCs
{
    class MR : SBC
    {
        public MR() : base()
        {
            transceivers.Add(new Transceiver("Transceiver 1"));
            // Keys are the register names that every write and read below uses, and values are
            // their SPI addresses. A name not listed here has no address in this map.
            registers = new Dictionary<String, byte>()
            {
                {"M_S_CTRL", 0x01 },
                {"BUS_CTRL_1",0x04 },
                {"SWK_CTRL",0x20 },
                {"SWK_BTL1_CTRL",0x21 },
                {"SWK_OPT_CTRL",0x39 },
                {"SWK_CDR_LIMIT_HIGH_CTRL",0x3E },
                {"SWK_CDR_LIMIT_LOW_CTRL",0x3F },
                {"SWK_CDR_CTRL1",0x3C },
                {"SWK_CDR_CTRL2",0x3D },
                {"SWK_ID3_CTRL",0x23 },
                {"SWK_ID2_CTRL",0x24 },
                {"SWK_ID1_CTRL",0x25 },
                {"SWK_ID0_CTRL",0x26 },
                {"SWK_MASK_ID3_CTRL",0x27 },
                {"SWK_MASK_ID2_CTRL",0x28 },
                {"SWK_MASK_ID1_CTRL",0x29 },
                {"SWK_MASK_ID0_CTRL",0x2A },
                {"SWK_DLC_CTRL",0x2B },
                {"SWK_DATA7_CTRL",0x2C },
                {"SWK_DATA6_CTRL",0x2D },
                {"SWK_DATA5_CTRL",0x2E },
                {"SWK_DATA4_CTRL",0x2F },
                {"SWK_DATA3_CTRL",0x30 },
                {"SWK_DATA2_CTRL",0x31 },
                {"SWK_DATA1_CTRL",0x32 },
                {"SWK_DATA0_CTRL",0x33 },
                {"SWK_CAN_FD_CTRL",0x34 },
                {"BUS_STAT_1",0x44 },
                {"WK_STAT_1",0x46 },
                {"WK_STAT_2",0x47 },
                {"SWK_STAT",0x70}
            };
        }
       
        public override String ToString()
        {
            return "MR SBC";
        }

        protected override String generateSPISequence()
        {
            // Clears the shared output before appending, so a second call does not carry over text
            // from the previous sequence.
            res = "";
            /*************************************************************
             *             SBC Configuration                             *
             *************************************************************/
            // #1 Enter Normal Mode
            enterMode(MODE.NORMAL);
            comment("Assumption: CAN Transceiver was in Normal Mode before.");
            // #2 Unlock Oscillator Recalibration: (0110 0000) = (0x60)
            comment("Oscillator Recalibration is unlocked");
            // Recalibration is unlocked only around the SWK_OPT_CTRL change and is locked again
            // right after it.
            writeRegister("SWK_CTRL", 0x60);

            comment("Low-Power Receiver selected during SWK");
            // The returned string names the value that was read. It is reused as both the target
            // and the operand of the OR and as the value written back, which gives a
            // read-modify-write that sets bit 7.
            String reg = readRegister("SWK_OPT_CTRL");
            bitWiseOR(reg, reg, "0b10000000");
            writeRegister("SWK_OPT_CTRL", reg);

            // #3 Lock Oscillator Recalibration: (0000 0000) = (0x00)
            comment("Oscillator Recalibration is locked");
            writeRegister("SWK_CTRL", 0x00);
            

            // #4 Configure Baudrate and Clock and Data Recovery
            comment("Configure Baudrate and Clock and Data Recovery");
            // This runs before the ID, mask and payload steps, so CAN is already off and the
            // timing registers are set when those are written.
            configureBaudRateAndCDR();

            // #5 Set ID and Extended ID
            int id = transceivers[0].getID();
            bool extended = transceivers[0].isExtended();
            comment("Set ID and extended ID ");
            // The extended flag is read once and reused by setWUFMask, so the ID and the mask use
            // the same layout.
            setWUFID(extended, id);

            // #6 Set Mask
            comment("Set Mask");
            int mask = transceivers[0].getMask();
            setWUFMask(extended, mask);

            // #7 Set DLC
            comment("Set DLC");
            byte dlc = transceivers[0].getDLC();
            writeRegister("SWK_DLC_CTRL", dlc);
            // #8 Set payload
            comment("Set payload");
            // getData must return at least eight bytes. payload[0] goes to SWK_DATA7_CTRL and
            // payload[7] to SWK_DATA0_CTRL, so the array order runs opposite to the register
            // numbering.
            byte[] payload = transceivers[0].getData();
            writeRegister("SWK_DATA7_CTRL", payload[0]);
            comment(" (Byte[7] of payload)", true);

            writeRegister("SWK_DATA6_CTRL", payload[1]);
            comment(" (Byte[6] of payload)", true);

            writeRegister("SWK_DATA5_CTRL", payload[2]);
            comment(" (Byte[5] of payload)", true);

            writeRegister("SWK_DATA4_CTRL", payload[3]);
            comment(" (Byte[4] of payload)", true);

            writeRegister("SWK_DATA3_CTRL", payload[4]);
            comment(" (Byte[3] of payload)", true);

            writeRegister("SWK_DATA2_CTRL", payload[5]);
            comment(" (Byte[2] of payload)", true);

            writeRegister("SWK_DATA1_CTRL", payload[6]);
            comment(" (Byte[1] of payload)", true);

            writeRegister("SWK_DATA0_CTRL", payload[7]);
            comment(" (Byte[0] of payload)", true);

            // #9 FD Tolerance
            if (transceivers[0].isFDTolerrant())
            {
                // Inside this branch isFDTolerrant is true, so val always starts as 0x01 | (0x01
                // << 5) = 0x21 before the rate bits are added. For example, two megabit at 500kbps
                // gives 0x21 | 0x08 = 0x29.
                byte val = (byte)((transceivers[0].isFDTolerrant()?0x01:0x00) | ((transceivers[0].isFDTolerrant() ? 0x01 : 0x00) << 5));
                // At two megabit, 500kbps adds 0x08, 250kbps adds 0x0C and any other rate adds
                // 0x0E. Otherwise, 500kbps adds 0x04, 250kbps adds 0x08 and any other rate adds
                // 0x0E.
                if (transceivers[0].getTransmissionSpeed() == Transceiver.TRANSMISSION_SPEED.TWO_MEGA_BIT)
                {
                    if (transceivers[0].getBaudRate() == "500kbps") val |= 0x08;
                    else if (transceivers[0].getBaudRate() == "250kbps") val |= 0x0C;
                    else val |= 0x0E;
                }
                else
                {
                    if (transceivers[0].getBaudRate() == "500kbps") val |= 0x04;
                    else if (transceivers[0].getBaudRate() == "250kbps") val |= 0x08;
                    else val |= 0x0E;
                }
                comment("Set FD Tolerance. DIS_ERR_CNT (Error Counter) is disabled.");
                writeRegister("SWK_CAN_FD_CTRL", val);
            }

            // #10 Switch off CAN
            comment("Switch off CAN");
            // CAN stays off while SWK is marked valid and the error is cleared. It is switched
            // back on only in selective-wake mode (0x05) afterwards.
            writeRegister("BUS_CTRL_1", 0x00);

            // #11 Check, if CAN Protocol Handler is in Sync. Bit is set if Transceiver was before in Normal Mode and CAN communication is sent. 
            comment("CAN Protocol Handler in sync? The selective wake routine should be aborted if sync is not set. Note: for SYNC to be set the transceiver must have been in Normal Mode and a valid CAN communication must have been sent on the bus by any node.");
            // The result is not stored. The step only emits the read, so the SYNC bit can be
            // checked on the target before going on.
            readRegister("SWK_STAT");

            // #12 Set SWK configuration to valid
            comment("Set SWK configuration valid");
            // Writing 0x01 replaces the whole SWK_CTRL value, including the 0x00 left by the
            // recalibration lock.
            writeRegister("SWK_CTRL", 0x01);

            // #13 Clear SWK System Error
            comment("Clear SWK system error");
            writeRegister("BUS_STAT_1", 0x00);

            // #14 Set CAN MODE To Selective Wake Capable
            comment("Set CAN MODE to Selective Wake Capable ");
            writeRegister("BUS_CTRL_1", 0x05);

            // #15 Clear Wake Status Registers
            comment("Clear Wake Status Registers, so that SBC go to SLEEP mode.");
            // Both wake status registers are cleared right before enterMode(MODE.SLEEP), so no
            // earlier wake flag is still set when sleep is requested.
            writeRegister("WK_STAT_1", 0x00);
            writeRegister("WK_STAT_2", 0x00);

            enterMode(MODE.SLEEP);

            return res;
        }

        /// <summary>
        /// Writes the CDR value to SWK_CDR_CTRL2, then picks the bit-timing and limit values from
        /// the pair of baud rate and CDR value. Three pairs (500kbps with 0, 250kbps with 1,
        /// 125kbps with 2) write 0xA0, 0xA8 and 0x98. Three others (500kbps with 1, 250kbps with 2,
        /// 125kbps with 3) write 0x50, 0x54 and 0x4C. Any other pair or rate writes none of these
        /// three registers.
        /// </summary>
        protected void configureBaudRateAndCDR()
        {
            // #1 Turn CAN off.  
            comment("Turning CAN off.");
            writeRegister("BUS_CTRL_1", 0x00);

            comment("Configuring CDR");
            // #2 Configure CDR
                writeRegister("SWK_CDR_CTRL2", transceivers[0].getCDRValue());

            // The match is on the exact string from getBaudRate, so a different spelling takes no
            // case.
            switch (transceivers[0].getBaudRate())
            {
                case "500kbps":
                    if (transceivers[0].getCDRValue() == 0x00)
                    {
                        writeRegister("SWK_BTL1_CTRL", 0xA0);
                        writeRegister("SWK_CDR_LIMIT_HIGH_CTRL", 0xA8);
                        writeRegister("SWK_CDR_LIMIT_LOW_CTRL", 0x98);
                    }
                    else if (transceivers[0].getCDRValue() == 0x01)
                    {
                        writeRegister("SWK_BTL1_CTRL", 0x50);
                        writeRegister("SWK_CDR_LIMIT_HIGH_CTRL", 0x54);
                        writeRegister("SWK_CDR_LIMIT_LOW_CTRL", 0x4C);
                    }
                    break;
                case "250kbps":
                    if (transceivers[0].getCDRValue() == 0x01)
                    {
                        writeRegister("SWK_BTL1_CTRL", 0xA0);
                        writeRegister("SWK_CDR_LIMIT_HIGH_CTRL", 0xA8);
                        writeRegister("SWK_CDR_LIMIT_LOW_CTRL", 0x98);
                    }
                    else if (transceivers[0].getCDRValue() == 0x02)
                    {
                        writeRegister("SWK_BTL1_CTRL", 0x50);
                        writeRegister("SWK_CDR_LIMIT_HIGH_CTRL", 0x54);
                        writeRegister("SWK_CDR_LIMIT_LOW_CTRL", 0x4C);
                    }
                    break;
                case "125kbps":
                    if(transceivers[0].getCDRValue() == 0x02)
                    {
                        writeRegister("SWK_BTL1_CTRL", 0xA0);
                        writeRegister("SWK_CDR_LIMIT_HIGH_CTRL", 0xA8);
                        writeRegister("SWK_CDR_LIMIT_LOW_CTRL", 0x98);
                    }
                    else if(transceivers[0].getCDRValue() == 0x03)
                    {
                        writeRegister("SWK_BTL1_CTRL", 0x50);
                        writeRegister("SWK_CDR_LIMIT_HIGH_CTRL", 0x54);
                        writeRegister("SWK_CDR_LIMIT_LOW_CTRL", 0x4C);
                    }
                    break;
            }

            // #4 Set CDR ON
            comment("Set CDR ON. Time constant of filter: 16 (default)");
            // This runs after every case, so CDR is switched on even when the switch wrote
            // nothing.
            writeRegister("SWK_CDR_CTRL1", 0x05);
        }

        /// <summary>
        /// Emits a read-modify-write of M_S_CTRL. The pattern is (mode &lt;&lt; 6) masked with
        /// 0x7F, so only bit 6 can be set in it. For a mode value of 1 it is 0x40, which becomes
        /// "0b01000000" after padding to eight digits.
        /// </summary>
        protected void enterMode(MODE mode)
        {
            comment("Entering " + mode + " Mode");
            // #1 read last register config 
            String reg = readRegister("M_S_CTRL");
            // #2.1 clear active status
            String clearMode = "0b" + Convert.ToString(((Byte)mode << 6) & 0x7F, 2).PadLeft(8, '0');
            // The second argument is the expression text that keeps bits 0 to 5 of reg. The mode
            // pattern is ORed into it, the result is stored back under the same name, and that
            // name is written on the next line.
            bitWiseOR(reg, "(" + reg + " & 0b00111111)", clearMode);
            writeRegister("M_S_CTRL", reg);
        }

        /// <summary>
        /// Packs the mask with the same bit layout as setWUFID, but without the flag bit in
        /// SWK_MASK_ID0_CTRL. A standard mask fills only SWK_MASK_ID3_CTRL and SWK_MASK_ID2_CTRL.
        /// </summary>
        private void setWUFMask(bool extended, int maskID)
        {
            if (extended)
            {
                writeRegister("SWK_MASK_ID3_CTRL", (byte)(maskID >> 21));
                writeRegister("SWK_MASK_ID2_CTRL", (byte)(maskID >> 13));
                writeRegister("SWK_MASK_ID1_CTRL", (byte)(maskID >> 5));
                writeRegister("SWK_MASK_ID0_CTRL", (byte)((maskID & 0x1F) << 2));
            }
            else
            {
                writeRegister("SWK_MASK_ID3_CTRL", (byte)(maskID >> 3));
                writeRegister("SWK_MASK_ID2_CTRL", (byte)((maskID & 0x07) << 5));
                writeRegister("SWK_MASK_ID1_CTRL", (byte)0);
                writeRegister("SWK_MASK_ID0_CTRL", (byte)0);
            }
        }

        /// <summary>
        /// For extended IDs, bits 21 to 28, 13 to 20 and 5 to 12 fill the first three registers.
        /// Bits 0 to 4 are shifted up two places in SWK_ID0_CTRL, and bit 0 is set as the extended
        /// flag. For example, id 0x10000001 gives 0x80, 0x00, 0x00 and (0x01 &lt;&lt; 2) | 0x01 =
        /// 0x05.
        /// </summary>
        private void setWUFID(bool extended, int id)
        {
            if (extended)
            {
                writeRegister("SWK_ID3_CTRL", (byte)(id >> 21));
                writeRegister("SWK_ID2_CTRL", (byte)(id >> 13));
                writeRegister("SWK_ID1_CTRL", (byte)(id >> 5));
                writeRegister("SWK_ID0_CTRL", (byte)((id & 0x1F) << 2 | 0x01));
            }
            else
            {
                // Standard IDs keep bits 3 to 10 in SWK_ID3_CTRL and bits 0 to 2 in the top three
                // bits of SWK_ID2_CTRL, and the lower two registers are zeroed. For example, id
                // 0x123 gives 0x24 and 0x60.
                writeRegister("SWK_ID3_CTRL", (byte)(id >> 3));
                writeRegister("SWK_ID2_CTRL", (byte)((id & 0x07) << 5));
                writeRegister("SWK_ID1_CTRL", (byte)0);
                writeRegister("SWK_ID0_CTRL", (byte)0);
            }
        }
    }
}
