/*
 * Draws a speech bubble entity. The frame is built from corner, edge and tail textures around a
 * solid filled centre, with word-wrapped centred text inside, and the tail sits on the side that
 * faces PointTo. Think runs a small mode machine: Blank goes to FadeIn, then to Normal after
 * FadeDuration, and FadeOut ends in Die. The Mode setter stamps the game time on each change, so
 * Think and DrawSprites both measure elapsed time from the last mode change. Think never enters
 * FadeOut itself, so other code must set that mode to dismiss the bubble.
 */
using System;
using System.Collections.Generic;
using GramMetrics.Components;
using GramMetrics.States;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GramMetrics.Entities
{
    internal class Bubble : Entity
    {
        /// <summary>
        /// Length of both fades in seconds, used by the Think transitions and by the alpha ramp in
        /// DrawSprites.
        /// </summary>
        private const double FadeDuration = 0.5;
        protected SpriteFont _font;

        protected Texture2D _bottomLeft;
        protected Texture2D _bottomMiddle;
        protected Texture2D _bottomRight;
        protected Texture2D _middleLeft;
        protected Texture2D _middleRight;
        protected Texture2D _topLeft;
        protected Texture2D _topMiddle;
        protected Texture2D _topRight;
        protected Texture2D _tailBottom;
        protected Texture2D _tailLeft;
        protected Texture2D _tailRight;
        protected Texture2D _tailTop;

        /// <summary>
        /// Game time, in seconds, of the last Mode assignment; every fade measurement starts from
        /// this value.
        /// </summary>
        private double _lastTotalSeconds;
        private BubbleMode _mode;
        
        public Rectangle Rectangle { get; set; }
        public Vector2 PointTo { get; set; }
        public Color FillColor { get; set; }
        public string Text { get; set; }

        /// <summary>
        /// Every part comes from the Textures\popup content folder, so each name must match an
        /// asset there.
        /// </summary>
        private Texture2D loadPart(string texName)
        {
            return Game.Content.Load<Texture2D>("Textures\\popup\\" + texName);
        }

        public Bubble(State state, Rectangle rect, Vector2 pointTo, string text)
            : this(state, rect, pointTo, text, Color.White)
        {
        }

        public Bubble(
            State state,
            Rectangle rect,
            Vector2 pointTo, 
            string text, 
            Color fillColor)
            : base(state.Game, state)
        {
            FillColor = fillColor;
            Text = text;

            // Blank draws nothing, and the first Think switches to FadeIn, which restamps the
            // time, so the fade starts at the first update rather than at construction.
            Mode = BubbleMode.Blank;
            PointTo = pointTo;
            DrawOrder = 55;
            Rectangle = rect;

            _font = Game.Content.Load<SpriteFont>("Verdana");

            _bottomLeft = loadPart("bottom-left");
            _bottomMiddle = loadPart("bottom-middle");
            _bottomRight = loadPart("bottom-right");
            _middleLeft = loadPart("middle-left");
            _middleRight = loadPart("middle-right");
            _topLeft = loadPart("top-left");
            _topMiddle = loadPart("top-middle");
            _topRight = loadPart("top-right");
            _tailBottom = loadPart("tail-bottom");
            _tailLeft = loadPart("tail-left");
            _tailRight = loadPart("tail-right");
            _tailTop = loadPart("tail-top");
        }

        /// <summary>
        /// Every assignment restarts the timer, even when the value is unchanged.
        /// </summary>
        internal BubbleMode Mode
        {
            get { return _mode; }
            set
            {
                _mode = value;
                _lastTotalSeconds = Game.CurrentTime.TotalGameTime.TotalSeconds;
            }
        }

        /// <summary>
        /// Normal has no case here, so the bubble stays fully shown until something sets FadeOut.
        /// </summary>
        protected override void Think(GameTime gameTime)
        {
            switch (Mode)
            {
                case BubbleMode.Blank:
                    Mode = BubbleMode.FadeIn;
                    break;
                case BubbleMode.FadeIn:
                    // For example, FadeIn set at 10.0 s moves to Normal on the first update at or
                    // after 10.5 s.
                    if (gameTime.TotalGameTime.TotalSeconds - _lastTotalSeconds >= FadeDuration)
                    {
                        Mode = BubbleMode.Normal;
                    }
                    break;
                case BubbleMode.FadeOut:
                    if (gameTime.TotalGameTime.TotalSeconds - _lastTotalSeconds >= FadeDuration)
                    {
                        Die();
                    }
                    break;
            }
            
        }


        /// <summary>
        /// Wraps Text into lines that measure less than lineWidth - 5 pixels. word collects
        /// characters since the last break, and a '.', ',', ' ' or '-' that follows a non-empty
        /// word commits the word and the break character to currentLine. A single word wider than
        /// the line is never split. Spaces at the very start of the text are dropped.
        /// </summary>
        private List<string> SplitString(string text, int lineWidth)
        {
            string currentLine = string.Empty;
            string word = string.Empty;
            var lines = new List<string>();

            for (var i = 0; i < Text.Length; i++)
            {
                var ch = Text[i];
                if (word.Length > 0)
                {
                    var size = _font.MeasureString(currentLine + word + ch);
                    if (size.X >= lineWidth - 5)
                    {
                        // The line that overflowed gets only the words already committed, and the
                        // current word moves with its new character to the next line. An empty
                        // currentLine adds no line.
                        if (currentLine.Length > 0)
                            lines.Add(currentLine);
                        currentLine = "";
                        word += ch;
                    }
                    else
                    {
                        if (ch == '.' || ch == ',' || ch == ' ' || ch == '-')
                        {
                            currentLine += word + ch;
                            word = "";
                        }
                        else if (!(word == string.Empty && currentLine == string.Empty && ch == ' '))
                        {
                            word += ch;
                        }
                    }
                }
                else if (!(word == string.Empty && currentLine == string.Empty && ch == ' '))
                {
                    word += ch;
                }
            }

            // Flushes the last partial line; empty Text yields an empty list.
            if (currentLine.Length > 0 || word.Length > 0)
                lines.Add(currentLine + word);

            return lines;
        }

        public override void DrawSprites(GameTime gameTime, SpriteBatch spriteBatch)
        {
            Color fillColor = FillColor;
            Color textColor = Color.Black;

            // Seconds since the last mode change, which drives the fade in both directions.
            double dt = gameTime.TotalGameTime.TotalSeconds - _lastTotalSeconds;
            
            // The fade progress is scaled by the fill alpha, so a half-transparent FillColor
            // reaches only half of full progress. For example, with A=255, dt=0.25 and
            // FadeDuration 0.5, scale is 0.5 and alpha becomes 127. The clamp keeps the value
            // within 0..1 after the fade ends. FadeOut runs back from the fill alpha to 0.
            double scale = MathHelper.Clamp((fillColor.A / 255f) * (float)(dt / FadeDuration), 0, 1);

            // Normal falls through with the full FillColor alpha and opaque black text.
            switch (Mode)
            {
                case BubbleMode.FadeIn:
                    fillColor.A = (byte)(scale * 255);
                    textColor.A = (byte) (scale * 255);
                    break;
                case BubbleMode.FadeOut:
                    // For example, A=255 and dt=0.25 give scale 0.5 and alpha 127; once dt reaches
                    // 0.5, scale is 1 and alpha drops to 0.
                    scale = fillColor.A / 255f - scale;

                    fillColor.A = (byte)(scale * 255);
                    textColor.A = (byte) (scale * 255);
                    break;
                case BubbleMode.Blank:
                    return;
            }

            // The interior inside the frame takes its horizontal insets from the two top corners
            // and its vertical insets from the two left corners.
            var centerRect = new Rectangle(Rectangle.Left + _topLeft.Width, Rectangle.Top + _topLeft.Height, Rectangle.Width - _topLeft.Width - _topRight.Width, Rectangle.Height - _topLeft.Height - _bottomLeft.Height);

            Game.DrawSolidRectangle(spriteBatch, centerRect, fillColor);
            var y = 0;
            // Lines stack downward from the top of the interior, each advanced by its own measured
            // height.
            foreach (var line in SplitString(Text, centerRect.Width))
            {
                var size = _font.MeasureString(line);
                var linePos = new Vector2(centerRect.Left + (centerRect.Width - (int)size.X)/2, centerRect.Top + y);
                spriteBatch.DrawString(_font, line, linePos, textColor);
                y += (int) size.Y;
            }

            spriteBatch.Draw(_topLeft, new Vector2(Rectangle.Left, Rectangle.Top), fillColor);
            spriteBatch.Draw(_bottomLeft, new Vector2(Rectangle.Left, Rectangle.Bottom - _bottomLeft.Height), fillColor);
            spriteBatch.Draw(_bottomRight, new Vector2(Rectangle.Right - _bottomRight.Width, Rectangle.Bottom - _bottomRight.Height), fillColor);
            spriteBatch.Draw(_topRight, new Vector2(Rectangle.Right - _topRight.Width, Rectangle.Top), fillColor);
            
            // Edge pieces are stretched to destination rectangles so that they span the gap
            // between the corners.
            spriteBatch.Draw(_middleLeft, new Rectangle(Rectangle.Left, Rectangle.Top + _topLeft.Height, _middleLeft.Width, Rectangle.Height - _topLeft.Height - _bottomLeft.Height), fillColor);
            spriteBatch.Draw(_middleRight, new Rectangle(Rectangle.Right - _middleRight.Width, Rectangle.Top + _topRight.Height, _middleRight.Width, Rectangle.Height - _topRight.Height - _bottomRight.Height), fillColor);
            spriteBatch.Draw(_topMiddle, new Rectangle(Rectangle.Left + _topLeft.Width, Rectangle.Top, Rectangle.Width - _topLeft.Width - _topRight.Width, _topMiddle.Height), fillColor);
            spriteBatch.Draw(_bottomMiddle, new Rectangle(Rectangle.Left + _bottomLeft.Width, Rectangle.Bottom - _bottomMiddle.Height, Rectangle.Width - _bottomLeft.Width - _bottomRight.Width, _bottomMiddle.Height), fillColor);
            
            BubbleSideType bubbleSide;


            // A PointTo within the horizontal span puts the tail on the top or bottom edge;
            // otherwise it goes left or right. With Left=100 and Right=300, the point (50, 10)
            // picks Left even though it lies above the box. A point inside the box picks Bottom.
            if ((PointTo.X >= Rectangle.Left) && (PointTo.X <= Rectangle.Right))
                bubbleSide = PointTo.Y < Rectangle.Top ? BubbleSideType.Top : BubbleSideType.Bottom;
            else
                bubbleSide = PointTo.X < Rectangle.Left ? BubbleSideType.Left : BubbleSideType.Right;
            
            switch (bubbleSide)
            {
                    case BubbleSideType.Right:
                    // Follows PointTo.Y but is clamped so that the tail stays between the corner
                    // pieces. With Top=100 and a corner 16 high, PointTo.Y=50 gives 116.
                    int y1 = Math.Max(Rectangle.Top + _topRight.Height, (int)PointTo.Y);
                    y1 = Math.Min(y1, Rectangle.Bottom - _bottomRight.Height - _tailRight.Height);

                    spriteBatch.Draw(_tailRight, new Vector2(Rectangle.Right - _middleRight.Width, y1), fillColor);

                    break;
                    case BubbleSideType.Left:
                    int y2 = Math.Max(Rectangle.Top + _topLeft.Height, (int)PointTo.Y);
                    y2 = Math.Min(y2, Rectangle.Bottom - _bottomLeft.Height - _tailLeft.Height);
                    
                    spriteBatch.Draw(_tailLeft, new Vector2(Rectangle.Left, y2), fillColor);

                    break;
                    case BubbleSideType.Bottom:

                    // Same clamp on the horizontal axis, so the tail slides along the edge without
                    // overlapping the bottom corners.
                    int x1 = Math.Max(Rectangle.Left + _bottomLeft.Width, (int)PointTo.X);
                    x1 = Math.Min(x1, Rectangle.Right - _bottomRight.Width - _tailBottom.Width);
                    spriteBatch.Draw(_tailBottom, new Vector2(x1, Rectangle.Bottom - _tailBottom.Height), fillColor);
                    break;
                    case BubbleSideType.Top:
                    int x2 = Math.Max(Rectangle.Left + _topLeft.Width, (int)PointTo.X);
                    x2 = Math.Min(x2, Rectangle.Right - _topRight.Width - _tailTop.Width);
                    spriteBatch.Draw(_tailTop, new Vector2(x2, Rectangle.Top), fillColor);
                    break;

                default:
                    return;
            }
            
        }

        /// <summary>
        /// Edge of the bubble that carries the tail.
        /// </summary>
        private enum BubbleSideType
        {
            Right,
            Left,
            Top,
            Bottom
        }
    }
}
