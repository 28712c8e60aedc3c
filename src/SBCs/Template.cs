/*
 * A minimal SBC subclass that shows how a device is described. The constructor builds a register
 * map, and generateSPISequence emits a write, a read, and then a bit set and a bit clear on the
 * value that was read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CAN_Wake_Configurator.SBCs
{
    class Template : SBC
    {
        public Template() : base()
        {
            transceivers.Add(new Transceiver("Transceiver Name"));
            registers = new Dictionary<String, byte>()
            {
                {"M_S_CTRL",0x01},
                {"SWK_STAT",0x70}
            };
        }
        public override String ToString()
        {
            return "Lite SBC";
        }

        protected override String generateSPISequence()
        {
            comment("I am writing 0xFF to a register called 'REG NAME'");
            writeRegister("REG NAME", 0xFF);
            comment("I am reading from a register: ");
            String reg = readRegister("SWK_STAT");
            comment("I am going to set the left most bit of "+reg);
            // The OR mask 0b10000000 and the AND mask 0b01111111 each touch only bit 7.
            bitWiseOR(reg, reg, "0b10000000");
            comment("I am going to clear the left most bit of "+reg);
            bitWiseAND(reg, reg, "0b01111111");
            return res;
        }

    }
}
