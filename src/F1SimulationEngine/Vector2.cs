/*
 * A mutable pair of floats that can be copied, or written to and read from packets as X then Y.
 */
namespace F1SimulationEngine {
    [System.Serializable]
    public class Vector2 {
        public Vector2() {
        }

        public Vector2(Vector2 pSrc) {
            X = pSrc.X;
            Y = pSrc.Y;
        }

        public float X { get; set; }
        public float Y { get; set; }

        /// <summary>
        /// Builds a new instance on every get, so a caller can change the result without affecting
        /// anyone else's.
        /// </summary>
        public static Vector2 zero {
            get { return new Vector2 { X = 0, Y = 0 }; }
        }

        #region Network Interface
        public void EncodeInto(NetworkModule.OutPacket oPacket) {
            oPacket.EncodeFloat(X);
            oPacket.EncodeFloat(Y);
        }

        public void DecodeFrom(NetworkModule.InPacket iPacket) {
            X = iPacket.DecodeFloat();
            Y = iPacket.DecodeFloat();
        }
        #endregion
    }
}
