/*
 * Builds, as text, the SPI command sequence that puts a single CAN transceiver into normal mode
 * and loads its selective-wake bit rate, ID, mask, DLC and payload. generateSPISequence resets the
 * shared res buffer and calls the helpers in a fixed order, and each helper reads its settings
 * from transceivers[0]. Each register value goes out twice, through writeRegister and through
 * TRXwriteRegister, with the same name and byte. A change to one call needs the same change in its
 * partner. The only exception is the bit-rate byte, which goes out only through
 * TRXwriteRegisterBaud.
 */
using System;
using System.Collections.Generic;

namespace CAN_Wake_Configurator.SBCs
{
    class PN : SBC
    {
        public PN() :base()
        {
            transceivers.Add(new Transceiver("TLE9255"));
            // Register names here are the keys that every read and write below looks up. BUS_STAT
            // sits at 0x44, apart from the block running from 0x01 to 0x1D.
            registers = new Dictionary<String, byte>()
            {
                { "MODE_CTRL", 0x01},
                { "HW_CTRL", 0x02},
                { "TXD_TO_CTRL", 0x03},
                { "SUPPLY_CTRL", 0x04},
                { "SWK_CTRL_1", 0x05},
                { "SWK_CTRL_2", 0x06},
                { "SWK_ID3_CTRL", 0x07},
                { "SWK_ID2_CTRL", 0x08},
                { "SWK_ID1_CTRL", 0x09},
                { "SWK_ID0_CTRL", 0x0A},
                { "SWK_MASK_ID3_CTRL", 0x0B},
                { "SWK_MASK_ID2_CTRL", 0x0C},
                { "SWK_MASK_ID1_CTRL", 0x0D},
                { "SWK_MASK_ID0_CTRL", 0x0E},
                { "SWK_DLC_CTRL", 0x0F},
                { "SWK_DATA7_CTRL", 0x10},
                { "SWK_DATA6_CTRL", 0x11},
                { "SWK_DATA5_CTRL", 0x12},
                { "SWK_DATA4_CTRL", 0x13},
                { "SWK_DATA3_CTRL", 0x14},
                { "SWK_DATA2_CTRL", 0x15},
                { "SWK_DATA1_CTRL", 0x16},
                { "SWK_DATA0_CTRL", 0x17},
                { "TRANS_STAT", 0x18},
                { "TRANS_UV_STAT", 0x19},
                { "ERR_STAT", 0x1A},
                { "WAKE_STAT", 0x1B},
                { "SWK_STAT", 0x1C},
                { "SWK_ECNT_STAT", 0x1D},
                { "BUS_STAT", 0x44}
            };
        }

        public override String ToString()
        {
            return "TLE9255";
        }

        protected override String generateSPISequence()
        {
            /*************************************************************
             *             SBC Configuration                             *
             *************************************************************/
            
            res = "";
            // This leading read of MODE_CTRL only shows what a read looks like in the output, and
            // its result is not used.
            comment("output of the read(byte) function - exemplarily shown by checking the current mode of the transceiver. ");
            readRegister("MODE_CTRL");

            comment("   ***** SPI commands for configuring the TLE9255 *****  ");
            comment("Assumption: CAN Transceiver to be set in Normal Mode.");

            // #1 Enter Normal Mode
            enterMode(MODE.NORMAL);
            
            // #2 Configure Baud Rate
            comment("Start to configure Baudrate, bit rate ratio and selective wake.");
            // The bit-rate setup comes right after normal mode and before the ID, mask and payload
            // steps.
            configureBaudRate();
            comment("Baudrate, bit rate ratio and selective wake successfully configured.");
            
            // #3 Set ID and extended
            int id = transceivers[0].getID();
            bool extended = transceivers[0].isExtended();
            comment("Set ID and extended ID ");
            setWUFID(extended, id);
            comment("ID successfully set.");

            // #4 Set Mask
            comment("Set Mask");
            int mask = transceivers[0].getMask();
            setWUFMask(extended, mask);
            comment("Mask successfully set.");

            // #5 Set DLC
            comment("Set DLC");
            byte dlc = transceivers[0].getDLC();
            writeRegister("SWK_DLC_CTRL", dlc);
            TRXwriteRegister("SWK_DLC_CTRL", dlc);
            comment("DLC successfully set.");

            // #6 Set payload
            comment("Set payload");
            // getData must supply at least eight bytes. Index 0 lands in SWK_DATA7_CTRL and index
            // 7 in SWK_DATA0_CTRL, the reverse of the register numbers.
            byte[] payload = transceivers[0].getData();
            writeRegister("SWK_DATA7_CTRL", payload[0]);
            comment("(Additional information: This is Byte[7] of payload)", true);
            TRXwriteRegister("SWK_DATA7_CTRL", payload[0]);

            writeRegister("SWK_DATA6_CTRL", payload[1]);
            comment("(Additional information: This is Byte[6] of payload)",true);
            TRXwriteRegister("SWK_DATA6_CTRL", payload[1]);

            writeRegister("SWK_DATA5_CTRL", payload[2]);
            comment("(Additional information: This is Byte[5] of payload)",true);
            TRXwriteRegister("SWK_DATA5_CTRL", payload[2]);

            writeRegister("SWK_DATA4_CTRL", payload[3]);
            comment("(Additional information: This is Byte[4] of payload)",true);
            TRXwriteRegister("SWK_DATA4_CTRL", payload[3]);

            writeRegister("SWK_DATA3_CTRL", payload[4]);
            comment("(Additional information: This is Byte[3] of payload)",true);
            TRXwriteRegister("SWK_DATA3_CTRL", payload[4]);

            writeRegister("SWK_DATA2_CTRL", payload[5]);
            comment("(Additional information: This is Byte[2] of payload)",true);
            TRXwriteRegister("SWK_DATA2_CTRL", payload[5]);

            writeRegister("SWK_DATA1_CTRL", payload[6]);
            comment("(Additional information: This is Byte[1] of payload)",true);
            TRXwriteRegister("SWK_DATA1_CTRL", payload[6]);

            writeRegister("SWK_DATA0_CTRL", payload[7]);
            comment("(Additional information: This is Byte[0] of payload)",true);
            TRXwriteRegister("SWK_DATA0_CTRL", payload[7]);
            comment("Payload successfully set.");
            
            return res;
        }

        /// <summary>
        /// Builds SWK_CTRL_2 from three separate fields: the baud code in the low bits (0x02 for
        /// 125kbps up to 0x05 for 1000kbps), BR ratio 10 as bit 4, and selective wake enable as bit
        /// 7. Each field stays 0 when its string matches no case. For example, 500kbps with ratio
        /// 10 and Enable gives 0x04 | 0x10 | 0x80 = 0x94.
        /// </summary>
        protected void configureBaudRate()
        {
            UInt32 value = 0x00;
            UInt32 baud = 0x00, br = 0x00, wake = 0x00;

            switch (transceivers[0].TRXgetBaudRate())
            {
                case "1000kbps":
                    comment("Selected Baudrate: 1000 kbps");
                    baud = 0x05;
                    break;
                case "500kbps":
                    comment("Selected Baudrate: 500 kbps");
                    baud = 0x04;
                    break;
                case "250kbps":
                    comment("Selected Baudrate: 250 kbps");
                    baud = 0x03;
                    break;
                case "125kbps":
                    comment("Selected Baudrate: 125 kbps");
                    baud = 0x02;
                    break;
            }

            switch (transceivers[0].selBR())
            {
                case "4":
                    comment("Selected BR Ratio: 4");
                    br = 0x00;
                    break;
                case "10":
                    comment("Selected BR Ratio: 10");
                    br = 0x10;
                    break;
            }

            switch (transceivers[0].SelWake())
            {
                case "Enable":
                    comment("Selective Wake Unit: Enabled \n");
                    wake = 0x80;
                    break;
                case "Disable":
                    comment("Selective Wake Unit: Disabled \n");
                    wake = 0x00;
                    break;
            }

            value = (baud | br | wake);

            // These console lines only print the value; they add nothing to res.
            Console.WriteLine("Bin-Wert: " );
            Console.WriteLine(Convert.ToString(value, 2));

            Console.WriteLine("Hex-Wert: ");
            Console.WriteLine(Convert.ToString(value, 16));
            

            // PadLeft always yields eight binary digits. For example, 0x94 becomes "10010100" and
            // 0x02 becomes "00000010".
            TRXwriteRegisterBaud("SWK_CTRL_2", Convert.ToString(value, 2).PadLeft(8, '0'));

        }

        /// <summary>
        /// Emits MODE_CTRL = 0x08 through both write paths, with fixed log text and a fixed byte.
        /// </summary>
        protected void enterMode(MODE mode)
        {
            comment("Entering Normal Mode");
            writeRegister("MODE_CTRL",0x08);
            TRXwriteRegister("MODE_CTRL", 0x08);
        }

        /// <summary>
        /// Extended masks are split into the four big-endian bytes of the int, bits 24 to 31 first.
        /// Standard masks put maskID &gt;&gt; 6 in SWK_MASK_ID3_CTRL and the low byte of maskID
        /// &lt;&lt; 2 in SWK_MASK_ID2_CTRL, and the other two registers are zeroed.
        /// </summary>
        private void setWUFMask(bool extended, int maskID)
        {
            if (extended)
            {
                writeRegister("SWK_MASK_ID3_CTRL", (byte)(maskID >> 24));
                TRXwriteRegister("SWK_MASK_ID3_CTRL", (byte)(maskID >> 24));

                writeRegister("SWK_MASK_ID2_CTRL", (byte)(maskID >> 16));
                TRXwriteRegister("SWK_MASK_ID2_CTRL", (byte)(maskID >> 16));

                writeRegister("SWK_MASK_ID1_CTRL", (byte)(maskID >> 8));
                TRXwriteRegister("SWK_MASK_ID1_CTRL", (byte)(maskID >> 8));

                writeRegister("SWK_MASK_ID0_CTRL", (byte)(maskID));
                TRXwriteRegister("SWK_MASK_ID0_CTRL", (byte)(maskID));
            }
            else
            {
                writeRegister("SWK_MASK_ID3_CTRL", (byte)(maskID >> 6));
                TRXwriteRegister("SWK_MASK_ID3_CTRL", (byte)(maskID >> 6));
                
                writeRegister("SWK_MASK_ID2_CTRL", (byte)(maskID << 2));
                TRXwriteRegister("SWK_MASK_ID2_CTRL", (byte)(maskID << 2));

                writeRegister("SWK_MASK_ID1_CTRL", (byte)(0));
                TRXwriteRegister("SWK_MASK_ID1_CTRL", (byte)(0));

                writeRegister("SWK_MASK_ID0_CTRL", (byte)(0));
                TRXwriteRegister("SWK_MASK_ID0_CTRL", (byte)(0));
            }
        }

        /// <summary>
        /// Uses the same layout as setWUFMask, with no extra flag bit for extended IDs. For
        /// example, standard id 0x123 gives 0x123 &gt;&gt; 6 = 0x04 and (byte)(0x123 &lt;&lt; 2) =
        /// 0x8C, because the cast keeps only the low eight bits of 0x48C.
        /// </summary>
        private void setWUFID(bool extended, int id)
        {
            if (extended)
            {
                writeRegister("SWK_ID3_CTRL", (byte)(id >> 24));
                TRXwriteRegister("SWK_ID3_CTRL", (byte)(id >> 24));

                writeRegister("SWK_ID2_CTRL", (byte)(id >> 16));
                TRXwriteRegister("SWK_ID2_CTRL", (byte)(id >> 16));

                writeRegister("SWK_ID1_CTRL", (byte)(id >> 8));
                TRXwriteRegister("SWK_ID1_CTRL", (byte)(id >> 8));

                writeRegister("SWK_ID0_CTRL", (byte)(id));
                TRXwriteRegister("SWK_ID0_CTRL", (byte)(id));
            }
            else
            {
                writeRegister("SWK_ID3_CTRL", (byte)((id) >> 6));
                TRXwriteRegister("SWK_ID3_CTRL", (byte)((id >> 6)));

                writeRegister("SWK_ID2_CTRL", (byte)((id) << 2));
                TRXwriteRegister("SWK_ID2_CTRL", (byte)((id << 2)));

                writeRegister("SWK_ID1_CTRL", (byte)0);
                TRXwriteRegister("SWK_ID1_CTRL", (byte)0);

                writeRegister("SWK_ID0_CTRL", (byte)0);
                TRXwriteRegister("SWK_ID0_CTRL", (byte)0); 
            }
        }
    }
}
