/*
 * Stores a select byte and a step, and sends the step inverted as 18 minus step, which Parse
 * undoes.
 */
namespace SelvaTor
{
    public class GammaStep
    {
        byte MessageType = 0X53;

        int select;
        int step;

        public int _select;
        public int _step;

        public void Set(int SELECT, int STEP)
        {
            step = STEP;
            select = SELECT;
        }

        public void Parse(byte[] data)
        {
            if (data[2] == MessageType)
            {
                _select = data[3];
                // A step of 5 goes out as 13, and 13 parses back to 5.
                _step = 18 - data[4];
            }
        }

        public byte[] Build()
        {
            return new byte[] 
            {
                  MessageType,
                  (byte)select,
                  (byte)(18 - step),
            };
        }
    }
}
