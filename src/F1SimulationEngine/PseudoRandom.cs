/*
 * Wraps a CRand32 generator whose three seed words are derived from one integer; Random and Range
 * both draw from that current generator.
 */
namespace F1SimulationEngine {
    public class PseudoRandom {
        private CRand32 pseudoRandom;

        public PseudoRandom() {
            Seed(46179697);
        }

        public void Seed(int _seed) {
            pseudoRandom = new CRand32();
            // The cast binds before >>, so the third word is a logical shift, e.g. seed 256 gives
            // 256, 32768, 1.
            pseudoRandom.Seed((uint)_seed, (uint)(_seed << 7), (uint)_seed >> 8);
        }

        public uint Random() {
            return pseudoRandom.Random();
        }

        public int Range(int min, int max) {
            int retValue = pseudoRandom.Range(min, max);
            return retValue;
        }
    }
}
