/*
 * Runs a two-slot character select screen. Each frame Update polls all four gamepads for Start
 * sign-in and Back. After a short input delay, it passes each active slot's controller to
 * ProcessPlayerInput, which walks that slot through portrait and difficulty choice, then a
 * button-binding menu, until mPlayerSelectionProgress reaches 2. When every active slot is ready,
 * Update merges the choices into the GameModeManager and Player statics (highest difficulty, co-op
 * or solo, auto-bomb) and starts mrStartGameTimer. Reset must run before each session and
 * LoadContent before Draw; per-slot state lives in parallel two-element arrays indexed by slot 0
 * or 1.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Chronoblast
{
	/// <summary>
	/// Index 0 and 1 of every per-slot array match the slots of Player.PlayerActive and
	/// Player.Players, and the methods read and write those Player statics directly.
	/// </summary>
	public class CharacterSelectionScreen
	{
		/// <summary>
		/// Only stores the content manager and game; textures come from LoadContent and per-session
		/// state from Reset.
		/// </summary>
		public CharacterSelectionScreen (ContentManager lContent, Game1 lGame)
		{
			mContent = lContent;
			mGame = lGame;
		}

		/// <summary>
		/// Returns both slots to the pilot stage with easy difficulty (expert in boss attack) and
		/// marks both inactive, so players must press Start again. It also purges projectiles,
		/// switches off the laser of every active enemy, and restarts menu music unless
		/// mbFUCKINGWEIRDHACK is set.
		/// </summary>
		public void Reset ()
		{
			int lnSlotCount = 2;
			for (int i = 0; i < lnSlotCount; i++) {
				// Starting at 1 rather than 0 skips the ship stage, so the first Confirm goes
				// straight to the pilot choice and mnSelectedShip stays 0.
				mPlayerSelectionProgress [i] = 1;
				mbIsLeftPressed [i] = false;
				mbIsRightPressed [i] = false;
				mbIsGreenPressed [i] = false;
				mbWasLeftPressed [i] = false;
				mbWasRightPressed [i] = false;
				mbWasGreenPressed [i] = false;
				mnCurrentlySelected [i] = 0;
				mnSelectedShip [i] = 0;
				mnSelectedPilot [i] = 0;
				mPlayStyle [i] = ePlayDifficulty.easy;
				if (GameModeManager.mbBossAttack) {
					mPlayStyle [i] = ePlayDifficulty.expert;
				}
				mSuperStyle [i] = eSuperStyle.soloplay;
				mSpecialcodes [i] = "";
				// 254 makes the fader overlay start near opaque; Update lowers it by 10 per frame.
				mFaderAlpha [i] = 254;
				mrStartGameTimer = 0;
				mrInactiveTimer = 0;
				// Row 3 is the OK entry of the binding menu, so the cursor starts on OK.
				mnSelectedControlsMenu [i] = 3;
				mbControls_Are_Set [i] = false;
				mbCUSTOMISE_CONTROLS [i] = false;
				mbSELECT_STYLE [i] = false;
				mbSTYLE_IS_SET [i] = false;
				mbAntiMong [i] = false;
				mnSelectedSuperStyle [i] = 0;

				Player.PlayerActive [i] = false;
			}
			// Update only ever raises lHighestDifficulty, so it has to be lowered here or a harder
			// choice from the previous session would carry over.
			lHighestDifficulty = ePlayDifficulty.easy;
			mbAnnouncerPlayed = false;
			mbGetReadyPlayed = false;
			if (!mbFUCKINGWEIRDHACK) {
				AudioManager.PlayMenuMusic ();
			}
			ProjectileObjManager.PurgeAll ();
			ProjectileObjManager.CleanUp ();
			for (int j = 0; j < EnemyObjManager.ActiveEnemies.Count; j++) {
				EnemyObjManager.ActiveEnemies [j].mbLaserOn = false;
			}
			// Update overwrites Y with 349 every frame, so only the X values set here last.
			mStylePos [0] = new Vector2 (Config.VertBorderWidth + 13, 124f);
			mStylePos [1] = new Vector2 (Config.VertBorderWidth + 283, 124f);
		}

		/// <summary>
		/// DrawPortraits indexes these strips by (int)mPlayStyle, so their order must follow
		/// difficulty order; index 3 is also the strip shown when a code string matches. With
		/// MB_DISABLE_NORMAL_COLLECTOR the first two entries are the same texture, and
		/// ChangeDifficulty skips normal.
		/// </summary>
		public void LoadContent ()
		{
			if (Game1.MB_DISABLE_NORMAL_COLLECTOR) {
				mFaceStrip = new Texture2D[] {
					mContent.Load<Texture2D> ("Graphics\\HUD\\Portraits\\armourcharacterselect"),
					mContent.Load<Texture2D> ("Graphics\\HUD\\Portraits\\armourcharacterselect"),
					mContent.Load<Texture2D> ("Graphics\\HUD\\Portraits\\facestrip"),
					mContent.Load<Texture2D> ("Graphics\\HUD\\Portraits\\demoncharacterselect")
				};
			} else {
				mFaceStrip = new Texture2D[] {
					mContent.Load<Texture2D> ("Graphics\\HUD\\Portraits\\armourcharacterselect"),
					mContent.Load<Texture2D> ("Graphics\\HUD\\Portraits\\facestrip"),
					mContent.Load<Texture2D> ("Graphics\\HUD\\Portraits\\demoncharacterselect"),
					mContent.Load<Texture2D> ("Graphics\\HUD\\Portraits\\bikinicharacterselect")
				};
			}
			mTex_Underlay = mContent.Load<Texture2D> ("Graphics\\CharSelect\\select_under");
			mScroller = mContent.Load<Texture2D> ("Graphics\\CharSelect\\selectscroller");
			mTex_DeathMode = mContent.Load<Texture2D> ("Graphics\\HUD\\Portraits\\bikinicharacterselect");
			mNightmareWarning = mContent.Load<Texture2D> ("nightmare_warning");
			mFrames = mContent.Load<Texture2D> ("Graphics\\CharSelect\\select_over");
			mSuperStyles = new Texture2D[] {
				mContent.Load<Texture2D> ("Graphics\\CharSelect\\BOMB_STYLE"),
				mContent.Load<Texture2D> ("Graphics\\CharSelect\\SUPER_STYLE")
			};
			// Order easy, normal, hard, expert matches difficulty values 0 to 3, which
			// DrawPortraits uses as indices.
			mTex_Skills = new Texture2D[] {
				mContent.Load<Texture2D> ("Graphics\\CharSelect\\skills\\easy"),
				mContent.Load<Texture2D> ("Graphics\\CharSelect\\skills\\normal"),
				mContent.Load<Texture2D> ("Graphics\\CharSelect\\skills\\hard"),
				mContent.Load<Texture2D> ("Graphics\\CharSelect\\skills\\expert")
			};
			mPointer = mContent.Load<Texture2D> ("Graphics\\CharSelect\\skills\\pointer");
			mTex_Button_A = mContent.Load<Texture2D> ("Graphics\\Menus\\CustomControls\\button_a");
			mTex_Button_B = mContent.Load<Texture2D> ("Graphics\\Menus\\CustomControls\\button_b");
			mTex_Button_X = mContent.Load<Texture2D> ("Graphics\\Menus\\CustomControls\\button_x");
			mTex_Button_Y = mContent.Load<Texture2D> ("Graphics\\Menus\\CustomControls\\button_y");
			mTex_Button_LT = mContent.Load<Texture2D> ("Graphics\\Menus\\CustomControls\\trigger_left");
			mTex_Button_RT = mContent.Load<Texture2D> ("Graphics\\Menus\\CustomControls\\trigger_right");
			mTex_Button_LB = mContent.Load<Texture2D> ("Graphics\\Menus\\CustomControls\\bumper_left");
			mTex_Button_RB = mContent.Load<Texture2D> ("Graphics\\Menus\\CustomControls\\bumper_right");
			mTex_ControlLASER = mContent.Load<Texture2D> ("Graphics\\CharSelect\\CONTROLS\\LASER");
			mTex_ControlBOMB = mContent.Load<Texture2D> ("Graphics\\CharSelect\\CONTROLS\\BOMB");
			mTex_ControlSHOT = mContent.Load<Texture2D> ("Graphics\\CharSelect\\CONTROLS\\SHOT");
			mTex_ControlOK = mContent.Load<Texture2D> ("Graphics\\CharSelect\\CONTROLS\\OK");
			mTex_ControlSelector = mContent.Load<Texture2D> ("Graphics\\CharSelect\\CONTROLS\\Selector");

			// These two full-screen images alternate in Draw once the start timer passes 1.5
			// seconds.
			l2p_demon = mContent.Load<Texture2D> ("Graphics\\l2p\\demon_mode");
			l2p_orig = mContent.Load<Texture2D> ("Graphics\\l2p\\orig_mode");


			mTex_PRESS_START = mContent.Load<Texture2D> ("Graphics\\CharSelect\\pressstart");
			mFader = mContent.Load<Texture2D> ("Graphics\\CharSelect\\fader");
		}

		/// <summary>
		/// When no slot went above easy, both players and the game are raised to hard with
		/// auto-bomb on; otherwise only auto-bomb is cleared. The result depends on
		/// lHighestDifficulty as last left by Update or ChangeDifficulty.
		/// </summary>
		public void ForceEasyModeHack ()
		{
			if (lHighestDifficulty == ePlayDifficulty.easy) {
				GameModeManager.mDifficulty = ePlayDifficulty.hard;
				GameModeManager.mbAutoBomb = true;
				Player.mDifficulty [0] = ePlayDifficulty.hard;
				Player.mDifficulty [1] = ePlayDifficulty.hard;
			} else {
				GameModeManager.mbAutoBomb = false;
			}
		}

		public void Update (GameTime gameTime)
		{
			for (int i = 0; i < mStylePos.Length; i++) {
				mStylePos [i].Y = 349f;
			}

			// Example: a fader at 254 drops through 244 … 14 to 4 and then stays at 4; Draw shows
			// it only while above 10, so each change flashes for about 25 frames.
			for (int i = 0; i < mnPlayerCount; i++) {
				if (mFaderAlpha [i] > 10) {
					mFaderAlpha [i] -= 10;
				}
				// mrInactiveTimer stops growing at 1.5 s, so this gate blocks menu input just
				// after Reset and stays open afterwards.
				if (mrInactiveTimer >= 1.5f) {
					if (!mbAnnouncerPlayed && !mbFUCKINGWEIRDHACK) {
						mbAnnouncerPlayed = true;
						AudioManager.PlaySound (SoundType.AnnounceSelectForce);
					}
					// Input is read from the controller bound to the slot, while the state arrays
					// are indexed by the slot itself.
					PlayerIndex slotIndex = Player.Players [i].slotIndex;
					PlayerIndex controllerIndex = Player.Players [i].ControllerIndex;
					if (!mbFUCKINGWEIRDHACK) {
						if (Gamer.SignedInGamers [controllerIndex] != null) {
							Player.GamerTag [(int)slotIndex] = Gamer.SignedInGamers [controllerIndex].Gamertag;
						}
						ProcessPlayerInput (controllerIndex, (int)slotIndex);
					}
				}
			}
			// All four pads are polled, not only bound ones, so an unbound controller can join
			// with Start.
			for (int j = 0; j < 4; j++) {
				if (!mbFUCKINGWEIRDHACK) {
					GamePadState gamePadState = GamePad.GetState ((PlayerIndex)j, GamePadDeadZone.Circular);
					int lnFreeSlot = -1;
					// Once the ready countdown has run past 1.5 s, pressing A jumps the timer to
					// 99.
					if (gamePadState.IsButtonDown (Buttons.A) && mrStartGameTimer > 1.5f) {
						mrStartGameTimer = 99;
					}
					// Start signs in only while the timer is still zero, that is, before all
					// active slots became ready; when both slots are taken the pad is skipped.
					if (gamePadState.IsButtonDown (Buttons.Start) && mrStartGameTimer <= 0f) {
						lnFreeSlot = Player.GetFirstAvailablePlayer ();
						if (lnFreeSlot == -1) {
							continue;
						}
						HandleSignIn (lnFreeSlot, (PlayerIndex)j);
					}
					// Returning to the lobby needs Back held, and likewise works only before the
					// countdown starts.
					if ((gamePadState.IsButtonDown (Buttons.Back) || gamePadState.IsButtonDown (Buttons.B)) && gamePadState.IsButtonDown (Buttons.Back) && mrStartGameTimer <= 0f) {
						LevelManager.ReturnToLobby ();
					}
				}
			}
			// A slot counts as ready at progress 2 or more, which ProcessPlayerInput sets once the
			// bindings are saved.
			int lnActiveCount = 0;
			int lnReadyCount = 0;
			for (int i = 0; i < mnPlayerCount; i++) {
				if (Player.PlayerActive [i]) {
					lnActiveCount++;
				}
				if (mPlayerSelectionProgress [i] >= 2) {
					lnReadyCount++;
				}
			}
			// The countdown starts only when at least one slot is active and every active slot is
			// ready, so an empty screen cannot start it.
			if (lnReadyCount >= lnActiveCount && lnActiveCount > 0) {
				if (!mbGetReadyPlayed) {
					AudioManager.PlaySound (SoundType.AnnounceGetReady);
					mbGetReadyPlayed = true;
				}
				// Starts from the value ChangeDifficulty last stored and only raises it; for
				// example, slots on normal and hard leave hard, which the loop below then gives to
				// both players.
				for (int i = 0; i < mnPlayerCount; i++) {
					if (Player.PlayerActive [i] && Player.mDifficulty [i] > lHighestDifficulty) {
						lHighestDifficulty = Player.mDifficulty [i];
					}
				}
				// Auto-bomb is on only when the merged difficulty is easy.
				if (lHighestDifficulty == ePlayDifficulty.easy) {
					GameModeManager.mbAutoBomb = true;
				} else {
					GameModeManager.mbAutoBomb = false;
				}

				GameModeManager.mDifficulty = lHighestDifficulty;
				// With two active slots, both player entries switch to co-op, including any entry
				// not in use; with one active slot, both are set to solo play.
				if (lnActiveCount > 1) {
					mSuperStyle [0] = eSuperStyle.coop;
					mSuperStyle [1] = eSuperStyle.coop;
					Player.mSuperStyle [0] = eSuperStyle.coop;
					Player.mSuperStyle [1] = eSuperStyle.coop;
					GameModeManager.mbCoopMode = true;
				} else {
					mSuperStyle [0] = eSuperStyle.soloplay;
					mSuperStyle [1] = eSuperStyle.soloplay;
					Player.mSuperStyle [0] = eSuperStyle.soloplay;
					Player.mSuperStyle [1] = eSuperStyle.soloplay;
					GameModeManager.mbCoopMode = false;
				}
				for (int i = 0; i < mnPlayerCount; i++) {
					mPlayStyle [i] = lHighestDifficulty;
					Player.mDifficulty [i] = lHighestDifficulty;
				}
				// Runs on every frame while all slots are ready, so the timer holds the seconds
				// since everyone finished; the Start, Back and A checks above depend on it.
				mrStartGameTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
				AudioManager.FadeOutBGM ();
			}
			// Portraits slide on every frame, including those of inactive slots.
			SetPortraitPics (0);
			SetPortraitPics (1);
			if (mrInactiveTimer < 1.5f) {
				mrInactiveTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
			}
			// Counts down to -1 and stops there.
			if (mnDebounce > -1) {
				mnDebounce--;
			}
			// While mbFUCKINGWEIRDHACK is set, input and music are skipped; after more than 120
			// Update calls the flag clears and the game returns to the lobby.
			if (mbFUCKINGWEIRDHACK) {
				WEIRDHAX++;
				if (WEIRDHAX > 120) {
					mbFUCKINGWEIRDHACK = false;
					LevelManager.ReturnToLobby ();
				}
			}
		}

		/// <summary>
		/// Moves the slot's source rectangle along the face strip toward the highlighted portrait,
		/// or toward the chosen pilot once progress is 2. It moves 35 pixels per frame, or 70 while
		/// more than one portrait width (245) away. Example from 0 to 490: 70, 140, 210, 280, then
		/// 315 … 490 in steps of 35. Every step and target is a multiple of 35, so it lands exactly
		/// without overshooting.
		/// </summary>
		public void SetPortraitPics (int lnPlayer)
		{
			if (mPlayerSelectionProgress [lnPlayer] >= 1) {
				int lnTargetX = 0;
				int lnStep = 35;
				int lnPortrait = mnCurrentlySelected [lnPlayer];
				if (mPlayerSelectionProgress [lnPlayer] == 2) {
					lnPortrait = mnSelectedPilot [lnPlayer];
				}
				lnTargetX = mPortraitPoints [lnPortrait];
				if (mSrcPortraitRect [lnPlayer].X < lnTargetX) {
					if (lnTargetX - mSrcPortraitRect [lnPlayer].X > 245) {
						lnStep *= 2;
					}
					mSrcPortraitRect [lnPlayer].X += lnStep;
				}
				if (mSrcPortraitRect [lnPlayer].X > lnTargetX) {
					if (mSrcPortraitRect [lnPlayer].X - lnTargetX > 245) {
						lnStep *= 2;
					}
					mSrcPortraitRect [lnPlayer].X -= lnStep;
				}
			}
		}

		/// <summary>
		/// Per-slot state machine. Until mbSELECT_STYLE is set, it reads the stick, D-pad and
		/// keyboard for portrait and difficulty choice. After that, the style menu runs until
		/// mbSTYLE_IS_SET and mbCUSTOMISE_CONTROLS are both set, then the binding menu runs until
		/// mbControls_Are_Set. The chosen super style is then copied to Player and progress becomes
		/// 2. FinalizeSelection sets all three flags at once, so a confirmed pilot leads straight
		/// to the binding menu.
		/// </summary>
		public void ProcessPlayerInput (PlayerIndex playerIndex, int playerSlot)
		{
			if (Player.PlayerActive [playerSlot]) {
				if (mbSELECT_STYLE [playerSlot]) {
					if (mbSTYLE_IS_SET [playerSlot] && mbCUSTOMISE_CONTROLS [playerSlot]) {
						if (mbControls_Are_Set [playerSlot]) {
							Player.mSuperStyle [playerSlot] = (eSuperStyle)mnSelectedSuperStyle [playerSlot];
							mPlayerSelectionProgress [playerSlot] = 2;
						} else {
							UpdateCustomControls (playerIndex, playerSlot);
						}
					} else {
						UpdateStyleControls (playerIndex, playerSlot);
					}
				} else {
					GamePadState state = GamePad.GetState (playerIndex, GamePadDeadZone.Circular);
					mbIsLeftPressed [playerSlot] = false;
					mbIsRightPressed [playerSlot] = false;
					mbIsGreenPressed [playerSlot] = false;
					mbIsStartPressed [playerSlot] = false;
					mbIsLeftPressed [playerSlot] = false;
					mbIsRightPressed [playerSlot] = false;
					// Each direction accepts the left stick past half travel, the D-pad, or the
					// keyboard.
					mKey = Keyboard.GetState ();
					mbIsUpPressed [playerSlot] = (state.ThumbSticks.Left.Y >= 0.5f || state.DPad.Up == ButtonState.Pressed || mKey.IsKeyDown (Keys.Up));
					mbIsDownPressed [playerSlot] = (state.ThumbSticks.Left.Y <= -0.5f || state.DPad.Down == ButtonState.Pressed || mKey.IsKeyDown (Keys.Down));
					mbIsLeftPressed [playerSlot] = (state.ThumbSticks.Left.X <= -0.5f || state.DPad.Left == ButtonState.Pressed || mKey.IsKeyDown (Keys.Left));
					mbIsRightPressed [playerSlot] = (state.ThumbSticks.Left.X >= 0.5f || state.DPad.Right == ButtonState.Pressed || mKey.IsKeyDown (Keys.Right));
					mbIsGreenPressed [playerSlot] = (state.IsButtonDown (Buttons.A) || state.Buttons.A == ButtonState.Pressed || mKey.IsKeyDown (Keys.A));
					mbIsYellowPressed [playerSlot] = (state.IsButtonDown (Buttons.Y) || state.Buttons.Y == ButtonState.Pressed || mKey.IsKeyDown (Keys.Y));
					if (mbIsStartPressed [playerSlot] && !mbWasStartPressed [playerSlot]) {
						HandleSignIn (playerSlot, playerIndex);
					}
					// Each action fires only on the frame its input goes from up to down, using
					// the Was arrays stored below. Because of the else-if chain, at most one
					// action happens per frame, in priority order left, right, A, up, down.
					if (mbIsLeftPressed [playerSlot] && !mbWasLeftPressed [playerSlot]) {
						// Each handled press appends a letter to mSpecialcodes, which
						// DrawPortraits compares with the code strings. Only Reset empties it, so
						// a code matches only when every handled press since Reset spells it
						// exactly.
						mSpecialcodes [playerSlot] += "L";
						MoveLeft (playerSlot);
					} else if (mbIsRightPressed [playerSlot] && !mbWasRightPressed [playerSlot]) {
						mSpecialcodes [playerSlot] += "R";
						MoveRight (playerSlot);
					} else if (mbIsGreenPressed [playerSlot] && !mbWasGreenPressed [playerSlot]) {
						mSpecialcodes [playerSlot] += "A";
						Confirm (playerSlot);
					} else if (mbIsUpPressed [playerSlot] && !mbWasUpPressed [playerSlot]) {
						mSpecialcodes [playerSlot] += "U";
						ChangeDifficulty (playerSlot, 1);
					} else if (mbIsDownPressed [playerSlot] && !mbWasDownPressed [playerSlot]) {
						mSpecialcodes [playerSlot] += "D";
						ChangeDifficulty (playerSlot, -1);
					}
					// Storing the current states here is what makes the next frame treat a held
					// input as already pressed.
					mbWasGreenPressed [playerSlot] = mbIsGreenPressed [playerSlot];
					mbWasRightPressed [playerSlot] = mbIsRightPressed [playerSlot];
					mbWasLeftPressed [playerSlot] = mbIsLeftPressed [playerSlot];
					mbWasStartPressed [playerSlot] = mbIsStartPressed [playerSlot];
					mbWasYellowPressed [playerSlot] = mbIsYellowPressed [playerSlot];
					mbWasUpPressed [playerSlot] = mbIsUpPressed [playerSlot];
					mbWasDownPressed [playerSlot] = mbIsDownPressed [playerSlot];
				}
			}
		}

		public void ShowCustomControls (int playerSlot)
		{
		}

		/// <summary>
		/// Advances the highlighted portrait, wrapping from 3 to 0, flashes the fader and plays the
		/// switch sound. It does nothing once the slot is ready. Portraits 2 and 3 set TRIAL_LOCK,
		/// which Confirm and DrawPortraits check in trial mode.
		/// </summary>
		public void MoveRight (int playerIndex)
		{
			int num = playerIndex;
			if (mPlayerSelectionProgress [num] >= 2) {
				return;
			}
			mnCurrentlySelected [num]++;
			mFaderAlpha [num] = 254;
			switch (mPlayerSelectionProgress [num]) {
			case 0:
				if (mnCurrentlySelected [num] > 3) {
					mnCurrentlySelected [num] = 0;
				}
				break;
			case 1:
				if (mnCurrentlySelected [num] > 3) {
					mnCurrentlySelected [num] = 0;
				}
				break;
			}
			if (mnCurrentlySelected [num] == 2 || mnCurrentlySelected [num] == 3) {
				TRIAL_LOCK [num] = true;
			} else {
				TRIAL_LOCK [num] = false;
			}
			if (mPlayerSelectionProgress [playerIndex] == 0) {
				mFaderAlpha [playerIndex] = 254;

			}
			AudioManager.PlaySound (SoundType.menuswitch);
		}

		/// <summary>
		/// Mirror of MoveRight: steps back, wrapping from 0 to 3, with the same TRIAL_LOCK rule.
		/// </summary>
		public void MoveLeft (int playerIndex)
		{
			int num = playerIndex;
			if (mPlayerSelectionProgress [num] >= 2) {
				return;
			}
			mnCurrentlySelected [num]--;
			mFaderAlpha [num] = 254;
			switch (mPlayerSelectionProgress [num]) {
			case 0:
				if (mnCurrentlySelected [num] < 0) {
					mnCurrentlySelected [num] = 3;
				}
				break;
			case 1:
				if (mnCurrentlySelected [num] < 0) {
					mnCurrentlySelected [num] = 3;
				}
				break;
			}
			if (mnCurrentlySelected [num] == 2 || mnCurrentlySelected [num] == 3) {
				TRIAL_LOCK [num] = true;
			} else {
				TRIAL_LOCK [num] = false;
			}
			if (mPlayerSelectionProgress [playerIndex] == 0) {
				mFaderAlpha [playerIndex] = 254;

			}
			AudioManager.PlaySound (SoundType.menuswitch);
		}

		/// <summary>
		/// Binds a controller to an empty slot. A controller already bound to an active slot is
		/// ignored, so one pad cannot fill both slots. Without a signed-in profile, it opens the
		/// sign-in guide and leaves the slot inactive, so Start has to be pressed again after
		/// signing in.
		/// </summary>
		public void HandleSignIn (int playerSlot, PlayerIndex controllerIndex)
		{
			if (!Player.PlayerActive [playerSlot]) {
				for (int i = 0; i < Player.PlayerActive.Length; i++) {
					if (Player.PlayerActive [i] && Player.Players [i].ControllerIndex == controllerIndex) {
						return;
					}
				}
				bool lbNoProfile = false;
				if (Gamer.SignedInGamers [controllerIndex] == null) {
					lbNoProfile = true;
				}
				if (lbNoProfile) {
					Guide.ShowSignIn (1, false);
				} else {
					Player.GamerTag [playerSlot] = Gamer.SignedInGamers [controllerIndex].Gamertag;
					Player.PlayerActive [playerSlot] = true;
					Player.Players [playerSlot].ControllerIndex = controllerIndex;
					Player.Players [playerSlot].slotIndex = (PlayerIndex)playerSlot;
				}
			}
		}

		/// <summary>
		/// Steps a slot's difficulty by increment (+1 or -1) with wraparound, and stores the result
		/// in both mPlayStyle and lHighestDifficulty. In boss attack the value is pinned to expert
		/// (3). With MB_DISABLE_NORMAL_COLLECTOR, landing on normal (1) moves one step further:
		/// easy up goes 0 to 1 to 2 (hard), and hard down goes to easy.
		/// </summary>
		public void ChangeDifficulty (int playerIndex, int increment)
		{
			int num = (int)mPlayStyle [playerIndex];
			num += increment;
			if (GameModeManager.mbBossAttack) {
				num = 3;
				lHighestDifficulty = ePlayDifficulty.expert;
				mPlayStyle [playerIndex] = ePlayDifficulty.expert;
			}
			if (Game1.MB_DISABLE_NORMAL_COLLECTOR) {
				if (increment == 1 && num == 1) {
					num++;
				} else if (increment == -1 && num == 1) {
					num--;
				}
			}
			// Wraps around: expert (3) is reachable only when enabled or in boss attack. Otherwise
			// the range is 0–2, so going up from hard returns to easy.
			if (Config.mbExpertModeEnabled || GameModeManager.mbBossAttack) {
				if (num > 3) {
					num = 0;
				}
				if (num < 0) {
					num = 3;
				}
			} else {
				if (num > 2) {
					num = 0;
				}
				if (num < 0) {
					num = 2;
				}
			}
			// Set whenever the result is expert, cleared otherwise.
			if (num == 3) {
				TRIAL_EXPERT_LOCK [playerIndex] = true;
			} else {
				TRIAL_EXPERT_LOCK [playerIndex] = false;
			}
			lHighestDifficulty = (ePlayDifficulty)num;
			mPlayStyle [playerIndex] = (ePlayDifficulty)num;
			mFaderAlpha [playerIndex] = 254;
			AudioManager.PlaySound (SoundType.menuswitch);
		}

		private void ShowStyle (int playerIndex)
		{
			mrStyleTimer [playerIndex] = 0.1f;
		}

		/// <summary>
		/// In trial mode, a locked portrait opens the marketplace instead of confirming, unless the
		/// guide is already showing. Otherwise a new ButtonManager for the slot's controller and
		/// gamer tag is built and its stored settings loaded. This happens before the progress
		/// check, so every confirm replaces it. Progress 0 stores the ship and moves to 1; progress
		/// 1 stores the pilot and finalizes.
		/// </summary>
		public void Confirm (int playerIndex)
		{
			int num = playerIndex;
			if (TRIAL_LOCK [playerIndex] && Game1.mbTRIAL_MODE_HACK && !Guide.IsVisible) {
				mGame.MarketPlace ((PlayerIndex)playerIndex);
				return;
			}
			Player.Players [num].mButtMan = new ButtonManager (mGame, Player.Players [num].ControllerIndex, Player.GamerTag [num]);
			Player.Players [num].mButtMan.mPlayerIndex = Player.Players [num].ControllerIndex;
			Player.Players [num].mButtMan.LoadSettings ();
			if (mPlayerSelectionProgress [num] >= 2) {
				return;
			}
			if (mPlayerSelectionProgress [num] == 0) {
				mnSelectedShip [num] = mnCurrentlySelected [num];
				mPlayerSelectionProgress [num]++;
				AudioManager.PlaySound (SoundType.menuconfirm);
				return;
			}
			if (mPlayerSelectionProgress [num] == 1) {
				mFaderAlpha [playerIndex] = 254;
				AudioManager.PlaySound (SoundType.menuconfirm);
				mnSelectedPilot [num] = mnCurrentlySelected [num];
				FinalizeSelection (num);
				// Marks A as still held, so the following menu ignores this press until A has been
				// released.
				mbAntiMong [num] = true;
			}
		}

		/// <summary>
		/// Maps ship index 0 to 2 to a class; index 3 has no case and leaves the class unchanged.
		/// Pilot 0 to 3 maps to a secondary class. Expert only counts when
		/// Config.mbExpertModeEnabled is set. Both branches then open the binding menu with a
		/// 10-frame debounce and set AudioManager.mbExpertMode to match.
		/// </summary>
		public void FinalizeSelection (int lnPlayerIndex)
		{
			switch (mnSelectedShip [lnPlayerIndex]) {
			case 0:
				Player.Players [lnPlayerIndex].Inventory.SetClass (eChosenShip.type1);
				Player.Players [lnPlayerIndex].Inventory.SetPrimaryClass (eChosenShip.type1);
				break;
			case 1:
				Player.Players [lnPlayerIndex].Inventory.SetClass (eChosenShip.type2);
				Player.Players [lnPlayerIndex].Inventory.SetPrimaryClass (eChosenShip.type2);
				break;
			case 2:
				Player.Players [lnPlayerIndex].Inventory.SetClass (eChosenShip.gundam);
				Player.Players [lnPlayerIndex].Inventory.SetPrimaryClass (eChosenShip.gundam);
				break;
			}
			switch (mnSelectedPilot [lnPlayerIndex]) {
			case 0:
				Player.Players [lnPlayerIndex].Inventory.SetSecondaryClass (ePilotClass.Grace);
				break;
			case 1:
				Player.Players [lnPlayerIndex].Inventory.SetSecondaryClass (ePilotClass.Sacha);
				break;
			case 2:
				Player.Players [lnPlayerIndex].Inventory.SetSecondaryClass (ePilotClass.Akane);
				break;
			case 3:
				Player.Players [lnPlayerIndex].Inventory.SetSecondaryClass (ePilotClass.Valeria);
				break;
			}
			bool lbExpert = false;
			if (mPlayStyle [lnPlayerIndex] == ePlayDifficulty.expert) {
				lbExpert = true;
			}
			if (!Config.mbExpertModeEnabled) {
				lbExpert = false;
			}
			if (lbExpert) {
				mPlayStyle [lnPlayerIndex] = ePlayDifficulty.expert;
				mSuperStyle [lnPlayerIndex] = eSuperStyle.soloplay;
				Player.mDifficulty [lnPlayerIndex] = ePlayDifficulty.expert;
				Player.mSuperStyle [lnPlayerIndex] = eSuperStyle.soloplay;
				mbSELECT_STYLE [lnPlayerIndex] = true;
				mbSTYLE_IS_SET [lnPlayerIndex] = true;
				mbAntiMong [lnPlayerIndex] = true;
				mbCUSTOMISE_CONTROLS [lnPlayerIndex] = true;
				mnCustControlDebounce [lnPlayerIndex] = 10;
				mFaderAlpha [lnPlayerIndex] = 254;
				AudioManager.mbExpertMode = true;
				AudioManager.PlaySound (SoundType.akfight);
			} else {
				// The slot's difficulty is copied as it stands, so expert set by boss attack still
				// reaches Player.mDifficulty here even when expert mode is disabled.
				Player.mDifficulty [lnPlayerIndex] = mPlayStyle [lnPlayerIndex];
				mSuperStyle [lnPlayerIndex] = eSuperStyle.soloplay;
				Player.mDifficulty [lnPlayerIndex] = mPlayStyle [lnPlayerIndex];
				mbSELECT_STYLE [lnPlayerIndex] = true;
				mbSTYLE_IS_SET [lnPlayerIndex] = true;
				mbAntiMong [lnPlayerIndex] = true;
				mbCUSTOMISE_CONTROLS [lnPlayerIndex] = true;
				mnCustControlDebounce [lnPlayerIndex] = 10;
				mFaderAlpha [lnPlayerIndex] = 254;
				AudioManager.mbExpertMode = false;
			}
		}

		/// <summary>
		/// Style menu, run only while mbSTYLE_IS_SET is false. Once the debounce has run out, up
		/// picks style 0 and down picks style 1. A, released and then pressed again, fixes the
		/// style and opens the binding menu with a fresh 10-frame debounce.
		/// </summary>
		public void UpdateStyleControls (PlayerIndex playerIndex, int lnPLR)
		{
			GamePadState state = GamePad.GetState (playerIndex, GamePadDeadZone.Circular);
			if (!mbSTYLE_IS_SET [lnPLR]) {
				// Uses last frame's A state, read before the new poll below, so mbAntiMong clears
				// only after a frame with A up.
				if (!mbIsGreenPressed [lnPLR]) {
					mbAntiMong [lnPLR] = false;
				}
				mKey = Keyboard.GetState ();
				mbIsUpPressed [lnPLR] = (state.ThumbSticks.Left.Y >= 0.5f || state.DPad.Up == ButtonState.Pressed || mKey.IsKeyDown (Keys.Up));
				mbIsDownPressed [lnPLR] = (state.ThumbSticks.Left.Y <= -0.5f || state.DPad.Down == ButtonState.Pressed || mKey.IsKeyDown (Keys.Down));
				mbIsGreenPressed [lnPLR] = (state.IsButtonDown (Buttons.A) || state.Buttons.A == ButtonState.Pressed || mKey.IsKeyDown (Keys.A));
				if (mnCustControlDebounce [lnPLR] > 0) {
					mnCustControlDebounce [lnPLR]--;
				} else {
					if (mbIsUpPressed [lnPLR]) {
						if (mnSelectedSuperStyle [lnPLR] == 1) {
							mnSelectedSuperStyle [lnPLR] = 0;
							mFaderAlpha [lnPLR] = 254;
							AudioManager.PlaySound (SoundType.menuswitch);
						}
					} else if (mbIsDownPressed [lnPLR] && mnSelectedSuperStyle [lnPLR] == 0) {
						mnSelectedSuperStyle [lnPLR] = 1;
						mFaderAlpha [lnPLR] = 254;
						AudioManager.PlaySound (SoundType.menuswitch);
					}
					if (mbIsGreenPressed [lnPLR]) {
						if (!mbAntiMong [lnPLR]) {
							mbSTYLE_IS_SET [lnPLR] = true;
							mbAntiMong [lnPLR] = true;
							mbCUSTOMISE_CONTROLS [lnPLR] = true;
							mnCustControlDebounce [lnPLR] = 10;
							mFaderAlpha [lnPLR] = 254;
							AudioManager.PlaySound (SoundType.menuconfirm);
						}
					}
				}
			}
		}

		/// <summary>
		/// Binding menu with rows 0 laser, 1 bomb, 2 shot and 3 OK. While A has been released since
		/// the last confirm, any bindable button held on rows 0 to 2 is assigned to that row's
		/// action on every frame. Up and down move the cursor with a 7-frame debounce, clamped to
		/// 0–3. A on row 3 saves the ButtonManager settings and sets mbControls_Are_Set, which
		/// ProcessPlayerInput turns into progress 2.
		/// </summary>
		public void UpdateCustomControls (PlayerIndex playerIndex, int lnPLR)
		{
			GamePadState padState = GamePad.GetState (playerIndex, GamePadDeadZone.Circular);
			if (!mbControls_Are_Set [lnPLR]) {
				mKey = Keyboard.GetState ();
				mbIsUpPressed [lnPLR] = (padState.ThumbSticks.Left.Y >= 0.5f || padState.DPad.Up == ButtonState.Pressed || mKey.IsKeyDown (Keys.Up));
				mbIsDownPressed [lnPLR] = (padState.ThumbSticks.Left.Y <= -0.5f || padState.DPad.Down == ButtonState.Pressed || mKey.IsKeyDown (Keys.Down));
				mbIsGreenPressed [lnPLR] = (padState.IsButtonDown (Buttons.A) || padState.Buttons.A == ButtonState.Pressed || mKey.IsKeyDown (Keys.A));
				if (!mbIsGreenPressed [lnPLR]) {
					mbAntiMong [lnPLR] = false;
				}
				// CheckForButtons tests A first, so pressing A on the laser, bomb or shot row
				// binds A to that action rather than confirming.
				if (!mbAntiMong [lnPLR]) {
					int lnRow = mnSelectedControlsMenu [lnPLR];
					if (lnRow != 0) {
						if (lnRow == 1) {
							CheckForButtons (lnPLR, padState, ButtonInstruction.bomb);
						} else if (lnRow == 2) {
							CheckForButtons (lnPLR, padState, ButtonInstruction.shot);
						}
					} else {
						CheckForButtons (lnPLR, padState, ButtonInstruction.laser);
					}
				}
				if (mnCustControlDebounce [lnPLR] > 0) {
					mnCustControlDebounce [lnPLR]--;
				} else {
					if (mbIsUpPressed [lnPLR]) {
						if (mnSelectedControlsMenu [lnPLR] > 0) {
							mnSelectedControlsMenu [lnPLR]--;
							mnCustControlDebounce [lnPLR] = 7;
							AudioManager.PlaySound (SoundType.menuswitch);
						}
					} else if (mbIsDownPressed [lnPLR] && mnSelectedControlsMenu [lnPLR] < 3) {
						mnCustControlDebounce [lnPLR] = 7;
						mnSelectedControlsMenu [lnPLR]++;
						AudioManager.PlaySound (SoundType.menuswitch);
					}
					if (mnSelectedControlsMenu [lnPLR] > 3) {
						mnSelectedControlsMenu [lnPLR] = 3;
					}
					if (mnSelectedControlsMenu [lnPLR] < 0) {
						mnSelectedControlsMenu [lnPLR] = 0;
					}
					if (mbIsGreenPressed [lnPLR]) {
						if (!mbAntiMong [lnPLR] && mnSelectedControlsMenu [lnPLR] == 3) {
							AudioManager.PlaySound (SoundType.menuconfirm);
							Player.Players [lnPLR].mButtMan.SaveSettings ();
							mbControls_Are_Set [lnPLR] = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Assigns the first held button in the order A, B, X, Y, left bumper, right bumper, left
		/// trigger, right trigger; with none held, the binding is unchanged.
		/// </summary>
		public void CheckForButtons (int lnPLR, GamePadState padState, ButtonInstruction lInstruction)
		{
			if (padState.IsButtonDown (Buttons.A)) {
				Player.Players [lnPLR].mButtMan.SetCustomButton (lInstruction, Buttons.A);
			} else if (padState.IsButtonDown (Buttons.B)) {
				Player.Players [lnPLR].mButtMan.SetCustomButton (lInstruction, Buttons.B);
			} else if (padState.IsButtonDown (Buttons.X)) {
				Player.Players [lnPLR].mButtMan.SetCustomButton (lInstruction, Buttons.X);
			} else if (padState.IsButtonDown (Buttons.Y)) {
				Player.Players [lnPLR].mButtMan.SetCustomButton (lInstruction, Buttons.Y);
			} else if (padState.IsButtonDown (Buttons.LeftShoulder)) {
				Player.Players [lnPLR].mButtMan.SetCustomButton (lInstruction, Buttons.LeftShoulder);
			} else if (padState.IsButtonDown (Buttons.RightShoulder)) {
				Player.Players [lnPLR].mButtMan.SetCustomButton (lInstruction, Buttons.RightShoulder);
			} else if (padState.IsButtonDown (Buttons.LeftTrigger)) {
				Player.Players [lnPLR].mButtMan.SetCustomButton (lInstruction, Buttons.LeftTrigger);
			} else if (padState.IsButtonDown (Buttons.RightTrigger)) {
				Player.Players [lnPLR].mButtMan.SetCustomButton (lInstruction, Buttons.RightTrigger);
			}
		}

		/// <summary>
		/// With mbFUCKINGWEIRDHACK set, only the darkened backdrop is drawn. Otherwise there are
		/// three batches: backdrop and underlay; the scrolling panels with additive blending; then
		/// portraits, binding menu and frame overlay. After the start timer passes 1.5 s, the last
		/// batch adds the full-screen instruction image.
		/// </summary>
		public void Draw (SpriteBatch lSpriteBatch)
		{
			if (mbFUCKINGWEIRDHACK) {
				lSpriteBatch.Begin (SpriteSortMode.Deferred, BlendState.NonPremultiplied);
				lSpriteBatch.Draw (mGame.mBackdrop.mCityFar, new Vector2 (Config.VertBorderWidth, 0f), new Rectangle?(mGame.mMenuBackgroundrect), Color.Black);
				lSpriteBatch.End ();
				return;
			}
			lSpriteBatch.Begin (SpriteSortMode.Deferred, BlendState.NonPremultiplied);
			lSpriteBatch.Draw (mGame.mBackdrop.mCityFar, new Vector2 (Config.VertBorderWidth, 0f), new Rectangle?(mGame.mMenuBackgroundrect), Color.Black);
			lSpriteBatch.Draw (mTex_Underlay, new Vector2 (370f, 0f), Color.White);
			lSpriteBatch.End ();
			lSpriteBatch.Begin (SpriteSortMode.Deferred, BlendState.Additive);
			DrawScroller (lSpriteBatch);
			lSpriteBatch.End ();
			lSpriteBatch.Begin (SpriteSortMode.Deferred, BlendState.NonPremultiplied);
			DrawPortraits (lSpriteBatch);
			DrawButtonConfig (lSpriteBatch);
			lSpriteBatch.Draw (mFrames, new Vector2 (370f, 0f), Color.White);
			// numTicksForInstructions counts draws, and every 61st draw advances instructDisplay,
			// so the two images swap every 61 draws.
			if (mrStartGameTimer > 1.5) {
				numTicksForInstructions++;
				if (numTicksForInstructions > 60) {
					instructDisplay++;
					numTicksForInstructions = 0;
				}

				if (instructDisplay % 2 == 0)
					lSpriteBatch.Draw (l2p_orig, new Rectangle ((int)Config.VertBorderWidth, 0, 540, 720), Color.White);
				else
					lSpriteBatch.Draw (l2p_demon, new Rectangle ((int)Config.VertBorderWidth, 0, 540, 720), Color.White);
			
			}

			lSpriteBatch.End ();
		}

		/// <summary>
		/// For each active slot in the binding menu, draws the laser, bomb and shot rows 64 pixels
		/// apart, each with its bound button icon, plus OK, tinting the cursor row OrangeRed. Rows
		/// start at 124 + 96 + 16 = 236, so laser is at 236, bomb 300, shot 364 and OK 428. A slot
		/// on the style menu instead gets the two style images 128 pixels apart, with the
		/// unselected one dark gray. The binding rows need the mButtMan created by Confirm.
		/// </summary>
		private void DrawButtonConfig (SpriteBatch lBatch)
		{
			Vector2 lP1Pos = new Vector2 (Config.VertBorderWidth + 13, 124f + 96f);
			Vector2 lP2Pos = new Vector2 (Config.VertBorderWidth + 283, 124f + 96f);
			Vector2 lRowPos = Vector2.Zero;
			for (int i = 0; i < 2; i++) {
				if (mbCUSTOMISE_CONTROLS [i] && Player.PlayerActive [i] && !mbControls_Are_Set [i]) {
					if (i == 0) {
						lRowPos = lP1Pos;
					}
					if (i == 1) {
						lRowPos = lP2Pos;
					}
					lRowPos.Y += 16f;
					if (!mbControls_Are_Set [i]) {
						DrawButton (lRowPos, Player.Players [i].mButtMan.maInputs [ButtonInstruction.laser], lBatch);
						if (mnSelectedControlsMenu [i] == 0) {
							lBatch.Draw (mTex_ControlLASER, lRowPos, Color.OrangeRed);
						} else {
							lBatch.Draw (mTex_ControlLASER, lRowPos, Color.White);
						}
						lRowPos.Y += 64f;
					}
					if (!mbControls_Are_Set [i]) {
						DrawButton (lRowPos, Player.Players [i].mButtMan.maInputs [ButtonInstruction.bomb], lBatch);
						if (mnSelectedControlsMenu [i] == 1) {
							lBatch.Draw (mTex_ControlBOMB, lRowPos, Color.OrangeRed);
						} else {
							lBatch.Draw (mTex_ControlBOMB, lRowPos, Color.White);
						}
						lRowPos.Y += 64f;
					}
					if (!mbControls_Are_Set [i]) {
						DrawButton (lRowPos, Player.Players [i].mButtMan.maInputs [ButtonInstruction.shot], lBatch);
						if (mnSelectedControlsMenu [i] == 2) {
							lBatch.Draw (mTex_ControlSHOT, lRowPos, Color.OrangeRed);
						} else {
							lBatch.Draw (mTex_ControlSHOT, lRowPos, Color.White);
						}
						lRowPos.Y += 64f;
					}
					if (mnSelectedControlsMenu [i] == 3) {
						lBatch.Draw (mTex_ControlOK, lRowPos, Color.OrangeRed);
					} else {
						lBatch.Draw (mTex_ControlOK, lRowPos, Color.White);
					}
				} else if (mbSELECT_STYLE [i] && Player.PlayerActive [i] && !mbSTYLE_IS_SET [i]) {
					if (i == 0) {
						lRowPos = lP1Pos;
					}
					if (i == 1) {
						lRowPos = lP2Pos;
					}
					Color lCol = Color.White;
					lRowPos.Y += 64f;
					if (mnSelectedSuperStyle [i] == 0) {
						lCol = Color.White;
					} else {
						lCol = Color.DarkGray;
					}
					lBatch.Draw (mSuperStyles [0], lRowPos, lCol);
					lRowPos.Y += 128f;
					if (mnSelectedSuperStyle [i] == 1) {
						lCol = Color.White;
					} else {
						lCol = Color.DarkGray;
					}
					lBatch.Draw (mSuperStyles [1], lRowPos, lCol);
				}
			}
		}

		/// <summary>
		/// A button value with no matching icon draws nothing.
		/// </summary>
		private void DrawButton (Vector2 lPos, Buttons lBut, SpriteBatch lBatch)
		{
			if (lBut == Buttons.A) {
				lBatch.Draw (mTex_Button_A, lPos, Color.White);
			} else if (lBut == Buttons.B) {
				lBatch.Draw (mTex_Button_B, lPos, Color.White);
			} else if (lBut == Buttons.X) {
				lBatch.Draw (mTex_Button_X, lPos, Color.White);
			} else if (lBut == Buttons.Y) {
				lBatch.Draw (mTex_Button_Y, lPos, Color.White);
			} else if (lBut == Buttons.RightTrigger) {
				lBatch.Draw (mTex_Button_RT, lPos, Color.White);
			} else if (lBut == Buttons.LeftTrigger) {
				lBatch.Draw (mTex_Button_LT, lPos, Color.White);
			} else if (lBut == Buttons.RightShoulder) {
				lBatch.Draw (mTex_Button_RB, lPos, Color.White);
			} else if (lBut == Buttons.LeftShoulder) {
				lBatch.Draw (mTex_Button_LB, lPos, Color.White);
			}
		}

		/// <summary>
		/// Moves the two panel offsets one pixel per draw in opposite directions: P1 cycles from 1
		/// to 438 and P2 from 437 down to 0. Each panel shows a 256 by 438 window of the scroller
		/// texture at its offset.
		/// </summary>
		private void DrawScroller (SpriteBatch lSpriteBatch)
		{
			Vector2 lP1Pos = new Vector2 (Config.VertBorderWidth + 13, 124f);
			Vector2 lP2Pos = new Vector2 (Config.VertBorderWidth + 283, 124f);
			P1scrollerY++;
			P2scrollerY--;
			if (P2scrollerY < 0) {
				P2scrollerY = 438 - 1;
			}
			if (P1scrollerY > 438) {
				P1scrollerY = 1;
			}
			Rectangle lP1SrcRect = new Rectangle (0, P1scrollerY, 256, 438);
			Rectangle lP2SrcRect = new Rectangle (0, P2scrollerY, 256, 438);
			Vector2 lPanelPos = Vector2.Zero;
			for (int i = 0; i < 2; i++) {
				if (i == 0) {
					lPanelPos = lP1Pos;
					lSpriteBatch.Draw (mScroller, lPanelPos, new Rectangle?(lP1SrcRect), Color.White);
				}
				if (i == 1) {
					lPanelPos = lP2Pos;
					lSpriteBatch.Draw (mScroller, lPanelPos, new Rectangle?(lP2SrcRect), Color.White);
				}
			}
		}

		/// <summary>
		/// An inactive slot shows the press-start image. An active slot draws its face strip
		/// through mSrcPortraitRect: the death-mode strip in boss attack; strip 3 when expert mode
		/// is enabled and mSpecialcodes equals the code string for highlighted portrait 0 to 2;
		/// otherwise the strip for its difficulty. The skill list, trial lock and fader are drawn
		/// on top.
		/// </summary>
		private void DrawPortraits (SpriteBatch lSpriteBatch)
		{
			Vector2 vector = new Vector2 (Config.VertBorderWidth + (float)13, 124f);
			Vector2 vector2 = new Vector2 (Config.VertBorderWidth + (float)283, 124f);
			// The phase grows 3 degrees per draw, so one sine cycle takes 120 draws; negative
			// values clamp to 0, so the expert warning is visible for half of each cycle.
			DrawFloat += MathHelper.ToRadians (3);
			mrNightmareAlpha = (float)Math.Sin (DrawFloat);
			if (mrNightmareAlpha < 0f) {
				mrNightmareAlpha = 0f;
			}
			Vector2 position = Vector2.Zero;
			for (int i = 0; i < 2; i++) {
				if (i == 0) {
					position = vector;
				}
				if (i == 1) {
					position = vector2;
				}
				if (Player.PlayerActive [i]) {
					bool flag = false;
					switch (mnCurrentlySelected [i]) {
					case 0:
						if (mSpecialcodes [i] == mGraceExpertString) {
							flag = true;
						}
						break;
					case 1:
						if (mSpecialcodes [i] == mSachaExpertString) {
							flag = true;
						}
						break;
					case 2:
						if (mSpecialcodes [i] == mAkaneExpertString) {
							flag = true;
						}
						break;
					}
					if (!Config.mbExpertModeEnabled) {
						flag = false;
					}
					if (GameModeManager.mbBossAttack) {
						lSpriteBatch.Draw (mTex_DeathMode, position, new Rectangle?(mSrcPortraitRect [i]), Color.White);
					} else {
						if (flag) {
							lSpriteBatch.Draw (mFaceStrip [3], position, new Rectangle?(mSrcPortraitRect [i]), Color.White);
						} else {
							lSpriteBatch.Draw (mFaceStrip [(int)mPlayStyle [i]], position, new Rectangle?(mSrcPortraitRect [i]), Color.White);
						}
						if (mPlayStyle [i] == ePlayDifficulty.expert) {
							lSpriteBatch.Draw (mNightmareWarning, position, new Color (1f, 1f, 1f, mrNightmareAlpha));
						}
					}
					// Before the style stage, the whole skill list is drawn dimmed and the current
					// skill drawn again in white on top. Once mbSELECT_STYLE is set, only the
					// chosen skill is drawn, dark gray and 140 pixels lower.
					if (!GameModeManager.mbBossAttack) {
						if (mbSELECT_STYLE [i]) {
							lSpriteBatch.Draw (mTex_Skills [(int)mPlayStyle [i]], mStylePos [i] + new Vector2 (0f, 140f), Color.DarkGray);
						} else {
							Color color2 = Color.White;
							int num2 = 0;
							for (int j = 0; j < 4; j++) {
								if (Config.mbExpertModeEnabled || j < 3) {
									if ((int)mPlayStyle [i] == j) {
										color2 = Color.White;
										num2 = j;
									} else {
										color2 = new Color (100, 100, 100, 100);
									}
									int num3 = 0;
									if (Game1.MB_DISABLE_NORMAL_COLLECTOR) {
										if (j == 1)
											continue;
										if (j >= 2) {
											num3 = 40;
										}

									}
									// The offset 40 * (4 - j) - 40 places easy at 120, normal at
									// 80, hard at 40 and expert at 0 below mStylePos. With
									// MB_DISABLE_NORMAL_COLLECTOR, normal is skipped and hard and
									// expert move down 40, to 80 and 40.
									lSpriteBatch.Draw (mTex_Skills [j], mStylePos [i] + new Vector2 (0f, (float)(40 * (4 - j) - 40 + num3)), color2);
								}
							}
							int num4 = 0;
							if (Game1.MB_DISABLE_NORMAL_COLLECTOR && num2 >= 2) {
								num4 = 40;
							}
							lSpriteBatch.Draw (mTex_Skills [num2], mStylePos [i] + new Vector2 (0f, (float)(40 * (4 - num2) - 40 + num4)), Color.White);
						}
					}
					if (TRIAL_LOCK [i] && Game1.mbTRIAL_MODE_HACK) {
						lSpriteBatch.Draw (Config.TRIAL_LOCK.Textures [0], position, Color.White);
					}
				} else {
					lSpriteBatch.Draw (mTex_PRESS_START, position + new Vector2 (0f, 128f), Color.White);
				}
				if (mFaderAlpha [i] > 10) {
					lSpriteBatch.Draw (mFader, position, new Color (255, 255, 255, (int)mFaderAlpha [i]));
				}
			}
		}

		/// <summary>
		/// Loop bound for the slot arrays in Update; those arrays hold two entries, so it must not
		/// exceed 2.
		/// </summary>
		public int mnPlayerCount = 2;

		public int mnDebounce;

		public int mnDebounceSpeed = 15;

		/// <summary>
		/// Set while portrait 2 or 3 is highlighted; in trial mode, Confirm then opens the
		/// marketplace and DrawPortraits overlays the lock image.
		/// </summary>
		public bool[] TRIAL_LOCK = new bool[2];

		public bool[] TRIAL_EXPERT_LOCK = new bool[2];

		public bool mbAnnouncerPlayed;

		public bool mbGetReadyPlayed;

		/// <summary>
		/// True after a confirm until A is seen released; while set, the style and binding menus
		/// ignore A and do no button capture.
		/// </summary>
		public bool[] mbAntiMong = new bool[2];

		/// <summary>
		/// Holds the letters L, R, A, U and D appended for each handled press; DrawPortraits
		/// compares it with the code strings below, and Reset empties it.
		/// </summary>
		public string[] mSpecialcodes = new string[2];

		public string mGraceExpertString = "DLDRA";

		public string mSachaExpertString = "RDRRDRA";

		public string mAkaneExpertString = "DRDRA";

		public ContentManager mContent;

		/// <summary>
		/// Each slot's 245 by 438 window into its face strip; SetPortraitPics moves X and
		/// DrawPortraits uses it as the source rectangle.
		/// </summary>
		public Rectangle[] mSrcPortraitRect = new Rectangle[] {
			new Rectangle (0, 0, 245, 438),
			new Rectangle (0, 0, 245, 438),
			new Rectangle (0, 0, 245, 438),
			new Rectangle (0, 0, 245, 438)
		};

		public Rectangle mPlayer2Portrait = new Rectangle (0, 0, 245, 438);

		/// <summary>
		/// Left edge of each of the four portraits in a strip, 245 pixels apart to match the source
		/// width.
		/// </summary>
		public int[] mPortraitPoints = new int[] { 0, 245, 490, 735 };

		/// <summary>
		/// Per-slot difficulty, cast to int to index mFaceStrip and mTex_Skills.
		/// </summary>
		public ePlayDifficulty[] mPlayStyle = new ePlayDifficulty[4];

		public eSuperStyle[] mSuperStyle = new eSuperStyle[2];

		public Texture2D mPressStart;

		public Texture2D mGetReady;

		public Texture2D[] mFaceStrip;

		public Texture2D mTex_DeathMode;

		public Texture2D mTex_ControlLASER;

		public Texture2D mTex_ControlBOMB;

		public Texture2D mTex_ControlSHOT;

		public Texture2D mTex_ControlOK;

		public Texture2D mTex_ControlSelector;


		public Texture2D mTex_Button_A;

		public Texture2D mTex_Button_B;

		public Texture2D mTex_Button_X;

		public Texture2D mTex_Button_Y;

		public Texture2D mTex_Button_RB;

		public Texture2D mTex_Button_LB;

		public Texture2D mTex_Button_RT;

		public Texture2D mTex_Button_LT;

		public Texture2D mTex_PRESS_START;

		public Texture2D mTex_Underlay;

		public Texture2D mScroller;

		public Texture2D[] mSuperStyles;

		public Texture2D[] mTex_Skills;

		public Texture2D mPointer;

		public Game1 mGame;

		public Texture2D mBackground;

		public Texture2D mTVScreen;

		public Texture2D mFader;

		public Texture2D mPlatformGraphic;

		public Texture2D mSelectArrow;

		public Texture2D mFrames;

		public Texture2D mNightmareWarning;

		public Texture2D l2p_orig;

		public Texture2D l2p_demon;

		public KeyboardState mKey;

		/// <summary>
		/// Byte alpha of each slot's fader overlay; reset to 254 on every change and lowered by
		/// Update.
		/// </summary>
		public byte[] mFaderAlpha = new byte[2];

		/// <summary>
		/// Seconds since Reset, capped at 1.5 by Update; slot input is ignored until it reaches
		/// 1.5.
		/// </summary>
		public float mrInactiveTimer;

		/// <summary>
		/// Zero until all active slots are ready, then seconds since that point; A sets it to 99.
		/// </summary>
		public float mrStartGameTimer;

		/// <summary>
		/// Portrait index 0 to 3 currently highlighted in a slot.
		/// </summary>
		public int[] mnCurrentlySelected = new int[2];

		public int[] mnSelectedShip = new int[2];

		public int[] mnSelectedPilot = new int[2];

		public byte[] mrStyleAlpha = new byte[2];

		public float[] mrStyleTimer = new float[2];

		public bool mbFUCKINGWEIRDHACK;

		private int WEIRDHAX;

		/// <summary>
		/// 0 while picking the ship, 1 while picking the pilot, 2 once finished; MoveLeft,
		/// MoveRight, Confirm and SetPortraitPics all branch on it.
		/// </summary>
		public int[] mPlayerSelectionProgress = new int[2];

		/// <summary>
		/// Merged difficulty that Update applies to every player once all slots are ready.
		/// </summary>
		private ePlayDifficulty lHighestDifficulty;

		public int[] mPlayerSelectedIndex = new int[2];

		public bool[] mbSELECT_STYLE = new bool[2];
		public bool[] mbSTYLE_IS_SET = new bool[2];
		/// <summary>
		/// Style index 0 or 1, cast to eSuperStyle when the slot finishes.
		/// </summary>
		public int[] mnSelectedSuperStyle = new int[2];
		public bool[] mbCUSTOMISE_CONTROLS = new bool[2];
		/// <summary>
		/// Frames left before the style or binding menu accepts navigation.
		/// </summary>
		public int[] mnCustControlDebounce = new int[2];
		/// <summary>
		/// Binding-menu cursor: 0 laser, 1 bomb, 2 shot, 3 OK.
		/// </summary>
		public int[] mnSelectedControlsMenu = new int[2];
		public bool[] mbControls_Are_Set = new bool[2];

		/// <summary>
		/// Current-frame input states; comparing them with the Was arrays below gives press edges.
		/// </summary>
		public bool[] mbIsUpPressed = new bool[2];
		public bool[] mbIsDownPressed = new bool[2];
		public bool[] mbIsLeftPressed = new bool[2];
		public bool[] mbIsRightPressed = new bool[2];
		public bool[] mbIsGreenPressed = new bool[2];
		public bool[] mbIsStartPressed = new bool[2];
		public bool[] mbIsYellowPressed = new bool[2];

		public bool[] mbWasUpPressed = new bool[2];
		public bool[] mbWasDownPressed = new bool[2];
		public bool[] mbWasLeftPressed = new bool[2];
		public bool[] mbWasRightPressed = new bool[2];
		public bool[] mbWasGreenPressed = new bool[2];
		public bool[] mbWasStartPressed = new bool[2];
		public bool[] mbWasYellowPressed = new bool[2];

		/// <summary>
		/// Top-left of each slot's skill list; Update forces Y to 349 on every frame.
		/// </summary>
		public Vector2[] mStylePos = new Vector2[2];

		int numTicksForInstructions = 0;
		int instructDisplay = 0;

		/// <summary>
		/// Scroll offsets for DrawScroller; P2 starts at the bottom so the two panels move in
		/// opposite directions.
		/// </summary>
		private int P1scrollerY = 0;
		private int P2scrollerY = 438;

		/// <summary>
		/// Alpha of the expert warning, recomputed on each draw from DrawFloat.
		/// </summary>
		private float mrNightmareAlpha = 1;
		private float DrawFloat = 0;
	}
}
