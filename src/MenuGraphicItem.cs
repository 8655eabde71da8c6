/*
 * A menu entry drawn as a texture centred on its position, tinted by its selection state, and
 * shown only on the menu whose tag it carries. Every constructed item adds itself to the static
 * MenuGraphicItems list, which the static constructor creates before any instance exists.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Chronoblast
{
    public partial class MenuGraphicItem
    {
        public Vector2 mPosition;
        public Vector2 mOrigin;
        public Color mColor;
        public Color mBaseColor;
        public Color mSelectedColor;

        #region Fields

        private string mName;
        public string mText;
        private SpriteFont mFont;
        public Texture2D mGraphic;
        public Rectangle mSourceRect;
        private bool mSelected;
        public eMenuTag myTag;

        #endregion Fields

        #region Properties

        public bool Selected
        {
            get { return mSelected; }
            set { mSelected = value; }
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        #endregion Properties

        #region Constructors
        public static List<MenuGraphicItem> MenuGraphicItems;

        static MenuGraphicItem()
        {
            MenuGraphicItems = new List<MenuGraphicItem>();
        }
        public MenuGraphicItem(Texture2D lMenuTex, string pText, SpriteFont pFont, Vector2 pPosition, Color pBaseColor, Color pSelectedColor, bool pSelected, eMenuTag mTag)
        {
            mName = "";
            mText = "";
            mPosition = Vector2.Zero;
            mGraphic = lMenuTex;
            mText = pText;
            mFont = pFont;
            mPosition = pPosition;
            mBaseColor = pBaseColor;
            mSelectedColor = pSelectedColor;
            mSelected = pSelected;
            myTag = mTag;
            // The origin uses integer halves, so a 101 by 50 texture is centred at (50, 25); the
            // source rectangle covers the whole texture. lMenuTex must be non-null, since its size
            // is read here.
            mOrigin = new Vector2(mGraphic.Width / 2, mGraphic.Height / 2);
            mSourceRect = new Rectangle(0, 0, mGraphic.Width, mGraphic.Height);
            // The list keeps every item built; nothing in this class removes one.
            MenuGraphicItems.Add(this);
        }

        #endregion Constructors

        #region Methods

        public void Draw(SpriteBatch spriteBatch, eMenuTag mTag)
        {
            // Items tagged for another menu draw nothing; the tint is chosen on each call, so a
            // change to Selected shows on the next draw.
            if (myTag == mTag)
            {
                if (mSelected)
                    mColor = mSelectedColor;
                if (!mSelected)
                    mColor = mBaseColor;

                // Drawn unrotated, at scale 1 and layer depth 0.
                spriteBatch.Draw(mGraphic, mPosition, mSourceRect, mColor, 0.0f, mOrigin, 1.0f, SpriteEffects.None, 0);
            }
        }

        #endregion Methods
    }
}
