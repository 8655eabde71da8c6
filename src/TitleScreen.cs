/*
 * Runs title-menu input for the first two gamepads. Update polls each connected pad, moves a
 * wrapping selection over four menu graphics, and reacts to a fresh press of Start or A. Each move
 * arms a debounce counter that Update counts down once per call, and no pad is read until the
 * counter reaches zero, so holding a direction steps the selection at a fixed rate.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Chronoblast
{
	public partial class TitleScreen
	{
		public TitleScreen(ContentManager mcContent, Game1 lGame)
		{
			this.InitMe(mcContent, lGame);
		}

		public void InitMe(ContentManager mcContent, Game1 lGame)
		{
			// With the previous-press flags cleared, a button already held when the screen opens
			// counts as a new press on the first read.
			this.mbWasOKPressed[0] = false;
			this.mbWasOKPressed[1] = false;
			this.mnChosenMenuItem = 0;
			this.mGame = lGame;
			this.mMenuGraphics[0] = mcContent.Load<Texture2D>("Graphics\\Menus\\ScoreAttack");
			this.mMenuGraphics[1] = mcContent.Load<Texture2D>("Graphics\\Menus\\ArcadeMode");
			this.mMenuGraphics[2] = mcContent.Load<Texture2D>("Graphics\\Menus\\BuyFullGame");
			this.mMenuGraphics[3] = mcContent.Load<Texture2D>("Graphics\\Menus\\ExitGame");
		}

		public void Update(GameTime gameTime)
		{
			if (this.mnMoveDeBouncer > 0)
			{
				this.mnMoveDeBouncer--;
			}
			else
			{
				for (int i = 0; i < 2; i++)
				{
					GamePadState state = GamePad.GetState((PlayerIndex)i);
					if (state.IsConnected)
					{
						// Left is checked before right, and either direction takes precedence over
						// the OK buttons in the same read.
						bool lbLeft = state.ThumbSticks.Left.X < -0.5f || state.IsButtonDown(Buttons.DPadLeft);
						bool lbRight = state.ThumbSticks.Left.X > 0.5f || state.IsButtonDown(Buttons.DPadRight);
						this.mbIsOKPressed[i] = (state.IsButtonDown(Buttons.Start) || state.IsButtonDown(Buttons.A));
						if (lbLeft)
						{
							this.MoveMenu(eMenuDirection.Left);
						}
						else
						{
							if (lbRight)
							{
								this.MoveMenu(eMenuDirection.Right);
							}
							else
							{
								// Edge detection: the menu is processed only when OK is down now
								// and was up on this pad's previous read.
								if (this.mbIsOKPressed[i] && !this.mbWasOKPressed[i])
								{
									this.ProcessMenu();
								}
							}
						}
						// The flag is stored even when a direction was taken, so a held OK button
						// does not fire after the stick is released.
						this.mbWasOKPressed[i] = this.mbIsOKPressed[i];
					}
				}
			}
		}

		public void MoveMenu(eMenuDirection lDir)
		{
			int lnCount = this.mMenuGraphics.Length;
			if (lDir == eMenuDirection.Left)
			{
				// Adding lnCount before subtracting keeps the value non-negative: from item 0, (0
				// + 4 - 1) % 4 = 3, the last item.
				this.mnChosenMenuItem = (this.mnChosenMenuItem + lnCount - 1) % lnCount;
			}
			else if (lDir == eMenuDirection.Right)
			{
				this.mnChosenMenuItem = (this.mnChosenMenuItem + 1) % lnCount;
			}
			// Blocks all pad input for the next mnDebounceSpeed (10) Update calls.
			this.mnMoveDeBouncer = this.mnDebounceSpeed;
		}

		public void ProcessMenu()
		{
		}

		private Game1 mGame;

		private int mnChosenMenuItem;

		private int mnMoveDeBouncer;

		private int mnDebounceSpeed = 10;

		private bool[] mbWasOKPressed = new bool[2];

		private bool[] mbIsOKPressed = new bool[2];

		private Texture2D[] mMenuGraphics = new Texture2D[4];
	}
}
