/*
 * Describes a rectangular region of a sprite sheet, measured in 8-pixel tiles, together with a
 * palette shader. SetColor writes four colours into the shader's black, dark, light and white
 * parameters as RGB floats, and Colorize applies its first pass. Callers set the palette, apply
 * it, then draw Texture with GetBoundingBox as the source rectangle. Colorizer must be assigned
 * before SetColor or Colorize is called.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CollectingThing
{
    public class Sprite
    {
        // Default Colors
        public static Color DefaultBlack = new Color(49, 48, 33);
        public static Color DefaultDark = new Color(132, 120, 104);
        public static Color DefaultLight = new Color(165, 150, 90);
        public static Color DefaultWhite = new Color(214, 203, 162);

        protected Texture2D _texture;
        protected Effect _colorizer;
        /// <summary>
        /// The tint starts as White, which leaves texture colours unchanged in SpriteBatch.Draw.
        /// </summary>
        protected Color _tint;

        /// <summary>
        /// Offsets and sizes are in tiles, not pixels; GetBoundingBox multiplies them by 8.
        /// </summary>
        protected int _offsetX;
        protected int _offsetY;
        protected int _width;
        protected int _height;

        public Texture2D Texture { get { return _texture; } }
        public int OffsetX { get { return _offsetX; } set { _offsetX = value; } }
        public int OffsetY { get { return _offsetY; } set { _offsetY = value; } }
        public int Width { get { return _width; } set { _width = value; } }
        public int Height { get { return _height; } set { _height = value; } }
        public Color Tint { get { return _tint; } set { _tint = value; } }
        public Effect Colorizer { get { return _colorizer; } set { _colorizer = value; } }

        #region Constructor

        public Sprite(Texture2D texture, int offsetX, int offsetY, int width, int height)
        {
            _texture = texture;
            _offsetX = offsetX;
            _offsetY = offsetY;
            _width = width;
            _height = height;
            _tint = Color.White;
        }

        /// <summary>
        /// Drops alpha and scales each channel from 0–255 to 0–1; for example, DefaultWhite (214,
        /// 203, 162) becomes about (0.839, 0.796, 0.635).
        /// </summary>
        public static float[] ColorToFloat3(Color Col)
        {
            float[] newCol = new float[3];
            newCol[0] = (Col.R / 255.0f);
            newCol[1] = (Col.G / 255.0f);
            newCol[2] = (Col.B / 255.0f);
            return newCol;
        }

        public void Colorize()
        {
            // Only the first pass of the current technique is applied.
            _colorizer.CurrentTechnique.Passes[0].Apply();
        }

        public Rectangle GetBoundingBox()
        {
            // For example, an offset of (3, 2) and a size of 1×1 give (24, 16, 8, 8).
            return new Rectangle(_offsetX * 8, _offsetY * 8, _width * 8, _height * 8);
        }

        public void SetColor(Color Black, Color Dark, Color Light, Color White)
        {
            // Each setter writes one shader parameter, so a partial palette change can use the
            // single setters below.
            SetBlack(Black);
            SetDark(Dark);
            SetLight(Light);
            SetWhite(White);
        }

        public void SetBlack(Color Black)
        {
            _colorizer.Parameters["black"].SetValue(ColorToFloat3(Black));
        }
        public void SetDark(Color Dark)
        {
            _colorizer.Parameters["dark"].SetValue(ColorToFloat3(Dark));
        }
        public void SetLight(Color Light)
        {
            _colorizer.Parameters["light"].SetValue(ColorToFloat3(Light));
        }

        public void SetWhite(Color White)
        {
            _colorizer.Parameters["white"].SetValue(ColorToFloat3(White));
        }

        #endregion
    }
}
