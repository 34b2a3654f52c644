/*
 * Draws wrapped text inside a bordered rectangle, optionally with an avatar sprite beside it and a
 * name label above it. WrapText re-wraps _messageText into _textToDisplay for the current box
 * width and avatar, and returns the height the box needs. The constructor,
 * PositionCharacterAvatar, ForceHeightToAvatar and AdjustToBottom use that height to size or place
 * the box. Clicks chain messages: with NextMessageOnClick set, a click removes this message and
 * adds the next one to the state, and otherwise OnLastClick is raised.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GramMetrics.States;

namespace GramMetrics.Entities
{
    class MessageEntity : SpriteEntity
    {
        protected SpriteFont _font;
        protected String _messageText;
        protected String _textToDisplay;

        protected RectangleEntity _textBox;
        protected SpriteEntity _characterAvatar;

        /// <summary>
        /// When set and an avatar exists, WrapText never returns less than the avatar's scaled
        /// height minus twice Padding.
        /// </summary>
        protected bool _forceHeightToAvatar;

        internal int Padding { get; set; }

        internal event ClickEventHandler OnLastClick;

        internal Color TextColor { get; set; }

        internal Color NameTextColor {get; set;}
        internal String NameText { get; set; }

        internal bool AvatarOnLeft { get; set; }

        /// <summary>
        /// I don't want the game to register clicks on any entities behind this message.
        /// If true, this will make this message consume all clicked events within it's bounds
        /// </summary>
        internal bool Modal { get; set; }

        /// <summary>
        /// Use this to no update the height based on the text size.
        /// WARNING: if the text is too big it might not render.
        /// </summary>
        internal int CustomHeight { get; set; }

        /// <summary>
        /// When this message is clicked, it will open the next
        /// message you provide
        /// </summary>
        internal MessageEntity NextMessageOnClick { get; set; }

        internal MessageEntity(GramGame game, State state, String textToDisplay, Vector2 textLoc, int textWidth)
            : this(game, state, textToDisplay, textLoc, textWidth, "Verdana")
        {
        }
        internal MessageEntity(GramGame game, State state, String textToDisplay, Vector2 textLoc, int textWidth, String fontName)
            : this(game, state, textToDisplay, textLoc, textWidth, "Verdana", Color.Black, Color.White, Color.Black, 1)
        { }

        internal MessageEntity(GramGame game, State state, String textToDisplay, Vector2 textLoc, int textWidth,
            String fontName, Color textColor, Color fillColor, Color borderColor, int borderWidth)
            : base(game, state)
        {
            _font = Game.Content.Load<SpriteFont>(fontName);
            _messageText = textToDisplay;
            _textToDisplay = textToDisplay;

            Padding = 7;
            // The box must exist before WrapText, which reads its width; the height of 0 is
            // replaced two lines below.
            _textBox = new RectangleEntity(game, state, textLoc, textWidth, 0);

            _textBox.SetHeight(WrapText());
            _textBox.FillColor = fillColor;
            _textBox.BorderColor = borderColor;
            _textBox.BorderWidth = borderWidth;
            TextColor = textColor;

            _characterAvatar = null;
            AvatarOnLeft = false;

            NameText = null;
            NameTextColor = Color.Black;

            NextMessageOnClick = null;
            Modal = false;
            // Any value of 0 or less means no custom height; only PositionCharacterAvatar applies
            // it as the box height.
            CustomHeight = -1;
        }

        internal void SetBorderWidth(int w)
        { _textBox.BorderWidth = w; }


        internal void SetFillColor(Color c)
        {
            _textBox.FillColor = c;
        }

        internal void SetBorderColor(Color c)
        {
            _textBox.BorderColor = c;
        }

        internal override void AddedToState()
        {
            PositionCharacterAvatar();
        }

        internal void SetCharacterAvatar(SpriteEntity avatar)
        {
            _characterAvatar = avatar;

            PositionCharacterAvatar();
        }

        /// <summary>
        /// The avatar changes the width available to text, so the text is re-wrapped here even when
        /// CustomHeight replaces the height, which keeps _textToDisplay current.
        /// </summary>
        protected void PositionCharacterAvatar()
        {
            if (_characterAvatar == null)
                return;

            if (AvatarOnLeft)
            {
                _characterAvatar.SetX(_textBox.X);
            }
            else
            {
                // Right-aligns the scaled avatar with the box's right edge: box X 50, width 400
                // and avatar width 100 at scale 0.5 give X = 50 + 400 - 50 = 400.
                _characterAvatar.SetX(_textBox.X + _textBox.Width - (int)(_characterAvatar.Width * _characterAvatar.Scale.X));
            }
            // The avatar's top sits Padding pixels above the box's top.
            _characterAvatar.SetY(_textBox.Y - Padding);

            int h = WrapText();
            if (CustomHeight > 0)
            {
                _textBox.SetHeight(CustomHeight);
            }
            else
            {
                _textBox.SetHeight(h);
            }
        }

        /// <summary>
        /// Clearing CustomHeight keeps a later PositionCharacterAvatar from overriding the height
        /// this flag produces.
        /// </summary>
        internal void ForceHeightToAvatar(bool value)
        {
            _forceHeightToAvatar = value;
            if (CustomHeight > 0)
            {
                CustomHeight = -1;
            }
            _textBox.SetHeight(WrapText());
        }

        internal void AdjustToBottom(int paddingFromBottom)
        {
            int height = WrapText();
            // Places the box so its bottom is paddingFromBottom above the window bottom: window
            // height 600, padding 25 and wrapped height 80 give Y = 495.
            _textBox.SetY(GramGame.Instance.Window.ClientBounds.Height - paddingFromBottom - height);
            if (_characterAvatar != null)
            {
                // The avatar's Y follows the box, so it is placed again after the move.
                PositionCharacterAvatar();
            }

        }

        protected int WrapText()
        {
            String lastLine = String.Empty;
            String wrappedText = String.Empty;
            // RemoveEmptyEntries drops the empty words that repeated spaces would produce.
            String[] parts = _messageText.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            // The text starts Padding in from the box, or from the avatar on the left, so Padding
            // is reserved along with the scaled avatar width.
            int width = _textBox.Width - Padding;
            if (_characterAvatar != null)
            {
                width -= (int)(_characterAvatar.Width * _characterAvatar.Scale.X);
            }

            // Greedy wrap: pieces are appended to lastLine until the measured size of lastLine
            // plus the next piece exceeds width, and then lastLine is moved into wrappedText
            // followed by a line break.
            foreach (var item in parts)
            {
                // A word may carry explicit line breaks; each piece between them is measured on
                // its own, and the break is kept as Environment.NewLine.
                String[] parts2 = item.Split('\n');

                for (int i = 0; i < parts2.Length; i++)
                {
                    String item2 = parts2[i];
                    if (_font.MeasureString(lastLine + item2).Length() > width)
                    {
                        wrappedText += lastLine + '\n';
                        lastLine = String.Empty;
                    }
                    lastLine += item2;

                    if (i < parts2.Length - 1)
                    {
                        lastLine += Environment.NewLine;
                    }
                }

                // Every word, the last included, is followed by a space.
                lastLine += " ";
            }

            _textToDisplay = wrappedText + lastLine;

            // Rounds the measured height and adds Padding above and below: height 46.6 with
            // Padding 7 gives (int)(46.6 + 0.5 + 14) = 61.
            int textHeight = (int)(_font.MeasureString(_textToDisplay).Y + .5 + 2 * Padding);

            if (_forceHeightToAvatar && _characterAvatar != null)
            {
                float avatarHeight = (_characterAvatar.Height * _characterAvatar.Scale.Y) - 2 * Padding;
                // Example: an avatar of height 128 at scale 1 with Padding 7 gives a height of at
                // least 114.
                textHeight = (int)Math.Max(textHeight, avatarHeight);
            }

            return textHeight;
        }

        public override void DrawSprites(GameTime gameTime, SpriteBatch spriteBatch)
        {
            _textBox.DrawSprites(gameTime, spriteBatch);
            if (_characterAvatar != null)
            {
                _characterAvatar.DrawSprites(gameTime, spriteBatch);
            }

            if (NameText != null)
            {
                // The name label sits just above the box, with its bottom on the box's top edge,
                // inset Padding from the left.
                Vector2 nameLoc = new Vector2(_textBox.X + Padding,
                    _textBox.Y - _font.MeasureString(NameText).Y);

                spriteBatch.DrawString(_font, NameText, nameLoc, NameTextColor);
            }

            Vector2 locStart = new Vector2(_textBox.X + Padding, _textBox.Y + Padding);
            // With the avatar on the left, the text starts Padding past it; on the right no shift
            // is needed because WrapText already narrowed the line width.
            if (AvatarOnLeft && _characterAvatar != null)
            {
                locStart.X = _textBox.X + (int)(_characterAvatar.Width * _characterAvatar.Scale.X) + Padding;
            }
            spriteBatch.DrawString(_font, _textToDisplay, locStart, TextColor);
        }

        internal override bool IsClicked(int x, int y)
        {
            // When Modal, every point counts as a click on this message, not only points inside
            // the box.
            return Modal || _textBox.IsClicked(x, y);
        }

        internal override void OnClick(int x, int y)
        {
            if (NextMessageOnClick != null)
            {
                Die();
                State.AddEntity(NextMessageOnClick); // it's completely manual
            }
            else
            {
                // Reached only by a message with no NextMessageOnClick, the last of a chain.
                if (OnLastClick != null)
                {
                    OnLastClick(x, y);
                }
            }
        }
    }
}
