/*
 * Singleton palette read from a texture. Awake samples every paletteDensity-th pixel of the bottom
 * row, and the indexer returns a sampled colour, or the last one for any index out of range.
 */
namespace UnityEngine {
    public class VoxelColors : Singleton<VoxelColors> {
        public Texture2D fromTexture;

        public Color this[int colorIndex] {
            get {
                if (colorIndex < 0 || colorIndex > colors.Length - 1) {
                    return colors[colors.Length - 1];
                }

                return colors[colorIndex];
            }
        }
        private Color[] colors;
        public int paletteDensity = 8;

        protected override void Awake() {
            base.Awake();
            if (fromTexture == null) return;
            // A texture 64 pixels wide with density 8 yields 8 colours, taken from x = 0, 8, ...,
            // 56.
            colors = new Color[fromTexture.width / paletteDensity];
            for (int i = 0; i < colors.Length; i++) {
                int x = i * paletteDensity;
                colors[i] = fromTexture.GetPixel(x, 0);
            }
        }
    }
}
