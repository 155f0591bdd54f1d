/*
 * Describes one area of interest by position, size and status; Position and Size are class
 * references that are null until assigned.
 */
namespace uEye.Types
{
    public class MultiAoiDescriptor
    {
        public Point<int> Position { set { _Position = value; } get { return _Position; } }
        public Size<int> Size { set { _Size = value; } get { return _Size; } }
        public uEye.Defines.MultiAoiStatus Status { set { _Status = value; } get { return _Status; } }

        Point<int> _Position;
        Size<int> _Size;
        uEye.Defines.MultiAoiStatus _Status;
    }
}
