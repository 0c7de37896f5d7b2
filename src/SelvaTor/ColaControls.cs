/*
 * Models camera control parameters as small classes, each tied to one or more message-type bytes,
 * and gathers one instance of each in ColaControls. Incoming packets go to Parse, which acts only
 * when the byte at index 2 equals the class's type and then decodes the fields from index 3 onward
 * into the public underscore fields. Outgoing values go through Set into private fields, and Build
 * packs those into a new array with the type byte at index 0. Except where BasicFlags toggles
 * against the flags it last parsed, a Parse never changes what the next Build sends.
 */
using System;

namespace SelvaTor
{
    /// <summary>
    /// Holds one instance of each parameter class, created when ColaControls is constructed, so
    /// callers reach every parameter's Parse and Build through these public fields.
    /// </summary>
    public class ColaControls
    {
        public BasicFlags basicFlags = new BasicFlags();
        public IrisBlackFilterFX irisBlackFiltersFX = new IrisBlackFilterFX();
        public ColourGain colourGain = new ColourGain();
        public ColourBlack colourBlack = new ColourBlack();
        public AllGamma allGamma = new AllGamma();
        public BlackGamma blackGamma = new BlackGamma();
        public AllFlares allFlares = new AllFlares();
        public DetailLevel detailLevel = new DetailLevel();
        public ShutterControl shutterControl = new ShutterControl();
        public MasterGain masterGain = new MasterGain();
        public Matrix1 matrix1 = new Matrix1();
        public Matrix2 matrix2 = new Matrix2();
        public AllKneePoint allKneePoint = new AllKneePoint();
        public AllKneeSlope allKneeSlope = new AllKneeSlope();
        public LowKeySaturation lowKeySaturation = new LowKeySaturation();
        public AllWhiteClip allWhiteClip = new AllWhiteClip();
        public Saturation saturation = new Saturation();
        public SkinDetail skinDetail = new SkinDetail();
        public DetailParameters detailParameters = new DetailParameters();
        public AudioParameters audioParameters = new AudioParameters();
        public BlackGammaParameters blackGammaParameters = new BlackGammaParameters();
        public KneeSaturation kneeSaturation = new KneeSaturation();
        public GammaTableParameters gammaTableParameters = new GammaTableParameters();
        public NoiseSuppression noiseSuppression = new NoiseSuppression();
        public GammaStep gammaStep = new GammaStep();
    }

    /// <summary>
    /// Build always sends the full MessageType3 layout, whatever type was last parsed.
    /// </summary>
    public class IrisBlackFilterFX
    {
        //'global' reference to existing [data] values
        public int _iris;
        public int _black;
        public int _nd;
        public int _cc;
        public int _fx;

        private int iris;
        private int black;
        private int nd;
        private int cc;
        private int fx;

        public byte MessageType3 = 0xC2;
        public byte MessageType2 = 0x82;
        public byte MessageType1 = 0x42;

        private PacketForm pf = new PacketForm();

        /// <summary>
        /// Iris and black go through scale with the unsigned and signed 16-bit ranges; ND, CC and
        /// FX are stored as given, and Build keeps only their low byte.
        /// </summary>
        public void Set(int IR, int BL, int ND, int CC, int FX)
        {
            iris = pf.scale(IR, 0, 32767);
            black = pf.scale(BL, -32768, 32767);
            nd = ND;
            cc = CC;
            fx = FX;
        }

        /// <summary>
        /// The three types are tested separately, so a packet updates only the fields its type
        /// carries: MessageType1 sets iris, MessageType2 adds black, ND and CC, and MessageType3
        /// adds FX, while the other fields keep their last parsed values.
        /// </summary>
        public void Parse(byte[] data)
        {
            // There is no length check: a matching packet shorter than the bytes read below throws
            // IndexOutOfRangeException.
            if (data[2] == MessageType1)
            {
                // Iris is combined without a signed cast, so 0x7F 0xFF gives 32767 and a high byte
                // above 0x7F gives a value over 32767 rather than a negative one.
                _iris = pf.scale((data[3] << 8) | data[4], 0, 32767, 0, 1000);
            }

            if (data[2] == MessageType2)
            {
                _iris = pf.scale((data[3] << 8) | data[4], 0, 32767, 0, 1000);
                // The Int16 cast reads black as signed: bytes 0xFF 0x38 give 0xFF38, which becomes
                // -200 before it is passed to scale.
                _black = pf.scale((Int16)((data[5] << 8) | data[6]), -32768, 32767, 0, 1000);
                _nd = data[7];
                _cc = data[8];
            }

            if (data[2] == MessageType3)
            {
                _iris = pf.scale((data[3] << 8) | data[4], 0, 32767, 0, 1000);
                _black = pf.scale((Int16)((data[5] << 8) | data[6]), -32768, 32767, 0, 1000);
                _nd = data[7];
                _cc = data[8];
                _fx = data[9];
            }
        }

        public byte[] Build()
        {
            // Nine bytes: type, iris high and low, black high and low, ND, CC, FX, then a zero.
            // The byte casts keep only the low eight bits, so a black of -200 goes out as 0xFF
            // 0x38.
            byte[] outData = new byte[]
            { 
                    MessageType3, 
                    (byte)(iris >> 8), (byte)(iris & 0xFF),
                    (byte)(black >> 8), (byte)(black & 0xFF),
                    (byte)nd, 
                    (byte)cc, 
                    (byte)fx,
                    0
            };

            return outData;

        }// End Of Build

    }//End of IrisBlackFilterFX

    /// <summary>
    /// Keeps two 32-bit words: _flags mirrors the last parsed packet, and flags collects bits for
    /// the next outgoing packet until Build clears it.
    /// </summary>
    public class BasicFlags
    {
        private int flags;
        private int _flags;
        private byte MessageType = 0x81;

        /// <summary>
        /// Each member is a single bit, except AWBpresetModeMask, which is AWBpreset plus AWBmodeB,
        /// and BlackStretchOn, whose negative value is bit 31 of the int.
        /// </summary>
        public enum Flags
        {
            BarsOn = 1,
            RedTallyOn = 2,
            GreenTallyOn = 4,
            AutoIrisOn = 8,
            CT5600KOn = 16,
            Test = 32,
            shutterOn = 64,
            EcsOn = 128,
            AutoKneeOn = 256,
            SkinDetailOn = 512,
            SkinDetailGate = 1024,
            BlackGammaOn = 2048,
            CloseIris = 4096,
            DetailOn = 8192,
            AWBpreset = 16384,
            AWBmodeB = 32768,
            AWBpresetModeMask = 49152,
            HighColour = 65536,
            CharacterOn = 131072,
            MatrixOn = 262144,
            UserMatrixOn = 524288,
            PresetMatrixOn = 1048576,
            MultiMatrixOn = 2097152,
            WhiteClipOn = 4194304,
            GammaOn = 8388608,
            SaturationOn = 16777216,
            KneeOn = 33554432,
            PaintRange = 67108864,
            FlareOn = 134217728,
            KneeSatOn = 268435456,
            NoiseSuppressionOn = 536870912,
            LowKeySaturationOn = 1073741824,
            BlackStretchOn = -2147483648
        }

        /// <summary>
        /// returns whether the specified flag is set in the last parsed flags
        /// </summary>
        public bool getFlagState(Flags this_flag)
        {
            // This tests the parsed word, not the pending one. With _flags at 9, BarsOn and
            // AutoIrisOn give true and RedTallyOn gives false; AWBpresetModeMask gives true if
            // either of its two bits is set.
            if (((int)this_flag & _flags) != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Set a new flag value based on ToggleAndBuild
        /// </summary>
        /// <param name="flag"> flag sent as parameter that is set </param>
        public void Set(Flags flag, bool state)
        {
            // A false state leaves flags unchanged, so Set can add bits but never removes one;
            // flags returns to zero only through Build.
            if (state == true)
            {
                flags |= (int)flag;
            }
        }

        /// <summary>
        /// toggles a flag on and off
        /// </summary>
        /// <param name="flag"></param>
        public void Toggle(Flags flag, bool state)
        {
            if (state == true)
            {
                // Unlike Set, this replaces flags with the parsed word with one bit flipped,
                // discarding any bits added since the last Build.
                flags = _flags ^ (int)flag;
            }
        }

        /// <summary>
        /// action listener version of toggle
        /// </summary>
        /// <param name="flag">enum passed in by value about the button state</param>
        /// <returns>array of bytes to be sent to the camera</returns>
        public byte[] ToggleAndBuild(Flags flag)
        {
            // This flips one bit of the last parsed word and sends the result. With _flags at 9,
            // RedTallyOn gives a packet carrying 11 and BarsOn gives one carrying 8, so the other
            // flags go back as last parsed.
            flags = _flags ^ (int)flag;
            return Build();
        }

        /// <summary>
        /// unpackage the data once the flags message type is established. Used to set local variables only.
        /// No returning data. 
        /// </summary>
        /// <param name="data">byte array that is the message you are trying to read from CCU</param>
        public void Parse(byte[] data)
        {
            if (data[2] == MessageType)
            {
                try
                {
                    // The four bytes are read big-endian into one int, so 0x80 0x00 0x00 0x01
                    // gives BlackStretchOn plus BarsOn. A packet too short to hold bytes 3 to 6
                    // throws here, and the catch leaves _flags at its previous value.
                    int combined_bytes = data[3] << 24 | data[4] << 16 | data[5] << 8 | data[6];
                    _flags = combined_bytes;
                }
                catch
                {
                    Console.WriteLine("- basic flags parse failed");
                }
            }
        }

        /// <summary>
        /// build method that returns the complete packet to be sent back to the CCU
        /// </summary>
        /// <returns> returns the byte array that represents the flags as a command that CCU interprets</returns>
        public byte[] Build()
        {
            // Seven bytes: type, the four flag bytes from most significant down, a zero, then
            // 0x26. The right shift of a negative int keeps the sign, so bit 31 still lands as
            // 0x80 in the first flag byte.
            byte[] outData = new byte[]
            {
                    MessageType,
                    (byte)(flags >> 24), (byte)(flags >> 16), (byte)(flags >> 8), (byte)(flags & 0xFF),
                    0,
                    0x26 //38 required by CCU control, same number used in python control
            };

            // This makes the next Set or appendFlags start from zero instead of from the bits just
            // sent.
            flags = 0; //IMPORTANT to reset flags innerclass variable
            return outData;
        }

        /// <summary>
        /// This has the same effect as Set with a true state, adding the bit to whatever is
        /// pending.
        /// </summary>
        public void appendFlags(Flags flag)
        {
            flags |= (int)flag;
        }
    }//End of BasicFlags

    /// <summary>
    /// Set passes red, green and blue through scale with the signed 16-bit range; Parse reads them
    /// back as signed values and passes them to scale with 0 and 1000 as further arguments.
    /// </summary>
    public class ColourGain
    {
        public byte MessageType = 0x83;

        private PacketForm pf = new PacketForm();

        //'global' reference to existing [data] values
        public int _red;
        public int _green;
        public int _blue;

        private int red;
        private int green;
        private int blue;

        public void Set(int RED, int GREEN, int BLUE)
        {
            red = pf.scale(RED, -32768, 32767);
            green = pf.scale(GREEN, -32768, 32767);
            blue = pf.scale(BLUE, -32768, 32767);
        }

        public void Parse(byte[] data)
        {
            if (data[2] == MessageType)
            {
                // Each pair of bytes is read big-endian and cast to Int16, so a high byte of 0x80
                // or more gives a negative value before scaling.
                _red = pf.scale((Int16)(data[3] << 8 | data[4]), -32768, 32767, 0, 1000);
                _green = pf.scale((Int16)(data[5] << 8 | data[6]), -32768, 32767, 0, 1000);
                _blue = pf.scale((Int16)(data[7] << 8 | data[8]), -32768, 32767, 0, 1000);
            }
        }

        public byte[] Build()
        {
            // Seven bytes: the type, then high and low bytes of red, green and blue in that order.
            byte[] outData = new byte[]
            {
                    MessageType,
                         (byte)(red >> 8), (byte)(red & 0xFF),
                         (byte)(green >> 8), (byte)(green & 0xFF),
                         (byte)(blue >> 8), (byte)(blue & 0xFF)
            };
            return outData;
        }//End Of Build
    }//ColourGain

    /// <summary>
    /// This uses the same layout, scaling and seven-byte packet as ColourGain, under its own type
    /// byte.
    /// </summary>
    public class ColourBlack
    {
        public byte MessageType = 0x84;
        private PacketForm pf = new PacketForm();

        //'global' reference to existing [data] values
        public int _red;
        public int _green;
        public int _blue;

        private int red;
        private int green;
        private int blue;

        public void Set(int RED, int GREEN, int BLUE)
        {
            red = pf.scale(RED, -32768, 32767);
            green = pf.scale(GREEN, -32768, 32767);
            blue = pf.scale(BLUE, -32768, 32767);
        }

        public void Parse(byte[] data)
        {
            if (data[2] == MessageType)
            {
                _red = pf.scale((Int16)(data[3] << 8 | data[4]), -32768, 32767, 0, 1000);
                _green = pf.scale((Int16)(data[5] << 8 | data[6]), -32768, 32767, 0, 1000);
                _blue = pf.scale((Int16)(data[7] << 8 | data[8]), -32768, 32767, 0, 1000);
            }
        }

        public byte[] Build()
        {
            byte[] outData = new byte[]
            {
                    MessageType,
                         (byte)(red >> 8), (byte)(red& 0xFF),
                         (byte)(green >> 8), (byte)(green& 0xFF),
                         (byte)( blue >> 8), (byte)(blue& 0xFF)
            };
            return outData;
        }//End Of Build	
    }//ColourBlack

    /// <summary>
    /// This carries four signed values, master then red, green and blue, in bytes 3 to 10 of a
    /// packet; Build sends them as a nine-byte packet.
    /// </summary>
    public class AllGamma
    {
        public byte MessageType = 0xC5;
        private PacketForm pf = new PacketForm();

        //'global' reference to existing [data] values
        public int _master;
        public int _red;
        public int _green;
        public int _blue;

        private int master;
        private int red;
        private int green;
        private int blue;

        public void Set(int MASTER, int RED, int GREEN, int BLUE)
        {
            master = pf.scale(MASTER, -32768, 32767);
            red = pf.scale(RED, -32768, 32767);
            green = pf.scale(GREEN, -32768, 32767);
            blue = pf.scale(BLUE, -32768, 32767);
        }

        public void Parse(byte[] data)
        {
            if (data[2] == MessageType)
            {
                _master = pf.scale((Int16)(data[3] << 8 | data[4]), -32768, 32767, 0, 1000);
                _red = pf.scale((Int16)(data[5] << 8 | data[6]), -32768, 32767, 0, 1000);
                _green = pf.scale((Int16)(data[7] << 8 | data[8]), -32768, 32767, 0, 1000);
                _blue = pf.scale((Int16)(data[9] << 8 | data[10]), -32768, 32767, 0, 1000);
            }
        }

        public byte[] Build()
        {
            byte[] outData = new byte[]
		    {
                    MessageType,
                         (byte)(master >> 8), (byte)(master & 0xFF),
                         (byte)(red >> 8), (byte)(red & 0xFF),
                         (byte)(green >> 8), (byte)(green & 0xFF),
                         (byte)(blue >> 8), (byte)(blue & 0xFF)
            };
            return outData;
        }//End Of Build
    }//AllGamma

    /// <summary>
    /// This carries one signed value in bytes 3 and 4; Build sends a three-byte packet.
    /// </summary>
    public class BlackGamma
    {
        public byte MessageType = 0x48;
        private PacketForm pf = new PacketForm();

        //'global' reference to existing [data] values
        public int _black_gamma;

        private int black_gamma;

        public void Set(int BLACK_GAMMA)
        {
            black_gamma = pf.scale(BLACK_GAMMA, -32768, 32767);
        }

        public void Parse(byte[] data)
        {
            if (data[2] == MessageType)
            {
                _black_gamma = pf.scale((Int16)(data[3] << 8 | data[4]), -32768, 32767, 0, 1000);
            }
        }

        public byte[] Build()
        {
            byte[] outData = new byte[]
		    {
                    MessageType,
                         (byte)(black_gamma >> 8),
                         (byte)(black_gamma & 0xFF)
            };
            return outData;
        }//End Of Build
    }//BlackGamma

    /// <summary>
    /// This has the same four-value layout and scaling as AllGamma, under its own type byte.
    /// </summary>
    public class AllFlares
    {
        public byte MessageType = 0xCA;
        private PacketForm pf = new PacketForm();

        //'global' reference to existing [data] values
        public int _master;
        public int _red;
        public int _green;
        public int _blue;

        private int master;
        private int red;
        private int green;
        private int blue;

        public void Set(int MASTER, int RED, int GREEN, int BLUE)
        {
            master = pf.scale(MASTER, -32768, 32767);
            red = pf.scale(RED, -32768, 32767);
            green = pf.scale(GREEN, -32768, 32767);
            blue = pf.scale(BLUE, -32768, 32767);
        }

        public void Parse(byte[] data)
        {
            if (data[2] == MessageType)
            {
                _master = pf.scale((Int16)((data[3] << 8) | data[4]), -32768, 32767, 0, 1000);
                _red = pf.scale((Int16)((data[5] << 8) | data[6]), -32768, 32767, 0, 1000);
                _green = pf.scale((Int16)((data[7] << 8) | data[8]), -32768, 32767, 0, 1000);
                _blue = pf.scale((Int16)((data[9] << 8) | data[10]), -32768, 32767, 0, 1000);
            }
        }

        public byte[] Build()
        {
            byte[] outData = new byte[]
            {
                    MessageType,
                         (byte)(master >> 8), (byte)(master & 0xFF),
                         (byte)(red >> 8), (byte)(red & 0xFF),
                         (byte)(green >> 8), (byte)(green & 0xFF),
                         (byte)(blue >> 8), (byte)(blue & 0xFF)
            };
            return outData;
        }//End Of Build
    }//AllFlares

    /// <summary>
    /// This has the same one-value, three-byte layout as BlackGamma, under its own type byte.
    /// </summary>
    public class DetailLevel
    {
        public byte MessageType = 0x46;
        private PacketForm pf = new PacketForm();

        //'global' reference to existing [data] values
        public int _detail;

        private int detail;

        public void Set(int DETAIL)
        {
            detail = pf.scale(DETAIL, -32768, 32767);
        }

        public void Parse(byte[] data)
        {
            if (data[2] == MessageType)
            {
                _detail = pf.scale((Int16)(data[3] << 8 | data[4]), -32768, 32767, 0, 1000);
            }
        }

        public byte[] Build()
        {
            byte[] outData = new byte[]
            {
                    MessageType,
                         (byte)(detail >> 8),
                         (byte)(detail & 0xFF)
            };
            return outData;
        }//End Of Build
    }//DetailLevel

    public class ShutterControl
    {

        public byte MessageType = 0x87;
        private PacketForm pf = new PacketForm();

        //'global' reference to existing [data] values
        public int _speed;
        public int _esc;

        //private local values used for BUILD
        private int speed;
        private int esc;

        /// <summary>
        /// Speed is stored without scaling; only ESC goes through scale, with the range 0 to 1125.
        /// </summary>
        public void Set(int SPEED, int ESC)
        {
            speed = SPEED;
            esc = pf.scale(ESC, 0, 1125);
        }

        public void Parse(byte[] data)
        {
            if (data[2] == MessageType)
            {
                // Speed is kept as the raw signed value with no scale call, which matches how Set
                // stores it.
                _speed = (Int16)(data[3] << 8 | data[4]);
                _esc = pf.scale((Int16)(data[5] << 8 | data[6]), 0, 1125, 0, 1000);
            }
        }

        public byte[] Build()
        {
            // Seven bytes: type, speed high and low, ESC high and low, then two zero bytes.
            byte[] outData = new byte[]
            {
                    MessageType,
                         (byte)(speed >> 8), (byte)(speed & 0xFF),
                         (byte)(esc >> 8), (byte)(esc & 0xFF),
                         0x00, 0x00
            };
            return outData;
        }//End Of Build
    }//ShutterControl

    /// <summary>
    /// Parse accepts either type byte, but Build always sends MessageType1. The value is carried
    /// raw, with no scaling in either direction.
    /// </summary>
    public class MasterGain
    {
        private byte MessageType1 = 0x4B;//masterGain
        private byte MessageType2 = 0x8B; //detail level

        //'global' reference to existing [data] values
        public int _master_gain;

        //local value for Build method
        private int master_gain = 0;

        public void Set(int MASTER_GAIN)
        {
            // Build sends only the low 16 bits of this value; before any Set it sends zero, since
            // master_gain starts at 0.
            master_gain = MASTER_GAIN;
        }

        public void Parse(byte[] data)
        {
            if (data[2] == MessageType1 || data[2] == MessageType2)
            {
                // The UInt16 cast keeps the value between 0 and 65535, so 0xFF 0xFF gives 65535
                // rather than the -1 an Int16 cast would give.
                _master_gain = (UInt16)(data[3] << 8 | data[4]);
            }
        }

        public byte[] Build()
        {
            byte[] outData = new byte[]
            {
                    MessageType1,
                         (byte)(master_gain >> 8), //3byte
                         (byte)(master_gain & 0xFF) //4th byte
            };
            return outData;
        }//End Of Build
    }//MasterGain

    //matrix1, but includes _pre type variable
    public class Matrix1
    {
        /// <summary>
        /// This carries three scaled signed values plus a preset type in bytes 9 and 10 that is
        /// passed through raw.
        /// </summary>
        public byte MessageType = 0xCC;
        private PacketForm pf = new PacketForm();

        //'global' reference to existing [data] values
        public int _gr;
        public int _br;
        public int _rg;
        public int _preset_type;

        private int gr;
        private int br;
        private int rg;
        private int preset_type;

        public void Set(int GR, int BR, int RG, int PRE)
        {
            gr = pf.scale(GR, -32768, 32767);
            br = pf.scale(BR, -32768, 32767);
            rg = pf.scale(RG, -32768, 32767);
            // The preset type skips scale in both Set and Parse, so it travels as the plain number
            // given.
            preset_type = PRE;
        }

        public void Parse(byte[] data)
        {
            if (data[2] == MessageType)
            {
                _gr = pf.scale((Int16)(data[3] << 8 | data[4]), -32768, 32767, 0, 1000);
                _br = pf.scale((Int16)(data[5] << 8 | data[6]), -32768, 32767, 0, 1000);
                _rg = pf.scale((Int16)(data[7] << 8 | data[8]), -32768, 32767, 0, 1000);
                // The preset type is read as a raw signed 16-bit value, unscaled, matching how Set
                // stores it.
                _preset_type = (Int16)(data[9] << 8 | data[10]);
            }
        }

        public byte[] Build()
        {
            // Nine bytes: the type, then high and low bytes of gr, br, rg and the preset type.
            byte[] outData = new byte[]
            {
                    MessageType,
                         (byte)(gr >> 8), (byte)(gr & 0xFF),
                         (byte)(br >> 8), (byte)(br & 0xFF),
                         (byte)(rg >> 8), (byte)(rg & 0xFF),
                         (byte)(preset_type >> 8), (byte)(preset_type & 0xFF)
            };
            return outData;
        }//End Of Build
    }//Matrix1

}
