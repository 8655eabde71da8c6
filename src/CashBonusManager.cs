/*
 * Spawns, moves, recycles and draws falling pickups such as gems, tokens, shop power-ups and
 * ejected pilots, using a pool of CashObj. Initialize fills InactiveParticles; DoBonusObj moves
 * the front object to ActiveParticles and resets it, or allocates a new one when the pool is
 * empty. Each frame Update refreshes the hyper cap and expert flag, then UpdateActives moves every
 * awake object, rebuilds RenderList for Draw and kills objects below y 820. ParticleDiedTrigger
 * queues the dying object's index, and CleanUp must then run to move queued objects back to the
 * pool. The spawn helpers share the static mAngle, mVec and a fixed-seed Random, so call order
 * decides directions and frames.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Chronoblast
{
	public static partial class CashBonusManager
	{
		public static Vector2 mVec;

		/// <summary>
		/// Live objects; they are appended at the end, so recorded indexes stay valid until CleanUp
		/// removes entries.
		/// </summary>
		public static List<CashObj> ActiveParticles = new List<CashObj>();
		public static List<CashObj> InactiveParticles = new List<CashObj>();
		public static List<CashObj> RenderList = new List<CashObj>();
		public static List<int> PruneIndexes = new List<int>();
		public static int InitialProjectilePool = 2000;
		private static float mAngle;
		public static int DestroyHyperFrames = 0;
		/// <summary>
		/// Fixed seed, so the same series of spawn calls yields the same angles and sprite frames
		/// each run.
		/// </summary>
		private static Random rnd = new Random(666);
		public static bool mbExpert = false;
		
		public static int HypersSpawned = 0;
		public static int MaxHypers = 6;
		
		/// <summary>
		/// Pre-allocates 2000 objects; spawns before this runs, or after the pool runs dry, go
		/// through DoBonusObj's allocation path.
		/// </summary>
		public static void Initialize()
		{
			for (int i = 0; i < InitialProjectilePool; i++)
			{
				CashObj obj = new CashObj();
				obj.Asleep = false;
				InactiveParticles.Add(obj);
			}
		}
		
		public static void ResetRNG()
		{
			// Restarts the same fixed-seed sequence.
			rnd = new Random(666);
		}
		
		/// <summary>
		/// Returns true only when a hyper power-up is spawned below the MaxHypers cap; the spawn
		/// point ends up at the ship's X with Y 16.
		/// </summary>
		public static bool SpawnHyper( int plr, PlayerShip lShip )
		{
			Vector2 shipSpawnPos = Vector2.Zero;
			
			if ( plr == 0 )
			{
				shipSpawnPos = new Vector2( ( Config.ScreenWidth / 2 ) - 170, 16 );
			}
			
			else
			{
				shipSpawnPos = new Vector2( ( Config.ScreenWidth / 2 ) + 170, 16 );
			}
			
			shipSpawnPos.X = lShip.Position.X;
			
			if ( CashBonusManager.HypersSpawned < CashBonusManager.MaxHypers )
			{				
				CashBonusManager.mAngle = CashBonusManager.rnd.Next( -360, 360 );
				CashBonusManager.mAngle = MathHelper.ToRadians( CashBonusManager.mAngle );
				CashBonusManager.mVec = AngleToVector( CashBonusManager.mAngle );
				// Forcing Y to 1 before normalizing keeps the motion downward; e.g. an angle of 0
				// gives (1, 0), then (1, 1), then about (0.707, 0.707).
				CashBonusManager.mVec.Y = 1;
				CashBonusManager.mVec.Normalize();
				CashBonusManager.DoBonusObj( Config.ShopIcon_rate2, shipSpawnPos, CashBonusManager.mVec, 1.0f, eBonusType.hyperpowerup, false, true, 90000, false );
				
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Does nothing when the player has no ship; amount is not used.
		/// </summary>
		public static void SpawnArrangeModeToken( int amount, Vector2 lPosition, PlayerIndex lPindex )
		{
			if ( Player.Players[ (int)lPindex ].Ship == null )
			{
				return;
			}
			
			SpriteSheet tempsprite = Config.HardModeToken;
			
			// Next(-360, 360) yields whole degrees from -360 to 359, converted to radians and then
			// to a unit vector.
			CashBonusManager.mAngle = CashBonusManager.rnd.Next( -360, 360 );
			CashBonusManager.mAngle = MathHelper.ToRadians( CashBonusManager.mAngle );
			CashBonusManager.mVec = AngleToVector( CashBonusManager.mAngle );
			CashBonusManager.DoBonusObj( tempsprite, lPosition, CashBonusManager.mVec, 11.0f, eBonusType.hardmodetoken, false, false, 1000, false );
		}
		
		public static void SpawnHardModeToken( int amount, Vector2 lPosition, PlayerIndex lPIndex  )
		{
			SpriteSheet tempsprite = Config.HardModeToken;
			
			CashBonusManager.mAngle = CashBonusManager.rnd.Next( -360, 360 );
			CashBonusManager.mAngle = MathHelper.ToRadians( CashBonusManager.mAngle );
			CashBonusManager.mVec = AngleToVector( CashBonusManager.mAngle );
			CashBonusManager.DoBonusObj( tempsprite, lPosition, CashBonusManager.mVec, 11.0f, eBonusType.hardmodetoken, false, false, 1000, false );
		}
		
		/// <summary>
		/// Spawns a penguin-type pickup with the hyper token sprite and adds 10 to the cash pool,
		/// as SpawnPenguins does.
		/// </summary>
		public static void SpawnHyperToken( float lrPercent, Vector2 lPosition )
		{
			SpriteSheet tempsprite = Config.HyperToken;
		
			CashBonusManager.mAngle = CashBonusManager.rnd.Next( -360, 360 );
			CashBonusManager.mAngle = MathHelper.ToRadians( CashBonusManager.mAngle );
			CashBonusManager.mVec = AngleToVector( CashBonusManager.mAngle );
			CashBonusManager.DoBonusObj( tempsprite, lPosition, CashBonusManager.mVec, 11.0f, eBonusType.penguin, false, false, 1000, false );
			
			ScoreManager.mnCashAvailable += 10;
		}
		
		/// <summary>
		/// Picks the pilot's ejected sprite, or the parachute penguin for any other pilot, and tags
		/// the rescue for player 1 unless plr is 1.
		/// </summary>
		public static void SpawnEjected( int plr, ePilotClass lPilot, Vector2 lPosition )
		{
			SpriteSheet tempsprite = Config.ParachutePenguin;
			
			if ( lPilot == ePilotClass.Grace )
			{
				tempsprite = Config.EjectedGrace;
			}
			
			else if ( lPilot == ePilotClass.Valeria )
			{
				tempsprite = Config.EjectedVal;
			}
			
			else if ( lPilot == ePilotClass.Akane )
			{
				tempsprite = Config.EjectedAkane;
			}
			
			else if ( lPilot == ePilotClass.Sacha )
			{
				tempsprite = Config.EjectedSacha;
			}
				
			CashBonusManager.mAngle = CashBonusManager.rnd.Next( -360, 360 );
			CashBonusManager.mAngle = MathHelper.ToRadians( CashBonusManager.mAngle );
			CashBonusManager.mVec = AngleToVector( CashBonusManager.mAngle );
			
			eBonusType eType = eBonusType.p1rescue;
			
			if ( plr == 1 )
			{
				eType = eBonusType.p2rescue;
			}
			
			CashBonusManager.DoBonusObj( tempsprite, lPosition, CashBonusManager.mVec, 2.0f, eType, false, false, 7, false );
		}
		
		public static void SpawnPenguins( float lrPercent, Vector2 lPosition )
		{			
			SpriteSheet tempsprite = Config.ParachutePenguin;
		
			CashBonusManager.mAngle = CashBonusManager.rnd.Next( -360, 360 );
			CashBonusManager.mAngle = MathHelper.ToRadians( CashBonusManager.mAngle );
			CashBonusManager.mVec = AngleToVector( CashBonusManager.mAngle );
			CashBonusManager.DoBonusObj( tempsprite, lPosition, CashBonusManager.mVec, 11.0f, eBonusType.penguin, false, false, 1000, false );
			
			ScoreManager.mnCashAvailable += 10;
		}
		
		/// <summary>
		/// Clamps amount to 1 or 2, then ranks the gem from the ship's position and its gem-rank
		/// bonus, and spawns amount gems, each with its own random direction.
		/// </summary>
		public static void SpawnCash( int amount, Vector2 lPosition, int lnGemRank, PlayerIndex lPIndex  )
		{
			if ( amount > 2 )
			{
				amount = 2;
			}			
			
			if ( amount < 1 )
			{
				amount = 1;
			}
			
			int iGem = 0;
			
			eBonusType giveType = eBonusType.gem1;
			SpriteSheet givesprite = Config.Gems[ 0 ];
			
			if ( Player.Players[ (int)lPIndex ].Ship == null )
			{
				return;
			}
			
			// While the rage timer runs, a hard-mode token and a single mushi gem spawn instead;
			// the gem reuses mVec, which SpawnArrangeModeToken has just set, so both travel the
			// same way.
			if ( Player.Players[ (int)lPIndex ].Ship.mrRageTimer > 0 )
			{
				givesprite = Config.MushiGem;
				
				CashBonusManager.SpawnArrangeModeToken( amount, lPosition, lPIndex );
				
				CashBonusManager.DoBonusObj( givesprite, lPosition, CashBonusManager.mVec, 11.0f, eBonusType.mushigem, false, false, 1000, false );

				return;
			}
			
			// One rank for a ship in the top 300 pixels, and one more when the spawn point is
			// within 128 pixels of it; e.g. a ship at y 250, 100 pixels away, with a bonus of 1
			// gives rank 3, which is gem4 and Gems[3].
			if ( Player.Players[ (int)lPIndex ].Ship.Position.Y <= 300f )
			{
				iGem += 1;
			}
			
			var distsq = Vector2.DistanceSquared( lPosition, Player.Players[ (int)lPIndex ].Ship.Position );
			
			if ( distsq < 16384f )// 128 x 128
			{
				iGem += 1;
			}
			
			iGem += Player.Players[ (int)lPIndex ].Ship.mnGemRankBonus;
			
			if ( iGem < Player.Players[ (int)lPIndex ].Ship.mnGemRankBonus )
			{
				iGem = Player.Players[ (int)lPIndex ].Ship.mnGemRankBonus;
			}		
			
			if ( Player.Players[ (int)lPIndex ].Ship.mPlayStyle == ePlayDifficulty.expert && Player.Players[ (int)lPIndex ].Ship.mrRageTimer > 0 )
			{
				iGem += 1;
			}
			
			// Caps the rank at the last index of Config.Gems.
			if ( iGem > ( Config.Gems.Length - 1 ) )
			{
				iGem = Config.Gems.Length - 1;
			}
				
			switch( iGem )
			{
				case 0:
					giveType = eBonusType.gem1;
					break;
				case 1:
					giveType = eBonusType.gem2;
					break;
				case 2:
					giveType = eBonusType.gem3;
					break;
				case 3:
					giveType = eBonusType.gem4;
					break;
				case 4:
					giveType = eBonusType.gem5;
					break;
				case 5:
					giveType = eBonusType.gem6;
					break;
			}
		
			givesprite = Config.Gems[ iGem ];
			
			// Once the player's stage counter reaches 9999, every gem is forced to the top gem,
			// gem6 with Gems[5].
			if ( ScoreManager.mnStageCounter[ (int)lPIndex ] >= 9999 )
			{
				if ( Player.Players[ (int)lPIndex ].Ship.mrRageTimer > 0 )
				{
					givesprite = Config.MushiGem;
					giveType = eBonusType.mushigem;
				}
				
				else
				{
					giveType = eBonusType.gem6;
					givesprite = Config.Gems[ 5 ];
				}
			}
			
			for( int i = 0; i < amount; i++ )
			{
				CashBonusManager.mAngle = CashBonusManager.rnd.Next( -360, 360 );
				CashBonusManager.mAngle = MathHelper.ToRadians( CashBonusManager.mAngle );
				CashBonusManager.mVec = AngleToVector( CashBonusManager.mAngle );
				// The player's mushi gem counter becomes the bonus timer, and each gem adds 10 to
				// the cash pool.
				CashBonusManager.DoBonusObj( givesprite, lPosition, CashBonusManager.mVec, 11.0f, giveType, false, false, ScoreManager.mnMushiGemCounter[ (int)lPIndex ], false );
				ScoreManager.mnCashAvailable += 10;
			}
		}			
		
		/// <summary>
		/// Free bonuses get a random direction from 0 to 360 degrees; level-placed ones get a zero
		/// vector, and DoBonusObj also zeroes their speed. Any type other than the eight shop types
		/// throws.
		/// </summary>
		public static void SpawnBonus( bool lAsPartOfLevel, eBonusType lType, Vector2 lPosition, bool lbSpawnedByPlayer )
		{
			SpriteSheet tempsprite = Config.nulltexture;
			
			if ( !lAsPartOfLevel )
			{
				CashBonusManager.mAngle = CashBonusManager.rnd.Next( 361 );
				CashBonusManager.mVec = AngleToVector( MathHelper.ToRadians( CashBonusManager.mAngle ) );
			}
			
			else
			{
				CashBonusManager.mVec = Vector2.Zero;
			}

			if ( lType == eBonusType.fire1 )
			{
				tempsprite = Config.ShopIcon_fire1;
			}
			
			else if ( lType == eBonusType.fire2 )
			{
				tempsprite = Config.ShopIcon_fire2;
			}
			
			else if ( lType == eBonusType.fire3 )
			{
				tempsprite = Config.ShopIcon_fire3;
			}
			
			else if ( lType == eBonusType.laser1 )
			{
				tempsprite = Config.ShopIcon_laser1;
			}
			
			else if ( lType == eBonusType.laser2 )
			{
				tempsprite = Config.ShopIcon_laser2;
			}
			
			else if ( lType == eBonusType.laser3 )
			{
				tempsprite = Config.ShopIcon_laser3;
			}
			
			else if ( lType == eBonusType.powerup )
			{
				tempsprite = Config.ShopIcon_rate1;
			}
			
			else if ( lType == eBonusType.bomb )
			{
				tempsprite = Config.ShopIcon_shield3;
			}
			
			else
			{
				throw new Exception( "Got a bad spawnbonus?" );
			}
			
			CashBonusManager.DoBonusObj( tempsprite, lPosition, CashBonusManager.mVec, 2.0f, lType, lAsPartOfLevel, false, 0, lbSpawnedByPlayer );
		}
		
		/// <summary>
		/// Unit vector for an angle in radians: 0 gives (1, 0) and pi/2 gives (0, 1).
		/// </summary>
		static public Vector2 AngleToVector(float angle)
		{
			Vector2 converted=new Vector2((float)System.Math.Cos(angle), (float)System.Math.Sin(angle));
			return converted;
		}
		
		/// <summary>
		/// Activates one pickup, from the front of the pool when possible, and then sets its
		/// type-specific lifespan and direction.
		/// </summary>
		static public void DoBonusObj( SpriteSheet mSpriteSheet, Vector2 mPosition, Vector2 mDirection, float mSpeed, eBonusType lBonusType, bool lbPartOfLevel, bool lbBonus, int lnBonusTimer, bool lbSpawnedByPlayer )
		{
			if ( lbPartOfLevel )
			{
				mSpeed = 0;
			}
			
			bool bError = false;
			
			if ( CashBonusManager.InactiveParticles.Count > 0 )
			{
				CashObj ThisCash = CashBonusManager.InactiveParticles[ 0 ];
				
				if ( ThisCash == null )
				{
					bError = true;
				}
				
				else
				{
					// Moves the object before Reset; CleanUp returns objects to the end of the
					// pool, so the oldest freed ones are reused first.
					CashBonusManager.ActiveParticles.Add( CashBonusManager.InactiveParticles[ 0 ] );
					CashBonusManager.InactiveParticles.RemoveAt( 0 );
					
					ThisCash.Reset( mSpriteSheet, mPosition, mDirection, mSpeed, lBonusType, lbPartOfLevel );
					ThisCash.mbSpecial = lbBonus;
					ThisCash.mnBonusTimer = lnBonusTimer;
					// Starts each pooled object on a random frame from 0 to FrameCount - 1.
					ThisCash.Sprite.frame = CashBonusManager.rnd.Next( 0, ThisCash.Sprite.sheet.FrameCount );
					
					if ( lBonusType == eBonusType.p1rescue || lBonusType == eBonusType.p2rescue )
					{
						ThisCash.mrLifeSpan = 9f;
					}
					
					// Set after Reset and without renormalizing, so a direction of (0.6, 0.8)
					// becomes (0.6, 1); cash, pcash and rescue pickups keep their own direction.
					if ( lBonusType != eBonusType.cash && lBonusType != eBonusType.pcash && lBonusType != eBonusType.p2rescue && lBonusType != eBonusType.p1rescue )
					{
						ThisCash.Direction.Y = 1;
					}
					
					// All eight shop types get a lifespan of 30.
					if ( lBonusType == eBonusType.fire1 )
					{
						ThisCash.mrLifeSpan = 30f;
					}
					
					else if ( lBonusType == eBonusType.fire2 )
					{
						ThisCash.mrLifeSpan = 30f;
					}
					
					else if ( lBonusType == eBonusType.fire3 )
					{
						ThisCash.mrLifeSpan = 30f;
					}
					
					else if ( lBonusType == eBonusType.laser1 )
					{
						ThisCash.mrLifeSpan = 30f;
					}
					
					else if ( lBonusType == eBonusType.laser2 )
					{
						ThisCash.mrLifeSpan = 30f;
					}
					
					else if ( lBonusType == eBonusType.laser3 )
					{
						ThisCash.mrLifeSpan = 30f;
					}
					
					else if ( lBonusType == eBonusType.powerup )
					{
						ThisCash.mrLifeSpan = 30f;
					}
					
					else if ( lBonusType == eBonusType.bomb )
					{
						ThisCash.mrLifeSpan = 30f;
					}
					
					ThisCash.mbSpawnedByPlayer = lbSpawnedByPlayer;
				}
			}
			
			else
			{
				bError = true;
			}
			
			// The allocation path differs from the pooled one: penguins move at half speed,
			// rescues live 5 instead of 9, there is no random frame, and shop types keep whatever
			// lifespan Reset gave them.
			if ( bError )
			{
				CashObj ThisCash = new CashObj();
				CashBonusManager.ActiveParticles.Add( ThisCash );
				
				if ( lBonusType == eBonusType.penguin )
				{
					mSpeed *= 0.5f;
				}
				
				ThisCash.Reset( mSpriteSheet, mPosition, mDirection, mSpeed, lBonusType, lbPartOfLevel );
				ThisCash.mbSpecial = lbBonus;
				ThisCash.mnBonusTimer = lnBonusTimer;
				
				if ( lBonusType == eBonusType.p1rescue || lBonusType == eBonusType.p2rescue )
				{
					ThisCash.mrLifeSpan = 5f;
				}
				
				if ( lBonusType != eBonusType.cash && lBonusType != eBonusType.pcash && lBonusType != eBonusType.p2rescue && lBonusType != eBonusType.p1rescue )
				{
					ThisCash.Direction.Y = 1;
				}
				
				ThisCash.mbSpawnedByPlayer = lbSpawnedByPlayer;
			}
		}	
		
		public static void ParticleDiedTrigger( CashObj mCash )
		{
			// Stores the index at call time; it is only meaningful until CleanUp runs, since only
			// appends happen in between.
			CashBonusManager.PruneIndexes.Add( CashBonusManager.ActiveParticles.IndexOf( mCash ) );
		}
				
		public static void Update( float lrStep )
		{
			// During game over nothing moves or expires, but RenderList keeps its last contents.
			if ( LevelManager.mbGameOver )
			{
				return;
			}
			
			if ( CashBonusManager.DestroyHyperFrames > 0 )
			{
				CashBonusManager.DestroyHyperFrames--;
			}
			
			// The cap is set fresh every frame: 3 hypers, or 6 in co-op.
			CashBonusManager.MaxHypers = 3;
			
			if ( GameModeManager.mbCoopMode )
			{
				CashBonusManager.MaxHypers = 6;
			}
			
			// mbExpert ends up matching the last player in Players who has a ship.
			for ( int i = 0; i < Player.Players.Length; i++ )
			{
				if ( Player.Players[ i ].Ship != null )
				{
					if ( Player.Players[ i ].Ship.mPlayStyle == ePlayDifficulty.expert )
					{
						mbExpert = true;
					}
					
					else
					{
						mbExpert = false;
					}
				}
			}
			
			CashBonusManager.UpdateActives( lrStep );
		}
		
		public static void UpdateActives( float lrStep )
		{
			// With more than 500 live objects, World.ForceFrameDelay is called every frame until
			// the count drops.
			if ( CashBonusManager.ActiveParticles.Count > 500 )
			{
				World.ForceFrameDelay( 0, 60, 3 );
			}
			
			// Rebuilt each frame, so Draw only shows objects that were awake at the start of this
			// update, including those that die in it.
			CashBonusManager.RenderList.Clear();
			
			for ( int i = 0; i < CashBonusManager.ActiveParticles.Count; i++ )
			{
				if ( i < CashBonusManager.ActiveParticles.Count && CashBonusManager.ActiveParticles[ i ] != null && !CashBonusManager.ActiveParticles[ i ].Asleep )
				{
					CashBonusManager.RenderList.Add( CashBonusManager.ActiveParticles[ i ] );
					CashBonusManager.ActiveParticles[ i ].Update( lrStep );
					
					// Objects below y 820 die here, which should queue them for CleanUp.
					if ( CashBonusManager.ActiveParticles[ i ].Position.Y > 820f )
					{
						CashBonusManager.ActiveParticles[ i ].Die();
					}
				}
			}
		}
		
		public static void CleanUp()
		{
			// Sorts ascending, and the backward loop then removes the highest index first, so
			// lower indexes stay valid; e.g. [7, 2] becomes [2, 7], and 7 is removed before 2.
			CashBonusManager.PruneIndexes.Sort( delegate(int p1, int p2)
		    {
		        return p1.CompareTo(p2);
		    } );
			
			for ( int i = CashBonusManager.PruneIndexes.Count - 1; i >= 0; i-- )
			{				
				if ( CashBonusManager.ActiveParticles.Count > 0 )
				{
					CashObj ThisCash = CashBonusManager.ActiveParticles[ PruneIndexes[ i ] ];
					CashBonusManager.InactiveParticles.Add( ThisCash );
					// Remove by reference drops the first occurrence and appends the object to the
					// pool's end.
					CashBonusManager.ActiveParticles.Remove( ThisCash );
				}
			}
			
			CashBonusManager.PruneIndexes.Clear();
		}
		
		/// <summary>
		/// Cash adds one hyper count, 100 points and one heat step; pcash adds one bonus-cash
		/// count, 100 points and five heat steps; other types do nothing.
		/// </summary>
		public static void GrantBonusExternally( PlayerIndex lPindex, eBonusType lBonus )
		{
			if ( lBonus == eBonusType.cash )
			{
				ScoreManager.mHyperCollected[ (int)lPindex ] += 1;				
				ScoreManager.GrantScore( (int)lPindex, 100L );
				ScoreManager.IncreaseHeat( lPindex );
				return;
			}
			
			if ( lBonus == eBonusType.pcash )
			{
				ScoreManager.mBonusCashCollected[ (int)lPindex ] += 1;
				
				ScoreManager.GrantScore( (int)lPindex, 100L );

				ScoreManager.IncreaseHeat( lPindex );
				ScoreManager.IncreaseHeat( lPindex );
				ScoreManager.IncreaseHeat( lPindex );
				ScoreManager.IncreaseHeat( lPindex );
				ScoreManager.IncreaseHeat( lPindex );
			}
		}
		
		public static void Draw( SpriteBatch spriteBatch )
		{
			// Draws only in the Playing state, and only when there is something to draw, within
			// one texture-sorted alpha-blended batch.
			if ( Game1.GameState != eGameState.Playing )
			{
				return;
			}
			
			if ( CashBonusManager.RenderList.Count > 0 )
			{
				spriteBatch.Begin( SpriteSortMode.Texture, BlendState.AlphaBlend );
				
				Vector2 RenderLocation = Vector2.Zero;
				
				for ( int i = 0; i < CashBonusManager.RenderList.Count; i++ )
				{
					RenderLocation = CashBonusManager.RenderList[ i ].Position;
					// Shifts every object by the world's horizontal offset at draw time, leaving
					// its stored position unchanged.
					RenderLocation.X += World.mrHorizontalOffset;
					
					// Mushi gems and gem5 and gem6 pass 100 where every other pickup passes 255.
					if ( CashBonusManager.RenderList[ i ].mBonusType == eBonusType.mushigem || CashBonusManager.RenderList[ i ].mBonusType == eBonusType.gem5 || CashBonusManager.RenderList[ i ].mBonusType == eBonusType.gem6 )
					{
						CashBonusManager.RenderList[ i ].Sprite.DrawWithAlpha( spriteBatch, RenderLocation, CashBonusManager.RenderList[ i ].mRotation, 0f, 255, 255, 255, 100, 0.48f );
					}
					
					else
					{
						CashBonusManager.RenderList[ i ].Sprite.DrawWithAlpha( spriteBatch, RenderLocation, CashBonusManager.RenderList[ i ].mRotation, 0f, 255, 255, 255, 255, 0.48f );
					}
				}
				
				spriteBatch.End();
			}
		}
	}
}
