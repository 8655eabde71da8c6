/*
 * Draws a scrolling, tinted backdrop of action lines during a level's intro window and after the
 * level end is triggered, and shows a stage-complete caption over it. Draw is called each frame.
 * It tiles one shared texture twice, offset by a scroll position taken from the world's cumulative
 * game time. On each call it steps the alpha of mDrawColor up or down, so fade speed depends on
 * the number of draws rather than on seconds. DrawIntroText and DrawStringWithShadow use that same
 * alpha, so the caption fades along with the lines.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO.IsolatedStorage;
namespace Chronoblast
{
	public partial class ActionLines
	{
		/// <summary>
		/// Tint for the backdrop. After construction only its alpha changes, and that alpha carries
		/// the fade state from one Draw call to the next.
		/// </summary>
		public Color mDrawColor;

		public ActionLines(GraphicsDevice graphicsDevice, ContentManager content, float speed)
		{
			this.CurrentTex = 2;
			this.speed = 64f;
			this.mDrawColor = new Color(255, 255, 255, 1);
			this.mnChronoBlastAlpha = 50;
			this.LoadAssets(content);
		}

		public void LoadAssets(ContentManager content)
		{
			// The texture is stored in a static field, so every instance shares whichever texture
			// was loaded last.
			ActionLines.texture = content.Load<Texture2D>("Graphics\\BackgroundArt\\ActionLines/blue");
		}

		public void SetBGImg(eSupportClass lSupportClass)
		{
			this.CurrentTex = this.GetBGImg(lSupportClass);
		}

		/// <summary>
		/// Maps a support class to a texture index: aoe gives 1, defensive gives 2, and bulletwipe
		/// or any other value gives 0.
		/// </summary>
		public int GetBGImg(eSupportClass lSupportClass)
		{
			int result;
			if (lSupportClass == eSupportClass.aoe)
			{
				result = 1;
			}
			else
			{
				if (lSupportClass == eSupportClass.bulletwipe)
				{
					result = 0;
				}
				else
				{
					if (lSupportClass == eSupportClass.defensive)
					{
						result = 2;
					}
					else
					{
						result = 0;
					}
				}
			}
			return result;
		}

		public void Reset()
		{
			// An alpha of 1 is below the threshold of 10 that the fading branch of Draw needs, so
			// the lines stay hidden until the intro or level-end branch raises the alpha.
			this.mDrawColor.A = 1;
		}

		public void DrawStringWithShadow(SpriteFont lFont, Vector2 lPos, string lString, Color lCol, float lrScale, SpriteBatch mSpriteBatch)
		{
			if (lFont == null)
			{
				lFont = Game1.font;
			}
			// The origin is the string's centre, so lPos marks the middle of the text rather than
			// its top-left corner.
			Vector2 origin = new Vector2(lFont.MeasureString(lString).X / 2f, lFont.MeasureString(lString).Y / 2f);
			
			// The shadow is drawn first, offset 4 pixels per unit of scale (5 pixels at scale
			// 1.25), in black at half the text alpha, so the text drawn next sits on top of it.
			mSpriteBatch.DrawString(lFont, lString, lPos + new Vector2(lrScale * 4f, lrScale * 4f), new Color(0, 0, 0, lCol.A / 2), 0f, origin, lrScale, SpriteEffects.None, 0.5f);
			
			mSpriteBatch.DrawString(lFont, lString, lPos + new Vector2(0f, 0f), lCol, 0f, origin, lrScale, SpriteEffects.None, 0.5f);
		}

		public void Draw(SpriteBatch spriteBatch, GameTime gameTime, int width, int height)
		{
			if (LevelManager.mbLevelEndTriggered || LevelManager.mrLevelIntroTime <= 6f)
			{
				// Example: at 0.5 s of cumulative time and speed 64, 0.5 * 64 * 60 = 1920, and
				// 1920 % 720 = 480 for a height of 720. The second quad at 480 - 720 = -240 fills
				// the gap above the first, so together they cover the screen.
				int lnScrollOffset = (int)(World.mrCumulativeGameTime * this.speed * 60f) % height;
				// While the intro time is below 4, the alpha is forced to full on every call, so
				// fading cannot begin until the intro time passes 4.
				if (LevelManager.mrLevelIntroTime < 4f)
				{
					this.mDrawColor.A = 255;
				}
				if (LevelManager.mbLevelEndTriggered || LevelManager.mrLevelIntroTime < 3.25f)
				{
					// The floor of 10 lets the lines reappear after Reset has left the alpha at 1.
					if (this.mDrawColor.A < 10)
					{
						this.mDrawColor.A = 10;
					}
					// Adding 5 below 255 is capped at 255, so the byte never wraps.
					if (this.mDrawColor.A < 255)
					{
						this.mDrawColor.A = (byte)System.Math.Min(255, this.mDrawColor.A + 5);
					}
					spriteBatch.Draw(texture: ActionLines.texture, destinationRectangle: new Rectangle(0, lnScrollOffset, width, height), color: this.mDrawColor);
					spriteBatch.Draw(texture: ActionLines.texture, destinationRectangle: new Rectangle(0, lnScrollOffset - height, width, height), color: this.mDrawColor);
					this.DrawIntroText(spriteBatch);
				}
				else
				{
					// During a chrono blast the alpha moves in steps of 5 toward
					// mnChronoBlastAlpha from either side. Otherwise it drops by 1 per call, and
					// drawing stops once it reaches 10 or less.
					if (World.mbChronoBlastActive && this.mDrawColor.A < this.mnChronoBlastAlpha)
					{
						this.mDrawColor.A += 5;
					}
					if (this.mDrawColor.A > 10)
					{
						if (World.mbChronoBlastActive)
						{
							if (this.mDrawColor.A > this.mnChronoBlastAlpha)
							{
								this.mDrawColor.A -= 5;
							}
						}
						else
						{
							this.mDrawColor.A -= 1;
						}
						spriteBatch.Draw(texture: ActionLines.texture, destinationRectangle: new Rectangle(0, lnScrollOffset, width, height), color: this.mDrawColor);
						spriteBatch.Draw(texture: ActionLines.texture, destinationRectangle: new Rectangle(0, lnScrollOffset - height, width, height), color: this.mDrawColor);
						this.DrawIntroText(spriteBatch);
					}
				}
			}
		}

		private void DrawIntroText(SpriteBatch spriteBatch)
		{
			Color col = new Color((int)Color.Gold.R, (int)Color.Gold.G, (int)Color.Gold.B, (int)this.mDrawColor.A);
			// The caption shows only at level end and only once the alpha reaches 100, so it
			// appears partway through the fade-in.
			if (col.A >= 100)
			{
				if (LevelManager.mbLevelEndTriggered)
				{
					string lString = "STAGE " + Config.CurrentLevel + " COMPLETE";
					this.DrawStringWithShadow(null, new Vector2((float)(Config.ScreenWidth / 2), 300f), lString, col, 1.25f, spriteBatch);
				}
			}
		}

		private static Texture2D texture;

		private int CurrentTex;

		private float speed;

		private int mnChronoBlastAlpha;
	}
}
