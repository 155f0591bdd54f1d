namespace uEye.Types.ETH
{
    /// <summary>
    /// The six bytes of a MAC address, first byte first. A class, so that the bytes can be set
    /// through the property of the struct that holds it.
    /// </summary>
    public class MacAddr
    {
        #region Constructors & Destructors

        public MacAddr() { }

        public MacAddr(byte first, byte second, byte third, byte fourth, byte fifth, byte sixth)
        {
            FirstByte = first;
            SecondByte = second;
            ThirdByte = third;
            FourthByte = fourth;
            FifthByte = fifth;
            SixthByte = sixth;
        }

        #endregion

        #region Properties

        public byte FirstByte { get; set; }
        public byte SecondByte { get; set; }
        public byte ThirdByte { get; set; }
        public byte FourthByte { get; set; }
        public byte FifthByte { get; set; }
        public byte SixthByte { get; set; }

        #endregion
    }
}
