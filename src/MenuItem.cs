/*
 * Each menu item adds itself to a shared static list when constructed and draws its text centered
 * on its position. Draw does nothing unless the tag passed in matches the item's own tag, which
 * lets one list hold items for several menus. The font is static, so each new item replaces the
 * font that all items use.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
	public partial class MenuItem
	{
		public Vector2 mPosition;
		public Vector2 FontOrigin;
		public Color mColor;
		public Color mBaseColor;
		public Color mSelectedColor;

        #region members

        /// <summary>
        /// Created by the static constructor and filled only by the instance constructor; nothing
        /// in this class removes entries.
        /// </summary>
        public static List<MenuItem> MenuItems;

        public string Name
		{
			get{ return mName; }
			set{ mName = value; }
		}
		private string mName;
		public string mText;
		/// <summary>
		/// Shared by every item: the most recent constructor call sets the font that all items
		/// measure and draw with.
		/// </summary>
		public static SpriteFont mFont;
		public bool Selected
		{
			get{ return mSelected; }
			set{ mSelected = value; }
		}
		private bool mSelected;

        public eMenuTag myTag;

        #endregion

        static MenuItem()
		{
			MenuItems = new List<MenuItem>();
		}

        public MenuItem(string pName, string pText, SpriteFont pFont, Vector2 pPosition, Color pBaseColor, Color pSelectedColor, bool pSelected, eMenuTag mTag)
		{
			mName = "";
            mText = "";
			mPosition = Vector2.Zero;
			
			mName = pName;
			mText = pText;
			mFont = pFont;
			mPosition = pPosition;
			mBaseColor = pBaseColor;
			mSelectedColor = pSelectedColor;
			mSelected = pSelected;

            myTag = mTag;

			// we add the MenuItem to the list of MenuItems
			MenuItems.Add( this );
		}

        public void Draw(SpriteBatch spriteBatch,eMenuTag mTag)
		{
            // Items tagged for another menu return before any color or origin is computed.
            if (myTag != mTag)
                return;


		    if (mSelected)
			{
				mColor = mSelectedColor;
			}
			if (!mSelected)
			{
				mColor = mBaseColor;
			}

			// find font origin for centering.
			FontOrigin = mFont.MeasureString(mText) / 2;

			// we draw the text
			spriteBatch.DrawString( mFont, mText, mPosition, mColor, 0, FontOrigin, 1.0f, SpriteEffects.None, 0  );
		}
	}
}
