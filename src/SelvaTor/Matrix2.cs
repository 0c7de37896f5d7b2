/*
 * Holds three values, bg, rb and gb, which Set passes through pf.scale and Build writes as a
 * 7-byte frame: the type byte, then each value high byte first. Parse reads them back into the
 * separate underscore fields from a frame whose type byte sits at index 2. When the type matches,
 * that frame needs at least 9 bytes.
 */
namespace SelvaTor
{
    public class Matrix2
    {
        private int bg;
        private int rb;
        private int gb;

        public int _bg;
        public int _rb;
        public int _gb;

        public byte MessageType = 0x8d;

        PacketForm pf = new PacketForm();

        public void Set(int BG, int RB, int GB)
        {
            bg = pf.scale(BG, -32768, 32767);
            rb = pf.scale(RB, -32768, 32767);
            gb = pf.scale(GB, -32768, 32767);
        }

        public void Parse(byte[] data)
        {
            if (data[2] == MessageType)
            {
                _bg = pf.scale((short)(data[3] << 8 | data[4]), -32768, 32767, 0, 1000);
                _rb = pf.scale((short)(data[5] << 8 | data[6]), -32768, 32767, 0, 1000);
                _gb = pf.scale((short)(data[7] << 8 | data[8]), -32768, 32767, 0, 1000);
            }
        }
        public byte[] Build()
        {
            return new byte[] 
            {
                  MessageType,
                  (byte)(bg >> 8),
                  (byte)(bg & 0xff),
                  (byte)(rb >> 8),
                  (byte)(rb & 0xff),
                  (byte)(gb >> 8),
                  (byte)(gb & 0xff)
            };
        }
    }
}
