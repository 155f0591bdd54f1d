/*
 * Holds how timestamps are taken: an I/O pin, the edge on that pin and a timestamp mode, kept in a
 * struct whose accessors only read and write fields. Being a value type, a modified copy does not
 * change the original, and a default instance has all three enums at 0.
 */
namespace uEye.Types
{
    public struct TimestampConfiguration
    {
        public uEye.Defines.IO.Pin Pin
        {
            get
            {
                return _Pin;
            }
            set
            {
                _Pin = value;
            }
        }

        public uEye.Defines.IO.Edge Edge
        {
            get
            {
                return _Edge;
            }
            set
            {
                _Edge = value;
            }
        }

        public uEye.Defines.TimestampMode Mode
        {
            get
            {
                return _Mode;
            }
            set
            {
                _Mode = value;
            }
        }

        private uEye.Defines.IO.Pin _Pin;
        private uEye.Defines.IO.Edge _Edge;
        private uEye.Defines.TimestampMode _Mode;
    }
}
