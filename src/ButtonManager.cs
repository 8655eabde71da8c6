/*
 * Binds three actions (laser, bomb, shot) to gamepad buttons for one player, polls the pad into
 * pressed flags, and stores bindings per gamer tag. A ButtonManager holds the live bindings; each
 * Update reads a single GamePad snapshot and sets a flag for every bound action whose button is
 * down, keeping the previous call's flags alongside. SetCustomButton edits the bindings and keeps
 * each real button on at most one action, with Buttons.Back meaning unbound. SaveSettings and
 * LoadSettings copy bindings to and from the shared list on mGame, matched by the gamer tag given
 * to the constructor.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast 
{
	/// <summary>
	/// Shared store of every saved binding set, searched by gamer tag in SaveSettings and
	/// LoadSettings; after a save it holds at most one entry per tag.
	/// </summary>
	public class ButtonManagerMasterSettingsList
	{
		public List<ButtonManagerSettings> maSavedSettings = new List<ButtonManagerSettings>();
		
		public ButtonManagerMasterSettingsList()
		{
			
		}
	}
	
	/// <summary>
	/// One saved binding set; its default bindings are the same as a fresh ButtonManager's.
	/// </summary>
	public class ButtonManagerSettings
	{
		public string mGamerTag;
		public Dictionary<ButtonInstruction,Buttons> maInputs = new Dictionary<ButtonInstruction, Buttons>() 
		{
			{ ButtonInstruction.laser , Buttons.A }, 
			{ ButtonInstruction.bomb , Buttons.B },
			{ ButtonInstruction.shot , Buttons.RightTrigger } 
		};
		
		public ButtonManagerSettings()
		{
			mGamerTag = "";
		}
	}

	public class ButtonManager
	{
		public Game1 mGame;
		public Buttons mFire = Buttons.A;
		public GamePadState mPad;
		public bool mbFire;
		public PlayerIndex mPlayerIndex;
		public bool mbLaserPressed;
		public bool mbBombPressed;
		public bool mbShotPressed;
		/// <summary>
		/// These hold the pressed flags from the previous Update call, so a caller can tell a new
		/// press (was false, now true) from a held button.
		/// </summary>
		public bool mbWasLaser;
		public bool mbWasBomb;
		public bool mbWasShot;
		/// <summary>
		/// Live bindings; an action mapped to Buttons.Back counts as unbound and Update skips it,
		/// so the Back button itself never fires an action.
		/// </summary>
		public Dictionary<ButtonInstruction,Buttons> maInputs = new Dictionary<ButtonInstruction, Buttons>() 
		{
			{ ButtonInstruction.laser , Buttons.A }, 
			{ ButtonInstruction.bomb , Buttons.B },
			{ ButtonInstruction.shot , Buttons.RightTrigger } 
		};
		public string mGamerTag = "";
		public string mString = "";
		
		public ButtonManager( Game1 lGame, PlayerIndex lPlayer, string lGamerTag )
		{
			mGame = lGame;
			mPlayerIndex = lPlayer;
			mGamerTag = lGamerTag;
		}
		
		/// <summary>
		/// The pressed flags are rebuilt from scratch on each call, after the was flags take the
		/// previous call's values. mString keeps the last match in dictionary enumeration order.
		/// </summary>
		public void Update()
		{
			mbWasLaser = mbLaserPressed;
			mbWasBomb = mbBombPressed;
			mbWasShot = mbShotPressed;
			mString = "";
			mbLaserPressed = false;
			mbShotPressed = false;
			mbBombPressed = false;
			
			// Read once per call so every binding is tested against the same pad snapshot.
			mPad = GamePad.GetState( mPlayerIndex );
			
			Buttons lb;
			ButtonInstruction bi;
			
			foreach( KeyValuePair< ButtonInstruction, Buttons > entry in this.maInputs )
			{
				lb = entry.Value;
				bi = entry.Key;
				
				// Buttons.Back is the unbound marker written by NullifyButtonInput.
				if ( lb != Buttons.Back )
				{
					if ( mPad.IsButtonDown( lb ) )
					{
						switch ( bi )
						{
							case ButtonInstruction.laser :
								mbLaserPressed = true;
								mString = "LASER";
								break;
								
							case ButtonInstruction.shot :
								mbShotPressed = true;
								mString = "SHOT";
								break;
								
							case ButtonInstruction.bomb :
								mbBombPressed = true;
								mString = "BOMB";
								break;
						}						
					}
				}

			}
		}
		
		/// <summary>
		/// The dictionary indexer adds the key if it is absent, so this never throws.
		/// </summary>
		public void NullifyButtonInput( ButtonInstruction lInstruction )
		{
			maInputs[ lInstruction ] = Buttons.Back;
		}
		
		/// <summary>
		/// Assigns the button and then unbinds any other action already on it, so one button never
		/// drives two actions; e.g. with laser=A and bomb=B, SetCustomButton(bomb, A) leaves bomb=A
		/// and laser=Back.
		/// </summary>
		public void SetCustomButton( ButtonInstruction lInstruction, Buttons lButton )
		{
			maInputs[ lInstruction ] = lButton;
			
			switch ( lInstruction )
			{
				case ButtonInstruction.laser :
					if ( maInputs[ ButtonInstruction.shot ] == lButton )
					{
						NullifyButtonInput( ButtonInstruction.shot );
					}
					
					if ( maInputs[ ButtonInstruction.bomb ] == lButton )
					{
						NullifyButtonInput( ButtonInstruction.bomb );
					}
					break;
					
				case ButtonInstruction.shot :
					if ( maInputs[ ButtonInstruction.laser ] == lButton )
					{
						NullifyButtonInput( ButtonInstruction.laser );
					}
					
					if ( maInputs[ ButtonInstruction.bomb ] == lButton )
					{
						NullifyButtonInput( ButtonInstruction.bomb );
					}
					break;
					
				case ButtonInstruction.bomb :
					if ( maInputs[ ButtonInstruction.laser ] == lButton )
					{
						NullifyButtonInput( ButtonInstruction.laser );
					}
					
					if ( maInputs[ ButtonInstruction.shot ] == lButton )
					{
						NullifyButtonInput( ButtonInstruction.shot );
					}
					break;
			}
		}
		
		public void SaveSettings()
		{
			// Walks backwards so RemoveAt does not shift entries that have not been checked yet;
			// every entry with this tag is removed, not only the first.
			for ( int i = mGame.mButtonSettingsList.maSavedSettings.Count - 1; i >= 0; i-- )
			{
				if ( mGame.mButtonSettingsList.maSavedSettings[ i ].mGamerTag == this.mGamerTag )
				{
					mGame.mButtonSettingsList.maSavedSettings.RemoveAt( i );
				}
			}
			
			// Copies the three values into a new dictionary, so later changes to maInputs do not
			// alter the saved entry.
			ButtonManagerSettings lSettings = new ButtonManagerSettings()
			{ 
				mGamerTag = this.mGamerTag,
				maInputs = new Dictionary<ButtonInstruction, Buttons>() 
				{ 
					{ ButtonInstruction.laser , maInputs[ ButtonInstruction.laser ] }, 
					{ ButtonInstruction.bomb , maInputs[ ButtonInstruction.bomb ] },
					{ ButtonInstruction.shot , maInputs[ ButtonInstruction.shot ] } 
				} 
			};
			
			mGame.mButtonSettingsList.maSavedSettings.Add( lSettings );
			// The list is changed before SaveControls runs, so the save sees the new entry.
			mGame.mSaveManager.SaveControls();
		}
		
		/// <summary>
		/// The last matching entry wins; if no entry has this tag, the current bindings stay as
		/// they are, and a fresh dictionary keeps later edits from reaching the saved entry.
		/// </summary>
		public void LoadSettings()
		{
			for ( int i = 0; i < mGame.mButtonSettingsList.maSavedSettings.Count; i++ )
			{
				if ( mGame.mButtonSettingsList.maSavedSettings[ i ].mGamerTag == this.mGamerTag )
				{
					this.maInputs = new Dictionary<ButtonInstruction, Buttons>() 
					{ 
						{ ButtonInstruction.laser , mGame.mButtonSettingsList.maSavedSettings[ i ].maInputs[ ButtonInstruction.laser ] }, 
						{ ButtonInstruction.bomb , mGame.mButtonSettingsList.maSavedSettings[ i ].maInputs[ ButtonInstruction.bomb ] },
						{ ButtonInstruction.shot , mGame.mButtonSettingsList.maSavedSettings[ i ].maInputs[ ButtonInstruction.shot ] } 
					};
				}
			}
		}
		
		/// <summary>
		/// Draws a label for each pressed action in a fixed column at x 128, on rows at y 128, 168
		/// and 208.
		/// </summary>
		public void DebugDraw( SpriteBatch lBatch, SpriteFont lFont )
		{
			if ( mbBombPressed )
			{
				lBatch.DrawString( lFont, "BOMB", new Vector2( 128f, 128f ), Color.White );
			}
			
			if ( mbShotPressed )
			{
				lBatch.DrawString( lFont, "SHOT", new Vector2( 128f, 128f + 40f ), Color.White );
			}
			
			if ( mbLaserPressed )
			{
				lBatch.DrawString( lFont, "LASER", new Vector2( 128f, 128f + 80f ), Color.White );
			}
		}
	}
}
