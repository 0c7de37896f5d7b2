/*
 * Message classes that each convert a few settings to and from a byte frame. Most follow one
 * pattern: Set stores values in private fields, and Build returns the type byte followed by those
 * fields. Parse takes a frame whose type byte sits at index 2, two bytes later than in Build's
 * output, and fills separate public underscore fields, which stay unchanged when the type differs.
 * SkinDetail, DetailParameters, KneeSaturation and the colour values of BlackGammaParameters pass
 * through pf.scale with signed 16-bit bounds. AudioParameters, GammaTableParameters and
 * BlackGammaParameters' level go out unscaled, and NoiseSuppression uses the bounds 0 and 20.
 */
namespace SelvaTor
{
    public class SkinDetail
    {
        private int level;
        private int phase;
        private int width;
        private int sat;

        public int _level;
        public int _phase;
        public int _width;
        public int _sat;

        public byte MessageType = 0xd4;

        PacketForm pf = new PacketForm();

        public void Set(int LEVEL, int PHASE, int WIDTH, int SAT)
        {
            level = pf.scale(LEVEL, -32768, 32767);
            phase = pf.scale(PHASE, -32768, 32767);
            width = pf.scale(WIDTH, -32768, 32767);
            sat = pf.scale(SAT, -32768, 32767);
        }

        public void Parse(byte[] data)
        {
            // A matching frame needs at least 11 bytes. Each pair is read big-endian and
            // sign-extended by the short cast before pf.scale.
            if (data[2] == MessageType)
            {
                _level = pf.scale((short)(data[3] << 8 | data[4]), -32768, 32767, 0, 1000);
                _phase = pf.scale((short)(data[5] << 8 | data[6]), -32768, 32767, 0, 1000);
                _width = pf.scale((short)(data[7] << 8 | data[8]), -32768, 32767, 0, 1000);
                _sat = pf.scale((short)(data[9] << 8 | data[10]), -32768, 32767, 0, 1000);
            }
        }
        public byte[] Build()
        {
            return new byte[] 
            {
                  MessageType,
                  (byte)(level >> 8),
                  (byte)(level & 0xff),
                  (byte)(phase >> 8),
                  (byte)(phase & 0xff),
                  (byte)(width >> 8),
                  (byte)(width & 0xff),
                  (byte)(sat >> 8),
                  (byte)(sat & 0xff),
            };
        }
    }
    /// <summary>
    /// Three scaled values in a 7-byte frame; Parse needs at least 9 bytes when the type matches.
    /// </summary>
    public class DetailParameters
    {
        private int limit;
        private int crisp;
        private int dep;

        public int _limit;
        public int _crisp;
        public int _dep;

        public byte MessageType = 0x95;

        PacketForm pf = new PacketForm();

        public void Set(int LIMIT, int CRISP, int DEP)
        {
            limit = pf.scale(LIMIT, -32768, 32767);
            crisp = pf.scale(CRISP, -32768, 32767);
            dep = pf.scale(DEP, -32768, 32767);
        }

        public void Parse(byte[] data)
        {
            if (data[2] == MessageType)
            {
                _limit = pf.scale((short)(data[3] << 8 | data[4]), -32768, 32767, 0, 1000);
                _crisp = pf.scale((short)(data[5] << 8 | data[6]), -32768, 32767, 0, 1000);
                _dep = pf.scale((short)(data[7] << 8 | data[8]), -32768, 32767, 0, 1000);
            }
        }
        public byte[] Build()
        {
            return new byte[] 
            {
                  MessageType,
                  (byte)(limit >> 8),
                  (byte)(limit & 0xff),
                  (byte)(crisp >> 8),
                  (byte)(crisp & 0xff),
                  (byte)(dep >> 8),
                  (byte)(dep & 0xff),
            };
        }
    }
    /// <summary>
    /// The gains are not passed through pf.scale and travel as single bytes. The cast keeps only
    /// the low 8 bits, so a gain of 300 is sent as 44, and Parse returns each byte as 0 to 255.
    /// </summary>
    public class AudioParameters
    {
        byte MessageType = 0x56;

        int gain1;
        int gain2;

        public int _gain1;
        public int _gain2;

        public void Set(int GAIN1, int GAIN2)
        {
            gain1 = GAIN1;
            gain2 = GAIN2;
        }

        public void Parse(byte[] data)
        {
            if (data[2] == MessageType)
            {
                _gain1 = data[3];
                _gain2 = data[4];
            }
        }

        public byte[] Build()
        {
            return new byte[] 
            {
                  MessageType,
                  (byte)gain1,
                  (byte)gain2,
            };
        }
    }
    public class BlackGammaParameters
    {
        private int level;
        private int red;
        private int green;
        private int blue;

        public int _level;
        public int _red;
        public int _green;
        public int _blue;

        byte MessageType = 0xd7;

        PacketForm pf = new PacketForm();

        public void Set(int LEVEL, int RED, int GREEN, int BLUE)
        {
            // Level is stored unscaled while the colours are scaled. Parse reads level back as a
            // plain sign-extended short, so -5 sent as 0xFF,0xFB returns -5.
            level = LEVEL;
            red = pf.scale(RED, -32768, 32767);
            green = pf.scale(GREEN, -32768, 32767);
            blue = pf.scale(BLUE, -32768, 32767);
        }

        public void Parse(byte[] data)
        {
            if (data[2] == MessageType)
            {
                _level = (short)(data[3] << 8 | data[4]);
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
                  (byte)(level >> 8),
                  (byte)(level & 0xff),
                  (byte)(red >> 8),
                  (byte)(red & 0xff),
                  (byte)(green >> 8),
                  (byte)(green & 0xff),
                  (byte)(blue >> 8),
                  (byte)(blue & 0xff),
            };
        }
    }
    public class NoiseSuppression
    {
        byte MessageType = 0x058;

        private int val;

        public int _val;

        PacketForm pf = new PacketForm();

        public void Set(int VAL)
        {
            // Uses the bounds 0 and 20 instead of the signed 16-bit bounds, and Parse uses the
            // same bounds.
            val = pf.scale(VAL, 0, 20);
        }

        public void Parse(byte[] data)
        {
            if (data[2] == MessageType)
            {
                _val = pf.scale((short)(data[3] << 8 | data[4]), 0, 20, 0, 1000);
            }
        }

        public byte[] Build()
        {
            return new byte[] 
            {
                  MessageType,
                  (byte)(val >> 8),
                  (byte)(val & 0xff),
            };
        }
    }
    /// <summary>
    /// Same single-value, 3-byte layout as Saturation, with its own type byte.
    /// </summary>
    public class KneeSaturation
    {
        byte MessageType = 0x059;

        private int knee_sat;

        public int _knee_sat;

        PacketForm pf = new PacketForm();

        public void Set(int KNEE_SAT)
        {
            knee_sat = pf.scale(KNEE_SAT, -32768, 32767);
        }

        public void Parse(byte[] data)
        {
            if (data[2] == MessageType)
            {
                _knee_sat = pf.scale((short)(data[3] << 8 | data[4]), -32768, 32767, 0, 1000);
            }
        }
        public byte[] Build()
        {
            return new byte[] 
            {
                  MessageType,
                  (byte)(knee_sat >> 8),
                  (byte)(knee_sat & 0xff),
            };
        }
    }
    public class GammaTableParameters
    {
        private byte MessageType = 0x9a;

        private int gt_mod;
        private int gt_std;
        private int gt_hyper;

        public int _gt_mod;
        public int _gt_std;
        public int _gt_hyper;

        public void Set(int MOD, int STD, int HYP)
        {
            // All three values are stored unscaled.
            gt_mod = MOD;
            gt_std = STD;
            gt_hyper = HYP;
        }

        public void Parse(byte[] data)
        {
            if (data[2] == MessageType)
            {
                // Mod is a big-endian signed short at 3 and 4, std is at 5 and hyper at 7. These
                // match Build indexes 1 and 2, 3 and 5 after the two-byte offset, and the zero
                // bytes at 6 and 8 are not read.
                _gt_mod = (short)(data[3] << 8 | data[4]);
                _gt_std = data[5];
                _gt_hyper = data[7];
            }
        }

        public byte[] Build()
        {
            // Std and hyper keep only their low 8 bits, and a zero byte follows each one.
            return new byte[]
            {
                  MessageType,
                  (byte)(gt_mod >> 8),
                  (byte)(gt_mod & 0xff),
                  (byte)gt_std,
                  0x00,
                  (byte)gt_hyper,
                  0x00
            };
        }


    }
    public class BlackStretch
    {
        /// <summary>
        /// Holds only a private type byte, so other code cannot read or set anything through this
        /// class.
        /// </summary>
        private byte MessageType = 0x5b;
    }
}
