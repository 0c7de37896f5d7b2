/*
 * Three message classes of one pattern: LowKeySaturation and Saturation carry one value each, and
 * AllWhiteClip carries master, red, green and blue. In each class Set passes its inputs through
 * pf.scale into private fields, and Build writes the type byte followed by each value, high byte
 * first. Parse checks the type byte at index 2 and fills the separate public underscore fields.
 * LowKeySaturation and Saturation share one layout and differ only in type byte.
 */
namespace SelvaTor
{
    public class LowKeySaturation
    {
        private int sat;

        public int _sat;

        public byte MessageType = 0x50;

        PacketForm pf = new PacketForm();

        public void Set(int SAT)
        {
            sat = pf.scale(SAT, -32768, 32767);
        }

        public void Parse(byte[] data)
        {
            if (data[2] == MessageType)
            {
                // The two bytes are read big-endian and sign-extended by the short cast, so
                // 0x80,0x00 gives -32768.
                _sat = pf.scale((short)(data[3] << 8 | data[4]), -32768, 32767, 0, 1000);
            }
        }
        public byte[] Build()
        {
            // Gives a 3-byte frame; sat is cut to its low 16 bits.
            return new byte[] 
            {
                  MessageType,
                  (byte)(sat >> 8),
                  (byte)(sat & 0xff),
            };
        }
    }
    public class AllWhiteClip
    {
        private int master;
        private int red;
        private int green;
        private int blue;

        public int _master;
        public int _red;
        public int _green;
        public int _blue;

        public byte MessageType = 0xd1;

        PacketForm pf = new PacketForm();

        public void Set(int MASTER, int RED, int GREEN, int BLUE)
        {
            master = pf.scale(MASTER, -32768, 32767);
            red = pf.scale(RED, -32768, 32767);
            green = pf.scale(GREEN, -32768, 32767);
            blue = pf.scale(BLUE, -32768, 32767);
        }

        public void Parse(byte[] data)
        {
            // A matching frame needs at least 11 bytes or the read throws
            // IndexOutOfRangeException; frames of other types leave the fields unchanged.
            if (data[2] == MessageType)
            {
                _master = pf.scale((short)(data[3] << 8 | data[4]), -32768, 32767, 0, 1000);
                _red = pf.scale((short)(data[5] << 8 | data[6]), -32768, 32767, 0, 1000);
                _green = pf.scale((short)(data[7] << 8 | data[8]), -32768, 32767, 0, 1000);
                _blue = pf.scale((short)(data[9] << 8 | data[10]), -32768, 32767, 0, 1000);
            }
        }
        public byte[] Build()
        {
            return new byte[] 
            {
                  MessageType,
                  (byte)(master >> 8),
                  (byte)(master & 0xff),
                  (byte)(red >> 8),
                  (byte)(red & 0xff),
                  (byte)(green >> 8),
                  (byte)(green & 0xff),
                  (byte)(blue >> 8),
                  (byte)(blue & 0xff)
            };
        }

    }
    public class Saturation
    {
        private int sat;

        public int _sat;

        public byte MessageType = 0x52;

        PacketForm pf = new PacketForm();

        public void Set(int SAT)
        {
            sat = pf.scale(SAT, -32768, 32767);
        }

        public void Parse(byte[] data)
        {
            if (data[2] == MessageType)
            {
                _sat = pf.scale((short)(data[3] << 8 | data[4]), -32768, 32767, 0, 1000);
            }
        }
        public byte[] Build()
        {
            return new byte[] 
            {
                  MessageType,
                  (byte)(sat >> 8),
                  (byte)(sat & 0xff),
            };
        }
    }
}
