using Microsoft.Xna.Framework;

namespace Chronoblast
{
    /// <summary>
    /// Global mutable world state shared by every system; all fields are static, so values persist
    /// across levels unless something resets them.
    /// </summary>
    public static class World
    {
        public static int RANK = 0;
        public static int MAXRANK = 25;
        public static float mrAmountBattleShipHasMoved = 0;
        public static bool mbPauseForBattleship = false;
        public static int BOMBDELAYFRAMES = 0;
        
        //chronoblast holding began calculations
        public static bool mbSuicideState = false;
        public static bool mbKamikazeState = false;
        public static bool mbLastChronoBlastState = false;
        public static bool mbChronoOver = false;
        public static bool mbChronoBlastActive = true;
        public static float mrChronoOverModifier = 1.15f;
        public static float mrChronoBlastCurrent = 1.0f;
        public static float mrChronoBlastModifier = 1.25f;
        public static byte mnChronoBlastAlpha = 1;
        //chronoblast holding ended

        //performance paramaters
        public static int mnPeakProjectiles = 0;
        public static int mnProjectileChokeCounter = 9999;
        public static float mrLastBadFPS = 60.0f;
        public static float mrBadFPSPeak = 60.0f;
        public static float mrTimeStepSlowPeak = 0;
        
        //screenshake calc
        public static Vector2 mScreenShakeOffset = new Vector2(0, 0);
        public static bool mbScreenShake = false;
        
        //scrolling calculations
        public static float mrCumulativeGameTime = 0;
        public static float mrHorizontalOffset = 0;
        public static float mrHorzScrollSpeed = 1.0f;
        public static float mrHorzScrollLimit = 90;
        public static float mrHorzMax = 320;
        /// <summary>
        /// Initialised from mrHorzMax at type load, so changing mrHorzMax later does not move this
        /// bound; -320 by default.
        /// </summary>
        public static float mrHorzMin = -mrHorzMax;
        public static float mrSrollResetRegion = 120;
        public static float mrLastScrollDist = 0;
        public static float mrLastScrollDifference = 0;
        public static float mrGroundSpeed = 0;
        public static bool mbScrollLeft = false;
        public static bool mbScrollRight = false;
        public static bool mbPlayerInLeftRegion = false;
        public static bool mbPlayerInRightRegion = false;
        
        //stasis & positional calcs, bullet break lines in ship normalisation area
        public static float RepulsionTimer = 0;
        public static float RepulsionEffectTimer = 0;
        public static Vector2 RepulsionPoint = Vector2.Zero;
        public static float mrBulletBreakLinePos = -760;
        public static float mrDarkRepulsionTimer = 0;
        public static float mrBrightRepulsionTimer = 0;
        public static float mrDarkBulletLinePos = -760;
        public static float mrBrightBulletLinePos = -760;
        
        public static float StasisCycle = 0;
        public static float StasisFactor = 0;
        public static float StasisFactorMax = 32.0f;
        public static float StasisInEffect = 0;
        public static float StasisInEffectMax = 32.0f;
        public static float StasisChangePerTick = 0.5f;
        
        //game slowdown modes
        public static bool mbGameSlowAssist = true;
        public static bool mbSlowdownEnabled = true;
        
        //forcedslowdown
        public static bool ForcedSlowDown = false; //dont put this in SaveGame
        public static float FSDTimeOut = 0; //dont save this either
        public static float TimeUntilFSD = 0; //probably shouldnt save this
        public static float SlowMoAssist = 1;
        public static float SlowMoTimer = 0;
        public static float AssistDivider = 0; //divide per-second for custom assist
        public static float AssistDivideMax = 0;
        public static float FrameoutTimer = 0;
        //end forcedslowdown
        
        //easy mode
        public static int mnBULLETCOUNT_Easy = 50;
        public static int mnBULLETCOUNT_Hard = 100;
        public static float mrSTASISFACTOR_Easy = 12.0f;
        public static float mrSTASISFACTOR_Hard = 6.0f;
        public static float mrDifficultyAssistStasis = 0;
        //end easy mode
        
        public static bool mbStasisFading = false;
        public static bool mbPaused = false;
        public static bool mbEasyMode = false;
        public static bool mbEventInProgress = false;
        public static bool mbUpgradeScreenActive = false;
        public static bool mbUpgradeInitDone = false;
        public static PlayerIndex mpUpgradePlayer;
        
        public static float mLevelNormalScrollSpeed = 1.5f;
        public static float mScrollSpeed = 0.0f;
        /// <summary>
        /// Built once from mScrollSpeed's initial value of zero; later changes to mScrollSpeed do
        /// not update this vector.
        /// </summary>
        public static Vector2 mScrollDist = new Vector2(0, mScrollSpeed);
        public static float mTotalDistanceScrolled = 0; //distance through level
        public static float mBGDistanceScrolled = 0; //distance through BG (for layering)
        public static float mBossScrollEffect = 12;
        public static float mMaxScrollSpeed = 3;
        public static float mMinScrollSpeed = -1.5f;
        public static float mMaxScrollDistance = 0; //distance at which we stop scrolling
        public static float mMaxReverse = 500; //can go backwards a maximum of X pixels
        public static float mCurrentReverse = 0; //our current 'reverse distance'
        public static bool mbPlayerTryingReverse;
        
        public static int DefaultMaxFrameDelay = 1;         //Maximum number of frames delay we'll apply
        public static int DefaultMinFrameDelay = 1;         //The minimum number we'll apply
        public static int DefaultBulletCountTrigger = 200;  //200+ enemies off screen, we need frame delays
        /// <summary>
        /// Zero means no override is active; ForceFrameDelay sets this along with the bullet
        /// threshold and severity.
        /// </summary>
        public static int OverrideForNumFrames = 0;      //our override blocker, 0 is off
        public static int OverrideForNumBullets = 0;     //override will remain until we drop below this mark
        public static int OverrideForSeverity = 0;       //we will use this (ore its maximum) as our replacement
        public static int MaxFrameDelay = 1;             //Maximum number of frames delay we'll apply
        public static int MinFrameDelay = 1;             //The minimum number we'll apply
        public static int MaintainSettingsForNumFrames = 0;   //will use some paramater to place a buffer
        public static int BulletCountTrigger = 100;         //100+ enemies off screen, we need frame delays
        public static int IgnoreNumFramesDelay = 0;      //if this is > 0, we're mid way through a 'ignore this level of frame delay for X more frames' command
        public static int SeverityCap = 0;               //used with IgnoreNumFramesDelay, we'll allow a certain amount of frame delay

        #region forced frame delay
        public static void Initialize()
        {
            //custom world settings, per-level basis
            
        }
        public static void StartStasis()
        {
            // Starting stasis only sets the cycle to 1; the factor and in-effect values are left
            // for other code to ramp.
            StasisCycle = 1;
        }
        /// <summary>
        /// Stores an override request without validating it; a later call replaces all three
        /// values.
        /// </summary>
        public static void ForceFrameDelay(int numBullets, int forNumFrames, int severity)
        {
            OverrideForNumBullets = numBullets;
            OverrideForNumFrames = forNumFrames;
            OverrideForSeverity = severity;
        }

        /// <summary>
        /// Overwrites the current limits outright; the Default fields are left untouched, so they
        /// remain available for restoring.
        /// </summary>
        public static void SetFrameDelay(int min, int max, int maintainForFrames, int BulletCount)
        {
            MaxFrameDelay = max;
            MinFrameDelay = min;
            MaintainSettingsForNumFrames = maintainForFrames;
            BulletCountTrigger = BulletCount;
        }

        /// <summary>
        /// A frame count of zero leaves the ignore window off, matching the field's "&gt; 0" rule.
        /// </summary>
        public static void IgnoreFrameDelayFor(int frames, int severityCap)
        {
            IgnoreNumFramesDelay = frames;
            SeverityCap = severityCap;
        }
        #endregion
    }
}
