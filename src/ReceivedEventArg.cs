/*
 * Event arguments that carry one received byte array to handlers.
 */
using System;

public class ReceivedEventArg : EventArgs
{
    public byte[] data { get; set; }

    public ReceivedEventArg(byte[] d)
    {
        data = d;
    }
}
