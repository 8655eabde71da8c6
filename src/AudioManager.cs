/*
 * Loads every music track and sound effect through a ContentManager, keeps them in public static
 * fields, and plays them when the game asks. Most effects sit in fixed-size banks of
 * SoundEffectInstance that InitSoundBank fills round-robin from a list of clips, and
 * PlayFromSoundBank plays a random slot of a bank. Two looped instances keep running at zero
 * volume; PlayLoopedSound raises one and arms a short timer, and Update counts that timer down and
 * then fades or cuts the sound. Music goes through MediaPlayer, chosen by Config.CurrentLevel,
 * while Update runs the BGM fade and a level 5 boss music restart. LoadContent must finish,
 * directly or on the thread ParallelLoad starts, before any play method is called, and mGame must
 * be set before ParallelLoad or Update.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using System.Threading;

namespace Chronoblast
{
    /// <summary>
    /// Everything you need to know about audio is here.
    /// Hurry up and get out of here already!
    /// </summary>
    public static class AudioManager
    {
        #region Global Variables

        /// <summary>
        /// Thread started by ParallelLoad to run LoadContent; the end of LoadContent sets it back
        /// to null, and so does KickLoadContent.
        /// </summary>
        public static Thread mLoadingThread;

        /// <summary>
        /// Becomes true only after the last song in LoadContent has loaded; if any Load call throws
        /// first, it stays false.
        /// </summary>
        public static bool mbAudio_is_loaded = false;

        /// <summary>
        /// Must be assigned before ParallelLoad, because the loading thread reads mGame.Content,
        /// and before Update, which reads mGame.mLoadScreen.
        /// </summary>
        public static Game1 mGame;

        /// <summary>
        /// Loaded first in LoadContent and started at once, so it plays while the rest of the audio
        /// loads.
        /// </summary>
        public static Song MenuSelectMusic;
        /// <summary>
        /// bossMusic1 serves levels 1 to 4 in PlayBossMusic and is also the song Update restarts on
        /// level 5; bossMusic2 serves level 5 and PlayTrueLastBossMusic.
        /// </summary>
        public static Song bgMusic1, bossMusic1;
        public static Song bgMusic2, bossMusic2;
        public static Song bgMusic3;
        public static Song bgMusic4;
        public static Song bgMusic5;
        public static Song bgDodonpastiche;
        public static Song score_screen_music;
        /// <summary>
        /// Played only by PlayFinalAttackMusic.
        /// </summary>
        public static Song final_attack;

        /// <summary>
        /// Its one clip fills both slots of Laser_Startup_Sound.
        /// </summary>
        public static SoundEffect Laser_Startup;
        public static SoundEffect Laser1, Laser2, Laser3, Laser4;
        public static List<SoundEffectInstance> availableSFX = new List<SoundEffectInstance>();

        //tank boss sound effects
        public static SoundEffect TankBoss_BulletBarrage;
        /// <summary>
        /// Loaded by LoadTankBoss, which also gives each of these four effects a single instance
        /// below.
        /// </summary>
        public static SoundEffect TankBoss_DefenseMatrix;
        public static SoundEffect TankBoss_DestroyComply;
        public static SoundEffect TankBoss_MajorDamage;

        //tank boss sound instances
        public static SoundEffectInstance sfx_Tank_Bullet;
        /// <summary>
        /// Each effect has just one instance, so only one copy of each can sound at a time.
        /// </summary>
        public static SoundEffectInstance sfx_Tank_Defense;
        public static SoundEffectInstance sfx_Tank_Destroy;
        public static SoundEffectInstance sfx_Tank_Damage;

        //Menu Navigation SFX Banks
        public static SoundEffect menuselect;
        /// <summary>
        /// Fills every slot of the Menu_Confirm bank.
        /// </summary>
        public static SoundEffect menuconfirm;

        //Weapon Fire
        public static SoundEffect Gattling;

        //Akane Fight Voice Bank
        public static SoundEffect akfight_0;
        /// <summary>
        /// Loaded by InitAkaneFighting; the asset named fight6 becomes akfight_0, and fight1 to
        /// fight5 become akfight_1 to akfight_5.
        /// </summary>
        public static SoundEffect akfight_1;
        public static SoundEffect akfight_2;
        public static SoundEffect akfight_3;
        public static SoundEffect akfight_4;
        public static SoundEffect akfight_5;

        //explosions
        public static SoundEffect exp_0;
        /// <summary>
        /// Loaded in order by InitExplosions and handed to InitSoundBank as one list for the
        /// Explosions bank.
        /// </summary>
        public static SoundEffect exp_1;
        public static SoundEffect exp_2;
        public static SoundEffect exp_3;
        public static SoundEffect exp_4;
        public static SoundEffect exp_5;
        public static SoundEffect exp_6;
        public static SoundEffect exp_7;
        public static SoundEffect exp_8;
        public static SoundEffect exp_9;
        public static SoundEffect exp_10;

        //looped SFX banks
        public static SoundEffect plrLaser;
        /// <summary>
        /// Both looped effects become the two LoopBank instances in InitLoopedBank; they are not
        /// played through banks.
        /// </summary>
        public static SoundEffect plrShot;

        //missile system
        public static SoundEffect missileLock;
        /// <summary>
        /// Each of these three clips fills every slot of its eight-voice bank.
        /// </summary>
        public static SoundEffect missileFire;
        public static SoundEffect missileExpl;

        //Stasis SFX Bank
        public static SoundEffect stasisDeploy;

        //Seraphim Death Laughter
        public static SoundEffect seraphimLaugh1;
        /// <summary>
        /// Both clips are loaded into the two-slot SeraphimLaugh bank, one clip per slot.
        /// </summary>
        public static SoundEffect seraphimLaugh2;

        //Main Announcer Effects
        public static SoundEffect announce_GetReady;
        /// <summary>
        /// Loaded by the InitAnnounce methods, each into a one-slot bank.
        /// </summary>
        public static SoundEffect announce_SelectForce;
        public static SoundEffect announce_GameOver;
        public static SoundEffect announce_BossAppr;
        public static SoundEffect announce_HyperEngage;
        public static SoundEffect announce_HyperWarning;
        public static SoundEffect announce_Continue;
        public static SoundEffect announce_Hyper10;
        public static SoundEffect announce_Hyper9;
        public static SoundEffect announce_Hyper8;
        public static SoundEffect announce_Hyper7;
        public static SoundEffect announce_Hyper6;
        public static SoundEffect announce_Hyper5;
        public static SoundEffect announce_Hyper4;
        public static SoundEffect announce_Hyper3;
        public static SoundEffect announce_Hyper2;
        public static SoundEffect announce_Hyper1;
        public static SoundEffect announce_HyperOver;
        /// <summary>
        /// The hyper countdown lines each get one instance, created in LoadHyperAnnouncer.
        /// </summary>
        public static SoundEffectInstance sfx_announce_HyperEngage;
        public static SoundEffectInstance sfx_announce_HyperWarning;
        public static SoundEffectInstance sfx_announce_Continue;
        public static SoundEffectInstance sfx_announce_Hyper10;
        public static SoundEffectInstance sfx_announce_Hyper9;
        public static SoundEffectInstance sfx_announce_Hyper8;
        public static SoundEffectInstance sfx_announce_Hyper7;
        public static SoundEffectInstance sfx_announce_Hyper6;
        public static SoundEffectInstance sfx_announce_Hyper5;
        public static SoundEffectInstance sfx_announce_Hyper4;
        public static SoundEffectInstance sfx_announce_Hyper3;
        public static SoundEffectInstance sfx_announce_Hyper2;
        public static SoundEffectInstance sfx_announce_Hyper1;
        public static SoundEffectInstance sfx_announce_HyperOver;

        //Grace SFX Banks
        public static SoundEffect grace_Death01;
        /// <summary>
        /// The four death clips are passed as one list to InitSoundBank for character_Grace_Death.
        /// </summary>
        public static SoundEffect grace_Death02;
        public static SoundEffect grace_Death03;
        public static SoundEffect grace_Death04;
        public static SoundEffect grace_Deploy01;
        public static SoundEffect grace_EnergyMax;
        public static SoundEffect grace_Hyper;

        //Sacha SFX Banks
        public static SoundEffect sacha_Deploy01;
        public static SoundEffect sacha_Deploy02;
        public static SoundEffect sacha_Death01;
        public static SoundEffect sacha_EnergyMax;
        public static SoundEffect sacha_Hyper;

        //Akane SFX Banks
        public static SoundEffect akane_Deploy01;
        public static SoundEffect akane_Deploy02;
        public static SoundEffect akane_Deflect;
        public static SoundEffect akane_Death01;
        public static SoundEffect akane_Death02;
        public static SoundEffect akane_EnergyMax;
        public static SoundEffect akane_Hyper;

        //Valeria SFX Banks
        public static SoundEffect valeria_Deploy01;
        public static SoundEffect valeria_Deploy02;
        public static SoundEffect valeria_Death01;
        public static SoundEffect valeria_Death02;
        public static SoundEffect valeria_EnergyMax;
        public static SoundEffect valeria_Hyper;

        /// <summary>
        /// Shared by PlayFromSoundBank, to choose a slot, and PlayLoopedSound, to choose a pitch.
        /// </summary>
        public static Random rnd = new Random();

        //Pickups
        public static SoundEffect pickup_grade1;
        /// <summary>
        /// Each grade clip fills its own four-slot bank in InitPickups.
        /// </summary>
        public static SoundEffect pickup_grade2;
        public static SoundEffect pickup_grade3;

        //Rank up 
        public static SoundEffect mRankUp;
        /// <summary>
        /// Created in LoadContent from the "Sounds/laser_blast" asset.
        /// </summary>
        public static SoundEffectInstance mRankUpInstance;

        //Bomb
        public static SoundEffect mBomb;
        /// <summary>
        /// Single instance of the bomb sound, created right after the clip loads in LoadContent.
        /// </summary>
        public static SoundEffectInstance mBombSound;

        //Announcer voice
        public static SoundEffect mPickup_Bomb;
        public static SoundEffect mPickup_Super;
        public static SoundEffect mPickup_Powerup;

        public static SoundEffect mChronoblastShouty;

        /// <summary>
        /// One instance per pickup line; PlaySound calls Play on these directly, so they stay null,
        /// and those calls fail, until InitAnnouncerPickups has run.
        /// </summary>
        public static SoundEffectInstance msfxPickup_Bomb;
        public static SoundEffectInstance msfxPickup_Super;
        public static SoundEffectInstance msfxPickup_Powerup;
        public static SoundEffectInstance msfxChronoblastShouty;

        public static SoundEffect ExtendObtained;
        /// <summary>
        /// Played once during LoadContent, straight after it is created.
        /// </summary>
        public static SoundEffectInstance sfx_ExtendObtained;

        public static SoundEffect PauseSound;
        /// <summary>
        /// Its volume is set to full when created.
        /// </summary>
        public static SoundEffectInstance sfx_Pause;

        #endregion

        #region Initialization

        public static void Initialize()
        {

        }

        #endregion

        #region Load Methods

        /// <summary>
        /// Loads the four tank boss clips and creates one instance per clip; it runs during
        /// LoadContent after the announcer banks.
        /// </summary>
        public static void LoadTankBoss(ContentManager content)
        {
            TankBoss_BulletBarrage = content.Load<SoundEffect>("Sounds\\tankboss\\bulletbarrage");
            TankBoss_DefenseMatrix = content.Load<SoundEffect>("Sounds\\tankboss\\defmatrix");
            TankBoss_DestroyComply = content.Load<SoundEffect>("Sounds\\tankboss\\destroycomply");
            TankBoss_MajorDamage = content.Load<SoundEffect>("Sounds\\tankboss\\bulletbarrage");

            sfx_Tank_Bullet = TankBoss_BulletBarrage.CreateInstance();
            sfx_Tank_Damage = TankBoss_MajorDamage.CreateInstance();
            sfx_Tank_Defense = TankBoss_DefenseMatrix.CreateInstance();
            sfx_Tank_Destroy = TankBoss_DestroyComply.CreateInstance();
        }

        /// <summary>
        /// Loads the fourteen hyper announcer clips (engage, warning, continue, the countdown from
        /// 10 to 1, and over) and creates one instance for each.
        /// </summary>
        public static void LoadHyperAnnouncer(ContentManager content)
        {
            announce_HyperEngage = content.Load<SoundEffect>("Sounds\\announcer\\engage");
            announce_HyperWarning = content.Load<SoundEffect>("Sounds\\announcer\\warning");
            announce_Continue = content.Load<SoundEffect>("Sounds\\announcer\\continueannounce");
            announce_Hyper10 = content.Load<SoundEffect>("Sounds\\announcer\\10");
            announce_Hyper9 = content.Load<SoundEffect>("Sounds\\announcer\\9");
            announce_Hyper8 = content.Load<SoundEffect>("Sounds\\announcer\\8");
            announce_Hyper7 = content.Load<SoundEffect>("Sounds\\announcer\\7");
            announce_Hyper6 = content.Load<SoundEffect>("Sounds\\announcer\\6");
            announce_Hyper5 = content.Load<SoundEffect>("Sounds\\announcer\\5");
            announce_Hyper4 = content.Load<SoundEffect>("Sounds\\announcer\\4");
            announce_Hyper3 = content.Load<SoundEffect>("Sounds\\announcer\\3");
            announce_Hyper2 = content.Load<SoundEffect>("Sounds\\announcer\\2");
            announce_Hyper1 = content.Load<SoundEffect>("Sounds\\announcer\\1");
            announce_HyperOver = content.Load<SoundEffect>("Sounds\\announcer\\Over");

            sfx_announce_HyperEngage = announce_HyperEngage.CreateInstance();
            sfx_announce_HyperOver = announce_HyperOver.CreateInstance();
            sfx_announce_Continue = announce_Continue.CreateInstance();
            sfx_announce_Hyper10 = announce_Hyper10.CreateInstance();
            sfx_announce_Hyper9 = announce_Hyper9.CreateInstance();
            sfx_announce_Hyper8 = announce_Hyper8.CreateInstance();
            sfx_announce_Hyper7 = announce_Hyper7.CreateInstance();
            sfx_announce_Hyper6 = announce_Hyper6.CreateInstance();
            sfx_announce_Hyper5 = announce_Hyper5.CreateInstance();
            sfx_announce_Hyper4 = announce_Hyper4.CreateInstance();
            sfx_announce_Hyper3 = announce_Hyper3.CreateInstance();
            sfx_announce_Hyper2 = announce_Hyper2.CreateInstance();
            sfx_announce_Hyper1 = announce_Hyper1.CreateInstance();
            sfx_announce_HyperWarning = announce_HyperWarning.CreateInstance();

        }

        /// <summary>
        /// Maps a SoundType to a bank and a volume and plays one random slot. Values with no case
        /// return without a sound. Explosions pass true as the last argument, so a slot that is
        /// still sounding is not stopped first. Every other bank case passes false, so a playing
        /// slot is stopped and restarted at the new volume.
        /// </summary>
        public static void PlaySound(SoundType mSound)
        {
            switch (mSound)
            {
                default:
                    return;

                case SoundType.Gattling:
                        // GattlingGun has two slots of the same clip, so two rapid calls can
                        // overlap if each picks a different slot.
                        PlayFromSoundBank(GattlingGun, 0.45f, false);
                        return;

                case SoundType.Swoosh:
                        PlayFromSoundBank(Pickups, 0.1f, false);
                    return;

                case SoundType.Explosion:
                        PlayFromSoundBank(Explosions, 0.45f, true);
                    return;

                case SoundType.Stasis:
                        PlayFromSoundBank(StasisDeploy, 0.1f, false);
                    return;

                case SoundType.SeraphimLaugh:
                        PlayFromSoundBank(Menu_Confirm, 1.0f, false);
                    return;

                case SoundType.PlayerLaser:
                        // Keeps loop 0 at 0.75 volume for 0.1 seconds; the caller has to call
                        // again within that time to keep it audible, and after that Update fades
                        // it by 0.05 each frame.
                        PlayLoopedSound(0, 0.1, 0.75f, false);
                        return;

                case SoundType.PlayerShot:
                        // Loop 1 was given a fade of 0, so once its 0.1 second timer runs out
                        // Update silences it at once; each call also picks a new random pitch.
                        PlayLoopedSound(1, 0.1, 1.0f, true);
                    return;

                case SoundType.MissileLock:
                        PlayFromSoundBank(MissileLockons, 0.25f, false);
                    return;

                case SoundType.MissileFire:
                        PlayFromSoundBank(MissileFire, 0.1f, false);
                    return;

                case SoundType.MissileExpl:
                        PlayFromSoundBank(MissileExpl, 0.1f, false);
                    return;

                case SoundType.AnnounceGetReady:
                        PlayFromSoundBank(AnnouncerBank_GetReady, 1.0f, false);
                    return;

                case SoundType.AnnounceSelectForce:
                        PlayFromSoundBank(AnnouncerBank_SelectForce, 1.0f, false);
                    return;

                case SoundType.AnnounceBossAppr:
                        PlayFromSoundBank(AnnounceBank_BossAppr, 1.0f, false);
                    return;

                case SoundType.AnnounceGameOver:
                        PlayFromSoundBank(AnnounceBank_GameOver, 1.0f, false);
                    return;

                case SoundType.charGrace_Death:
                        PlayFromSoundBank(character_Grace_Death, 1.0f, false);
                    return;

                case SoundType.charGrace_Deploy:
                        PlayFromSoundBank(character_Grace_Deploy, 1.0f, false);
                    return;

                case SoundType.charSacha_Deploy:
                        PlayFromSoundBank(character_Sacha_Deploy, 1.0f, false);
                    return;

                case SoundType.charGrace_EnergyMax:
                        PlayFromSoundBank(character_Grace_EnergyMax, 1.0f, false);
                    return;

                case SoundType.menuswitch:
                        PlayFromSoundBank(Menu_Select, 0.1f, false);
                    return;

                case SoundType.menuconfirm:
                        PlayFromSoundBank(Menu_Confirm, 0.1f, false);
                    return;

                case SoundType.laserstart:
                        PlayFromSoundBank(Laser_Startup_Sound, 0.75f, false);
                    return;

                case SoundType.pickup:
                        PlayFromSoundBank(Pickups, 0.1f, false);
                    return;

                case SoundType.akfight:
                    PlayFromSoundBank(character_Akane_Fights, 0.8f, false);
                    return;

                case SoundType.pickup_grade1:
                    PlayFromSoundBank(PickupGrade1, 0.1f, false);
                    return;

                case SoundType.pickup_grade2:
                    PlayFromSoundBank(PickupGrade2, 0.1f, false);
                    return;

                case SoundType.pickup_grade3:
                    PlayFromSoundBank(PickupGrade3, 0.1f, false);
                    return;

                // These four cases play one instance directly and skip the random bank pick, so a
                // repeat call while the line is playing cannot start a second copy.
                case SoundType.pickup_bomb:
                    msfxPickup_Bomb.Play();
                    return;

                case SoundType.pickup_powerup:
                    msfxPickup_Powerup.Play();
                    return;

                case SoundType.pickup_super:
                    msfxPickup_Super.Play();
                    return;

                case SoundType.chronoblastshouty:
                    msfxChronoblastShouty.Play();
                    return;

            }
        }

        /// <summary>
        /// Starts KickLoadContent on a new thread and returns at once; the thread loads from
        /// mGame.Content, and callers learn it has finished when mbAudio_is_loaded turns true.
        /// </summary>
        public static void ParallelLoad(ContentManager content)
        {
            mLoadingThread = new Thread(KickLoadContent);
            mLoadingThread.Start();
        }

        /// <summary>
        /// Thread body: runs the full load, then sets the same two fields that LoadContent itself
        /// sets at its end.
        /// </summary>
        static void KickLoadContent()
        {
            LoadContent(mGame.Content);
            mbAudio_is_loaded = true;
            mLoadingThread = null;
        }

        public static void PreLoadMenuSelect(ContentManager content)
        {
            
        }

        /// <summary>
        /// Name of the loading stage now in progress; LoadContent writes it before each group, so
        /// after a failed load it names the group that was loading.
        /// </summary>
        public static string internalLoadText = "";

        /// <summary>
        /// Loads all audio in a fixed order: menu music first, which is started at once, then
        /// single instances, the banks, the looped pair and finally every level song. Banks are
        /// arrays already sized by their field initializers, and each Init call is given that
        /// array's Length as its voice count, so no bank is filled past its end. Sets
        /// mbAudio_is_loaded and clears mLoadingThread on success.
        /// </summary>
        public static void LoadContent(ContentManager content)
        {
            //set default SFX volume level
            SoundEffect.MasterVolume = 1.0f;

            //set default BGM volume level
            MediaPlayer.Volume = 0.5f;

            // Set before each Load so the stage name matches the asset being read.
            internalLoadText = "menumusic";
            //Load menu music
            MenuSelectMusic = content.Load<Song>("Music/menu");
            // Plays the menu song with whatever IsRepeating setting MediaPlayer has at that
            // moment.
            MediaPlayer.Play(MenuSelectMusic);

            internalLoadText = "bomb";
            //Load Bomb Sounds
            mBomb = content.Load<SoundEffect>("Sounds/bomb3");
            mBombSound = mBomb.CreateInstance();

            internalLoadText = "extend";
            //extend
            //Loaded here because it needs to be available instantly for the Player Lives announcer intro step.
            ExtendObtained = content.Load<SoundEffect>("Sounds\\announcer\\extend");
            sfx_ExtendObtained = ExtendObtained.CreateInstance();
            // Played as soon as it exists, while the later groups are still loading.
            sfx_ExtendObtained.Play();

            internalLoadText = "rankup";
            //Rank-up chime
            mRankUp = content.Load<SoundEffect>("Sounds/laser_blast");
            mRankUpInstance = mRankUp.CreateInstance();

            internalLoadText = "pause";
            PauseSound = content.Load<SoundEffect>("Sounds/announcer/pause1");
            sfx_Pause = PauseSound.CreateInstance();
            sfx_Pause.Volume = 1.0f;

            //one time, or sporadic sounds that can be loaded once but might fire off
            //at many moments in the game.
            internalLoadText = "Gattling";
            // Passing the bank's own Length fills every slot; a larger count would make
            // InitSoundBank write past the array.
            InitGattling(content, GattlingGun, GattlingGun.Length);

            internalLoadText = "rankupsound";

            internalLoadText = "MissLock";
            InitMissileLock(content, MissileLockons, MissileLockons.Length);

            internalLoadText = "MissFire";
            InitMissileFire(content, MissileFire, MissileFire.Length);

            internalLoadText = "MissExpl";
            InitMissileExpl(content, MissileExpl, MissileExpl.Length);

            internalLoadText = "Explos";
            InitExplosions(content, Explosions, Explosions.Length);

            internalLoadText = "Stasis";
            InitStasis(content, StasisDeploy, StasisDeploy.Length);

            internalLoadText = "Seraph";
            InitSeraphim(content, SeraphimLaugh, SeraphimLaugh.Length);

            internalLoadText = "Pickups";
            InitAnnouncerPickups(content);

            // Four voices matches the four slots of each PickupGrade array that InitPickups fills.
            InitPickups(content, 4);

            internalLoadText = "MenuSelect";
            InitMenuSelect(content, Menu_Select, Menu_Select.Length);

            internalLoadText = "MenuConf";
            InitMenuConfirm(content, Menu_Confirm, Menu_Confirm.Length);

            internalLoadText = "AnnounceGR";
            InitAnnounceGetReady(content, AnnouncerBank_GetReady, AnnouncerBank_GetReady.Length);

            internalLoadText = "AnnounceSF";
            InitAnnounceSelectForce(content, AnnouncerBank_SelectForce, AnnouncerBank_SelectForce.Length);

            internalLoadText = "AnnounceGO";
            InitAnnounceGameOver(content, AnnounceBank_GameOver, AnnounceBank_GameOver.Length);

            internalLoadText = "AnnounceBA";
            InitAnnounceBossAppr(content, AnnounceBank_BossAppr, AnnounceBank_BossAppr.Length);

            internalLoadText = "TankBoss";
            LoadTankBoss(content);

            internalLoadText = "HyperAnnounce";
            LoadHyperAnnouncer(content);

            internalLoadText = "Grace";
            InitGraceHyper(content, character_Grace_Hyper, character_Grace_Hyper.Length);
            InitGraceDeaths(content, character_Grace_Death, character_Grace_Death.Length);
            InitGraceDeploy(content, character_Grace_Deploy, character_Grace_Deploy.Length);
            InitGraceEnergyMax(content, character_Grace_EnergyMax, character_Grace_EnergyMax.Length);

            internalLoadText = "Sacha";
            InitSachaHyper(content, character_Sacha_Hyper, character_Sacha_Hyper.Length);
            InitSachaDeploy(content, character_Sacha_Deploy, character_Sacha_Deploy.Length);
            InitSachaDeaths(content, character_Sacha_Death, character_Sacha_Death.Length);
            InitSachaEnergyMax(content, character_Sacha_EnergyMax, character_Sacha_EnergyMax.Length);

            internalLoadText = "Val";
            InitValHyper(content, character_Valeria_Hyper, character_Valeria_Hyper.Length);
            InitValEnergyMax(content, character_Valeria_EnergyMax, character_Valeria_EnergyMax.Length);
            InitValeriaDeploy(content, character_Valeria_Deploy, character_Valeria_Deploy.Length);
            InitValeriaDeaths(content, character_Valeria_Death, character_Valeria_Death.Length);

            internalLoadText = "Akane";
            InitAkaneHyper(content, character_Akane_Hyper, character_Akane_Hyper.Length);
            InitAkaneDeploy(content, character_Akane_Deploy, character_Akane_Deploy.Length);
            InitAkaneDeflect(content, character_Akane_Deflect, character_Akane_Deflect.Length);
            InitAkaneDeaths(content, character_Akane_Death, character_Akane_Death.Length);
            InitAkaneEnergyMax(content, character_Akane_EnergyMax, character_Akane_EnergyMax.Length);
            InitAkaneFighting(content, character_Akane_Fights, character_Akane_Fights.Length);

            internalLoadText = "Laser";
            // The literal 2 equals the length of Laser_Startup_Sound; InitSoundBank would throw if
            // it were larger.
            InitLaserStart(content, Laser_Startup_Sound, 2);

            internalLoadText = "LoopedBanks";
            // From here on both looped instances are playing, silent, until PlayLoopedSound raises
            // their volume.
            InitLoopedBank(content);

            //Load background music
            internalLoadText = "Music";
            // Songs are only loaded here; StartBGM, PlayBossMusic and the other Play methods pick
            // among them later.
            bgMusic1 = content.Load<Song>("Music/level1");
            bgMusic2 = content.Load<Song>("Music/tim_level2");
            bgMusic3 = content.Load<Song>("Music/spacelevel");
            bgMusic4 = content.Load<Song>("Music/waterworld");
            bgMusic5 = content.Load<Song>("Music/level5");
            bossMusic2 = content.Load<Song>("Music/True_Final_Boss");
            bossMusic1 = content.Load<Song>("Music/Boss_");
            final_attack = content.Load<Song>("Music/FinalAttack");
            bgDodonpastiche = content.Load<Song>("Music/DoDonPastiche");
            score_screen_music = content.Load<Song>("Music/score_screen");

            // Reached only when every Load above has succeeded.
            mbAudio_is_loaded = true;
            mLoadingThread = null;
        }

        /// <summary>
        /// Loads the four announcer pickup clips and gives each one instance at full volume;
        /// PlaySound plays these instances directly.
        /// </summary>
        public static void InitAnnouncerPickups(ContentManager content)
        {
            //Load the pickup messages and instances
            mPickup_Bomb = content.Load<SoundEffect>("Sounds/announcer/bombacquired");
            mPickup_Super = content.Load<SoundEffect>("Sounds/announcer/superup");
            mPickup_Powerup = content.Load<SoundEffect>("Sounds/announcer/powerup");
            mChronoblastShouty = content.Load<SoundEffect>("Sounds/announcer/chronoblast_shouty");
            msfxChronoblastShouty = mChronoblastShouty.CreateInstance();
            msfxPickup_Bomb = mPickup_Bomb.CreateInstance();
            msfxPickup_Super = mPickup_Super.CreateInstance();
            msfxPickup_Powerup = mPickup_Powerup.CreateInstance();
            //set volume levels


            msfxChronoblastShouty.Volume = 1.0f;
            msfxPickup_Bomb.Volume = 1.0f;
            msfxPickup_Super.Volume = 1.0f;
            msfxPickup_Powerup.Volume = 1.0f;
        }


        /// <summary>
        /// Loads killstreak1 through killstreak12 into the twelve-slot arrays, one instance per
        /// clip. LoadContent does not call it, so it must run before PlayKillStreak.
        /// </summary>
        public static void InitKillStreaks(ContentManager content)
        {
            for (int i = 0; i < killstreaks.Length; i++)
            {
                killstreaks[i] = content.Load<SoundEffect>("Sounds/killstreak/killstreak" + (i + 1));
                KillStreaksBank[i] = killstreaks[i].CreateInstance();
            }
        }

        /// <summary>
        /// Plays at full volume and clears any BGM fade in progress; IsRepeating is left as the
        /// previous song set it.
        /// </summary>
        public static void PlayFinalAttackMusic()
        {
            tgtMusicVolume = 1.0f;
            mbFadeOutBGM = false;
            MediaPlayer.Volume = tgtMusicVolume;
            MediaPlayer.Play(final_attack);
        }

        /// <summary>
        /// Turns repeat on before playing, so the menu song loops at a quarter volume.
        /// </summary>
        public static void PlayMenuMusic()
        {
            tgtMusicVolume = 0.25f;
            mbFadeOutBGM = false;
            MediaPlayer.Volume = tgtMusicVolume;
            if (!MediaPlayer.IsRepeating)
            {
                MediaPlayer.IsRepeating = true;
            }
            MediaPlayer.Play(MenuSelectMusic);
        }

        /// <summary>
        /// Pauses the current song instead of lowering it; GoLoud resumes from the same spot.
        /// </summary>
        public static void GoQuiet()
        {
            MediaPlayer.Pause();
        }

        public static void GoLoud()
        {
            MediaPlayer.Resume();
        }

        /// <summary>
        /// Same steps as PlayMenuMusic but plays bgDodonpastiche, and sets IsRepeating without
        /// checking it first.
        /// </summary>
        public static void PlayDDP()
        {
            tgtMusicVolume = 0.25f;
            mbFadeOutBGM = false;
            MediaPlayer.Volume = tgtMusicVolume;
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(bgDodonpastiche);
        }

        /// <summary>
        /// Only stops MediaPlayer; it starts no song.
        /// </summary>
        public static void PlayMainMenuMusic()
        {
            MediaPlayer.Stop();
        }

        /// <summary>
        /// Chooses the level song from Config.CurrentLevel at full volume with repeat on. Demo mode
        /// stops music and returns. A level outside 1 to 5 returns after the volume and repeat
        /// changes, leaving the current song playing.
        /// </summary>
        public static void StartBGM()
        {
            if (Config.DemoMode)
            {
                MediaPlayer.Stop();
                return;
            }

            tgtMusicVolume = 1.0f;
            mbFadeOutBGM = false;
            MediaPlayer.Volume = tgtMusicVolume;
            if (!MediaPlayer.IsRepeating)
            {
                MediaPlayer.IsRepeating = true;
            }
            switch (Config.CurrentLevel)
            {
                default:
                    return;
                case 1:
                    MediaPlayer.Play(bgMusic1);
                    break;

                case 2:
                    MediaPlayer.Play(bgMusic2);
                    break;

                case 3:
                    MediaPlayer.Play(bgMusic3);
                    break;

                case 4:
                    MediaPlayer.Play(bgMusic4);
                    break;

                case 5:
                    MediaPlayer.Play(bgMusic5);
                    // Set after Play, so the level 5 song plays once; when it ends MediaPlayer
                    // stops, which the level 5 check in Update can then act on.
                    MediaPlayer.IsRepeating = false;
                    
                    break;
            }
        }

        public static void StopBGM()
        {
            MediaPlayer.Stop();
        }

        /// <summary>
        /// Plays bossMusic1 for levels 1 to 4 and bossMusic2 for level 5; any other level keeps the
        /// current song, at full volume.
        /// </summary>
        public static void PlayBossMusic()
        {
            if (Config.DemoMode)
            {
                MediaPlayer.Stop();
                return;
            }

            tgtMusicVolume = 1.0f;
            mbFadeOutBGM = false;
            MediaPlayer.Volume = tgtMusicVolume;
            switch (Config.CurrentLevel)
            {
                case 1:
                    MediaPlayer.Play(bossMusic1);
                    break;

                case 2:
                    MediaPlayer.Play(bossMusic1);
                    break;

                case 3:
                    MediaPlayer.Play(bossMusic1);
                    break;

                case 4:
                    MediaPlayer.Play(bossMusic1);
                    break;

                case 5:
                    MediaPlayer.Play(bossMusic2);
                    break;
            }

            // Set after Play is called, so the chosen song still repeats.
            if (!MediaPlayer.IsRepeating)
            {
                MediaPlayer.IsRepeating = true;
            }
        }

        /// <summary>
        /// Plays bossMusic2 at full volume, looping, whatever the current level is.
        /// </summary>
        public static void PlayTrueLastBossMusic()
        {
            tgtMusicVolume = 1.0f;
            mbFadeOutBGM = false;
            MediaPlayer.Volume = tgtMusicVolume;
            if (!MediaPlayer.IsRepeating)
            {
                MediaPlayer.IsRepeating = true;
            }
            MediaPlayer.Play(bossMusic2);
        }

        /// <summary>
        /// Loop index 0 is the laser with a fade of 0.05 per frame, and index 1 is the shot, whose
        /// fade of 0 means an instant cut; both indices must stay below NumLoopedSounds.
        /// </summary>
        public static void InitLoopedBank(ContentManager content)
        {
            //player laser
            plrLaser = content.Load<SoundEffect>("Sounds/Gun/plrgun_loop");
            AddSoundToLoopBank(0, 0.05f, plrLaser);

            //player shotgun
            plrShot = content.Load<SoundEffect>("Sounds/Gun/plrshot");
            AddSoundToLoopBank(1, 0.0f, plrShot);
        }

        /// <summary>
        /// Creates a looping instance and starts it at zero volume, so turning the sound on later
        /// needs only a volume change and no restart. Fade amounts above 0 make Update fade the
        /// sound out, while 0 makes it cut off at once.
        /// </summary>
        public static void AddSoundToLoopBank(int soundIndex, float lFade, SoundEffect mSound)
        {
            LoopBankFadeAmount[soundIndex] = lFade;

            LoopBank[soundIndex] = mSound.CreateInstance();
            LoopBank[soundIndex].IsLooped = true;
            LoopBank[soundIndex].Volume = 0;
            LoopBank[soundIndex].Play();
        }

        #endregion

        #region Load Sound Banks

        /// <summary>
        /// Eight and sixteen slots of one clip each let a menu sound overlap with earlier presses
        /// that are still playing.
        /// </summary>
        public static SoundEffectInstance[] Menu_Select = new SoundEffectInstance[8];
        public static SoundEffectInstance[] Menu_Confirm = new SoundEffectInstance[16];

        public static void InitMenuSelect(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            menuselect = content.Load<SoundEffect>("Sounds/menu/select");
            sfx.Add(menuselect);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static void InitMenuConfirm(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            menuconfirm = content.Load<SoundEffect>("Sounds/menu/confirm");
            sfx.Add(menuconfirm);

            InitSoundBank(soundBank, sfx, voices);
        }

        /// <summary>
        /// One-slot bank, so PlayFromSoundBank always picks slot 0 and restarts that line if it is
        /// still playing.
        /// </summary>
        public static SoundEffectInstance[] AnnouncerBank_GetReady = new SoundEffectInstance[1];

        /// <summary>
        /// Each InitAnnounce method loads one clip, and InitSoundBank copies it into every slot it
        /// is asked to fill.
        /// </summary>
        public static void InitAnnounceGameOver(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            announce_GameOver = content.Load<SoundEffect>("Sounds/announcer/gameover");
            sfx.Add(announce_GameOver);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static SoundEffectInstance[] AnnouncerBank_SelectForce = new SoundEffectInstance[1];

        public static void InitAnnounceGetReady(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            announce_GetReady = content.Load<SoundEffect>("Sounds/announcer/getready");
            sfx.Add(announce_GetReady);

            InitSoundBank(soundBank, sfx, voices);
        }


        public static SoundEffectInstance[] AnnounceBank_GameOver = new SoundEffectInstance[1];

        public static void InitAnnounceSelectForce(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            announce_SelectForce = content.Load<SoundEffect>("Sounds/announcer/selectforce");
            sfx.Add(announce_SelectForce);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static SoundEffectInstance[] AnnounceBank_BossAppr = new SoundEffectInstance[1];

        public static void InitAnnounceBossAppr(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            announce_BossAppr = content.Load<SoundEffect>("Sounds/announcer/enemyapproach");
            sfx.Add(announce_BossAppr);

            InitSoundBank(soundBank, sfx, voices);
        }

        //-------------Per-Character SFX Banks---------------------

        public static SoundEffectInstance[] GattlingGun = new SoundEffectInstance[2];

        /// <summary>
        /// One clip spread over GattlingGun's two slots.
        /// </summary>
        public static void InitGattling(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            Gattling = content.Load<SoundEffect>("Sounds/gattling");
            sfx.Add(Gattling);

            InitSoundBank(soundBank, sfx, voices);
        }
        //********************GRACE SOUNDBANKS*************************

        public static SoundEffectInstance[] character_Grace_Hyper = new SoundEffectInstance[1];

        /// <summary>
        /// Four clips go into the bank in order; InitSoundBank fills only as many slots as the
        /// voices argument asks for, taking clips from the start of the list.
        /// </summary>
        public static void InitGraceDeaths(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            grace_Death01 = content.Load<SoundEffect>("Sounds/charGrace/grace_death01");
            sfx.Add(grace_Death01);

            grace_Death02 = content.Load<SoundEffect>("Sounds/charGrace/grace_death02");
            sfx.Add(grace_Death02);

            grace_Death03 = content.Load<SoundEffect>("Sounds/charGrace/grace_death03");
            sfx.Add(grace_Death03);

            grace_Death04 = content.Load<SoundEffect>("Sounds/charGrace/grace_death04");
            sfx.Add(grace_Death04);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static void InitGraceDeploy(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            grace_Deploy01 = content.Load<SoundEffect>("Sounds/charGrace/grace_deploy01");
            sfx.Add(grace_Deploy01);
           
            InitSoundBank(soundBank, sfx, voices);
        }

        //*****************VALERIA SOUNDBANKS*********************

        public static SoundEffectInstance[] character_Valeria_EnergyMax = new SoundEffectInstance[2];

        public static void InitValEnergyMax(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            valeria_EnergyMax = content.Load<SoundEffect>("Sounds/charValeria/valenergymax");
            sfx.Add(valeria_EnergyMax);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static SoundEffectInstance[] character_Valeria_Hyper = new SoundEffectInstance[2];

        public static void InitValHyper(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            valeria_Hyper = content.Load<SoundEffect>("Sounds/charValeria/gohyper");
            sfx.Add(valeria_Hyper);

            InitSoundBank(soundBank, sfx, voices);
        }

        //*****************SACHA SOUNDBANKS***********************

        public static SoundEffectInstance[] character_Sacha_Hyper = new SoundEffectInstance[1];

        public static void InitSachaHyper(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            sacha_Hyper = content.Load<SoundEffect>("Sounds/charSacha/gohyper");
            sfx.Add(sacha_Hyper);

            InitSoundBank(soundBank, sfx, voices);
        }


        //*************AKANE SPECIFIC**********************

        public static SoundEffectInstance[] character_Akane_Hyper = new SoundEffectInstance[1];

        public static void InitAkaneHyper(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            akane_Hyper = content.Load<SoundEffect>("Sounds/charAkane/gohyper");
            sfx.Add(akane_Hyper);

            InitSoundBank(soundBank, sfx, voices);
        }

        /// <summary>
        /// Two slots, filled by InitGraceDeaths from its list of four clips.
        /// </summary>
        public static SoundEffectInstance[] character_Grace_Death = new SoundEffectInstance[2];

        public static void InitGraceHyper(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            grace_Hyper = content.Load<SoundEffect>("Sounds/charGrace/gohyper");
            sfx.Add(grace_Hyper);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static SoundEffectInstance[] character_Grace_Deploy = new SoundEffectInstance[1];
        public static SoundEffectInstance[] character_Grace_EnergyMax = new SoundEffectInstance[1];

        public static void InitGraceEnergyMax(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            grace_EnergyMax = content.Load<SoundEffect>("Sounds/charGrace/grace_energymax");
            sfx.Add(grace_EnergyMax);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static SoundEffectInstance[] character_Akane_EnergyMax = new SoundEffectInstance[1];

        public static void InitAkaneEnergyMax(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            akane_EnergyMax = content.Load<SoundEffect>("Sounds/charAkane/akane_energymax");
            sfx.Add(akane_EnergyMax);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static SoundEffectInstance[] character_Sacha_Deploy = new SoundEffectInstance[2];

        /// <summary>
        /// Two clips and two voices give one clip per slot, so the random pick chooses between the
        /// two lines.
        /// </summary>
        public static void InitSachaDeploy(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            sacha_Deploy01 = content.Load<SoundEffect>("Sounds/charSacha/sacha_deploy01");
            sfx.Add(sacha_Deploy01);

            sacha_Deploy02 = content.Load<SoundEffect>("Sounds/charSacha/sacha_deploy02");
            sfx.Add(sacha_Deploy02);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static SoundEffectInstance[] character_Sacha_Death = new SoundEffectInstance[1];

        public static void InitSachaDeaths(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            sacha_Death01 = content.Load<SoundEffect>("Sounds/charSacha/sacha_death01");
            sfx.Add(sacha_Death01);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static SoundEffectInstance[] character_Sacha_EnergyMax = new SoundEffectInstance[1];

        public static void InitSachaEnergyMax(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            sacha_EnergyMax = content.Load<SoundEffect>("Sounds/charSacha/sacha_energymax");
            sfx.Add(sacha_EnergyMax);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static SoundEffectInstance[] character_Akane_Fights = new SoundEffectInstance[6];

        /// <summary>
        /// Six clips into six voices: slot i gets akfight_i, so each call plays one of the six
        /// lines at random.
        /// </summary>
        public static void InitAkaneFighting(ContentManager lContent, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            akfight_0 = lContent.Load<SoundEffect>("Sounds/charAkane/akane_fight6");
            sfx.Add(akfight_0);

            akfight_1 = lContent.Load<SoundEffect>("Sounds/charAkane/akane_fight1");
            sfx.Add(akfight_1);

            akfight_2 = lContent.Load<SoundEffect>("Sounds/charAkane/akane_fight2");
            sfx.Add(akfight_2);

            akfight_3 = lContent.Load<SoundEffect>("Sounds/charAkane/akane_fight3");
            sfx.Add(akfight_3);

            akfight_4 = lContent.Load<SoundEffect>("Sounds/charAkane/akane_fight4");
            sfx.Add(akfight_4);

            akfight_5 = lContent.Load<SoundEffect>("Sounds/charAkane/akane_fight5");
            sfx.Add(akfight_5);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static SoundEffectInstance[] character_Akane_Deploy = new SoundEffectInstance[2];

        /// <summary>
        /// Two clips, two slots, one clip per slot.
        /// </summary>
        public static void InitAkaneDeploy(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            akane_Deploy01 = content.Load<SoundEffect>("Sounds/charAkane/akane_deploy01");
            sfx.Add(akane_Deploy01);

            akane_Deploy02 = content.Load<SoundEffect>("Sounds/charAkane/akane_deploy02");
            sfx.Add(akane_Deploy02);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static SoundEffectInstance[] character_Akane_Deflect = new SoundEffectInstance[1];

        public static void InitAkaneDeflect(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            akane_Deflect = content.Load<SoundEffect>("Sounds/charAkane/akane_deflect");
            sfx.Add(akane_Deflect);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static SoundEffectInstance[] character_Akane_Death = new SoundEffectInstance[2];

        /// <summary>
        /// Both list entries are loaded from the same asset path, so both slots play the same line.
        /// </summary>
        public static void InitAkaneDeaths(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            akane_Death01 = content.Load<SoundEffect>("Sounds/charAkane/akane_death01");
            sfx.Add(akane_Death01);
            akane_Death02 = content.Load<SoundEffect>("Sounds/charAkane/akane_death01");
            sfx.Add(akane_Death02);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static SoundEffectInstance[] character_Valeria_Deploy = new SoundEffectInstance[2];
        
        public static void InitValeriaDeploy(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            valeria_Deploy01 = content.Load<SoundEffect>("Sounds/charValeria/valeria_deploy01");
            sfx.Add(valeria_Deploy01);

            valeria_Deploy02 = content.Load<SoundEffect>("Sounds/charValeria/valeria_deploy02");
            sfx.Add(valeria_Deploy02);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static SoundEffectInstance[] character_Valeria_Death = new SoundEffectInstance[2];

        /// <summary>
        /// Both entries come from the same asset path, so either slot plays the same line.
        /// </summary>
        public static void InitValeriaDeaths(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();

            valeria_Death01 = content.Load<SoundEffect>("Sounds/charValeria/valeria_death01");
            sfx.Add(valeria_Death01);

            valeria_Death02 = content.Load<SoundEffect>("Sounds/charValeria/valeria_death01");
            sfx.Add(valeria_Death02);

            InitSoundBank(soundBank, sfx, voices);
        }

        /// <summary>
        /// Sixteen slots; InitPickups fills only the three PickupGrade banks.
        /// </summary>
        public static SoundEffectInstance[] Pickups = new SoundEffectInstance[16];
        public static SoundEffectInstance[] PickupGrade1 = new SoundEffectInstance[4];
        public static SoundEffectInstance[] PickupGrade2 = new SoundEffectInstance[4];
        public static SoundEffectInstance[] PickupGrade3 = new SoundEffectInstance[4];

        /// <summary>
        /// Reuses one list for three banks, clearing it between them, so each bank receives only
        /// its own grade's clip; the single voices value applies to all three.
        /// </summary>
        public static void InitPickups(ContentManager content, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            pickup_grade1 = content.Load<SoundEffect>("Sounds/pick_1");
            sfx.Add(pickup_grade1);
            InitSoundBank(PickupGrade1, sfx, voices);
            sfx.Clear();

            pickup_grade2 = content.Load<SoundEffect>("Sounds/pick_2");
            sfx.Add(pickup_grade2);
            InitSoundBank(PickupGrade2, sfx, voices);
            sfx.Clear();

            pickup_grade3 = content.Load<SoundEffect>("Sounds/pick_3");
            sfx.Add(pickup_grade3);
            InitSoundBank(PickupGrade3, sfx, voices);
        }

        public static SoundEffectInstance[] MissileExpl = new SoundEffectInstance[8];

        /// <summary>
        /// One clip spread over all eight slots, so up to eight missile explosions can sound
        /// together.
        /// </summary>
        public static void InitMissileExpl(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();

            missileExpl = content.Load<SoundEffect>("Sounds/Gun/missexpl");
            sfx.Add(missileExpl);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static SoundEffectInstance[] MissileFire = new SoundEffectInstance[8];

        public static void InitMissileFire(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();

            missileFire = content.Load<SoundEffect>("Sounds/Gun/misslaunch");
            sfx.Add(missileFire);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static SoundEffectInstance[] Laser_Startup_Sound = new SoundEffectInstance[2];

        /// <summary>
        /// Loads the laser start clip into both slots of its bank.
        /// </summary>
        public static void InitLaserStart(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();

            Laser_Startup = content.Load<SoundEffect>("Sounds/Gun/plrgun_startup");
            sfx.Add(Laser_Startup);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static SoundEffectInstance[] MissileLockons = new SoundEffectInstance[8];

        public static void InitMissileLock(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();

            missileLock = content.Load<SoundEffect>("Sounds/Gun/lockon");
            sfx.Add(missileLock);

            InitSoundBank(soundBank, sfx, voices);
        }

        public static SoundEffectInstance[] StasisDeploy = new SoundEffectInstance[4];

        /// <summary>
        /// Four slots of the time slow clip.
        /// </summary>
        public static void InitStasis(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            stasisDeploy = content.Load<SoundEffect>("Sounds/timeslow");
            sfx.Add(stasisDeploy);
            InitSoundBank(soundBank, sfx, voices);
        }

        public static SoundEffectInstance[] SeraphimLaugh = new SoundEffectInstance[2];

        /// <summary>
        /// Two clips over two voices, one clip per slot.
        /// </summary>
        public static void InitSeraphim(ContentManager content, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            seraphimLaugh1 = content.Load<SoundEffect>("Sounds/serlaugh1");
            sfx.Add(seraphimLaugh1);

            seraphimLaugh2 = content.Load<SoundEffect>("Sounds/serlaugh2");
            sfx.Add(seraphimLaugh2);
            InitSoundBank(soundBank, sfx, voices);
        }

        //explosions

        public static SoundEffectInstance[] Explosions = new SoundEffectInstance[10];

        /// <summary>
        /// Eleven clips go into the list; InitSoundBank takes them in order and stops after the
        /// number of voices passed in.
        /// </summary>
        public static void InitExplosions(ContentManager lContent, SoundEffectInstance[] soundBank, int voices)
        {
            List<SoundEffect> sfx = new List<SoundEffect>();
            exp_0 = lContent.Load<SoundEffect>("Sounds/Explosions/exp_0");
            sfx.Add(exp_0);

            exp_1 = lContent.Load<SoundEffect>("Sounds/Explosions/exp_1");
            sfx.Add(exp_1);

            exp_2 = lContent.Load<SoundEffect>("Sounds/Explosions/exp_2");
            sfx.Add(exp_2);

            exp_3 = lContent.Load<SoundEffect>("Sounds/Explosions/exp_3");
            sfx.Add(exp_3);

            exp_4 = lContent.Load<SoundEffect>("Sounds/Explosions/exp_4");
            sfx.Add(exp_4);

            exp_5 = lContent.Load<SoundEffect>("Sounds/Explosions/exp_5");
            sfx.Add(exp_5);

            exp_6 = lContent.Load<SoundEffect>("Sounds/Explosions/exp_6");
            sfx.Add(exp_6);

            exp_7 = lContent.Load<SoundEffect>("Sounds/Explosions/exp_7");
            sfx.Add(exp_7);

            exp_8 = lContent.Load<SoundEffect>("Sounds/Explosions/exp_8");
            sfx.Add(exp_8);

            exp_9 = lContent.Load<SoundEffect>("Sounds/Explosions/exp_9");
            sfx.Add(exp_9);
            exp_10 = lContent.Load<SoundEffect>("Sounds/Explosions/exp_10");
            sfx.Add(exp_10);

            InitSoundBank(soundBank, sfx, voices);
        }

        /// <summary>
        /// Fills slots 0 to voices-1 by cycling through the list: with 2 clips and 5 voices the
        /// slots get clips 0, 1, 0, 1, 0. Slots at or past voices stay as they are, and voices
        /// above soundBank.Length throws. An empty list throws on the first slot unless voices is
        /// 0. Each slot gets its own instance, so slots holding the same clip can still play at
        /// once.
        /// </summary>
        public static void InitSoundBank(SoundEffectInstance[] soundBank, List<SoundEffect> listFx, int voices)
        {
            int tmpNum = 0;
            for (int i = 0; i < voices; i++)
            {
                soundBank[i] = listFx[tmpNum].CreateInstance();
                tmpNum++;
                if (tmpNum >= listFx.Count)
                    tmpNum = 0;
            }
        }


        #endregion

        #region External Triggered Sound Events (should be self explanatory)

        /// <summary>
        /// Twelve parallel slots: killstreaks holds the clips and KillStreaksBank one instance of
        /// each, both filled by InitKillStreaks.
        /// </summary>
        public static SoundEffectInstance[] KillStreaksBank = new SoundEffectInstance[12];
        public static SoundEffect[] killstreaks = new SoundEffect[12];

        /// <summary>
        /// Stops every kill streak line first, so only one plays at a time, then plays the one at
        /// index level. The level must be 0 to 11, and InitKillStreaks must have run, or this
        /// throws.
        /// </summary>
        public static void PlayKillStreak(int level)
        {
            for (int i = 0; i < KillStreaksBank.Length; i++)
            {
                KillStreaksBank[i].Stop();
            }
            KillStreaksBank[level].Volume = 1.0f;
            KillStreaksBank[level].Play();
        }
        #endregion

        #region Sound Bank Logic
        //A List<int> to track our indexes
        public static List<int> indexes = new List<int>();
        /// <summary>
        /// Chooses one slot uniformly from 0 to Length-1; with Menu_Confirm's 16 slots each has a 1
        /// in 16 chance. A null slot makes the call silent, with no retry. If lbNoStop is false a
        /// playing slot is stopped so Play starts it from the beginning; the volume is applied just
        /// before Play.
        /// </summary>
        private static void PlayFromSoundBank(SoundEffectInstance[] soundBank, float lrVolume, bool lbNoStop)
        {
            indexes.Clear();

            int rndinst = rnd.Next(0, soundBank.Length);
            if (soundBank[rndinst] != null)
            {
                if (!lbNoStop && soundBank[rndinst].State == Microsoft.Xna.Framework.Audio.SoundState.Playing)
                {
                    soundBank[rndinst].Stop();
                }
                soundBank[rndinst].Volume = lrVolume;
                soundBank[rndinst].Play();
            }

        }

        /// <summary>
        /// Does not start playback, since the instance is already looping; it sets the volume and a
        /// time in seconds that Update counts down, and repeated calls keep refreshing that time.
        /// </summary>
        private static void PlayLoopedSound(int lSoundIndex, double lTime, float volume, bool lbRandomPitch)
        {
                LoopBankTimers[lSoundIndex] = lTime;
                LoopBank[lSoundIndex].Volume = volume;

                if (lbRandomPitch)
                {
                    // rPitch runs from 1 to 100, so the pitch runs from -0.49 to 0.5; for example
                    // rPitch 25 gives -0.5 + 0.25 = -0.25.
                    int rPitch = rnd.Next(100) + 1;
                    float rndPitch = -0.5f + rPitch / 100f;
                    LoopBank[lSoundIndex].Pitch = rndPitch;
                }
        }
        #endregion

        /// <summary>
        /// Only sets the flag; Update does the fading, and any Play method that clears mbFadeOutBGM
        /// ends it.
        /// </summary>
        public static void FadeOutBGM()
        {
            mbFadeOutBGM = true;
        }

        /// <summary>
        /// Sets neither volume nor the fade flag, so the score song plays at whatever volume
        /// MediaPlayer already has.
        /// </summary>
        public static void ScoreScreenPlay()
        {
            MediaPlayer.Play(score_screen_music);
        }

        /// <summary>
        /// Called once per game update. It does nothing until the load screen reports mbGameLoaded.
        /// Otherwise it runs the level 5 boss music check, then the BGM fade, then the timers of
        /// the looped sounds.
        /// </summary>
        public static void Update(GameTime gameTime)
        {
            if (!mGame.mLoadScreen.mbGameLoaded)
            {
                return;
            }

            //Level 5 last mini-boss needs to get properly swapped in or else it remains missing.

            if (Config.CurrentLevel >= 5)
            {
                // Acts only once LevelSubBoss.mrTimeoutTracker is above 100; below that the
                // counter is left as it is.
                if (Game1.LevelSubBoss.mrTimeoutTracker > 100.0f)
                {
                    
                    // framesSincePlayHack works as a small state machine: 0 means check now, 1 to
                    // 20 means wait that many updates, and 999 means already done.
                    if (framesSincePlayHack <= 0)
                    {
                        if (framesSincePlayHack != 999)
                        {
                            // If the music has stopped, bossMusic1 starts looping and the counter
                            // locks at 999; if anything is still playing, the check waits 20
                            // updates. For example, with the level 5 song playing, the counter
                            // goes to 20, falls to 0 over the next 20 updates, and then the state
                            // is checked again.
                            if (MediaPlayer.State == MediaState.Stopped)
                            {
                                MediaPlayer.Play(bossMusic1);
                                MediaPlayer.IsRepeating = true;
                                framesSincePlayHack = 999;
                            }
                            else
                            {
                                framesSincePlayHack = 20;
                            }
                        }
                    }
                    else
                    {
                        if(framesSincePlayHack != 999)
                        framesSincePlayHack--;
                    }
                }
            }
            else
            {
                // Below level 5 the counter returns to 0, which also clears the 999 lock, so the
                // check can run again the next time level 5 is reached.
                framesSincePlayHack = 0;
            }

            // Lowers the volume by 0.005 per update and clamps it at 0; from 1.0 that takes 200
            // updates to reach silence.
            if (mbFadeOutBGM )
            {
                if (MediaPlayer.Volume > 0)
                {
                    if (MediaPlayer.Volume - 0.005f > 0f)
                    {
                        MediaPlayer.Volume -= 0.005f;
                    }
                    else
                    {
                        MediaPlayer.Volume = 0;
                    }
                }
            }

            //Loop processor
            for (int i = 0; i < LoopBankTimers.Length; i++)
            {
                // While the timer runs, the time since the last update is subtracted and the
                // volume is held at 0.1 or more.
                if (LoopBankTimers[i] > 0)
                {
                    LoopBankTimers[i] -= gameTime.ElapsedGameTime.TotalSeconds;
                    if (LoopBank[i].Volume < 0.1f)
                    {
                        //minimum volume
                        LoopBank[i].Volume = 0.1f;
                    }
                }
                else
                {
                    // After the timer runs out, a loop with a fade amount loses that much volume
                    // each update; the laser at 0.75 losing 0.05 reaches 0 in about 15 updates. A
                    // fade of 0 cuts the sound at once.
                    if (LoopBankFadeAmount[i] > 0)
                    {
                        //fade out
                        if (LoopBank[i].Volume - LoopBankFadeAmount[i] > 0)
                        {
                            LoopBank[i].Volume -= LoopBankFadeAmount[i];
                        }
                        else
                        {
                            LoopBank[i].Volume = 0;
                        }   
                    }
                    else
                    {
                        //loop off
                        LoopBank[i].Volume = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the bank from the voice line first and then from the pilot, and plays it at full
        /// volume. An unknown line or pilot returns silently, and Deflect exists only for Akane.
        /// </summary>
        public static void PlayCharacterVoice(ePilotClass lCharacter, eVoiceLine lLine)
        {
            switch (lLine)
            {
                default:
                    return;

                case eVoiceLine.Deflect:
                    switch (lCharacter)
                    {
                        default:
                            return;
                        case ePilotClass.Akane:
                            PlayFromSoundBank(character_Akane_Deflect, 1.0f,false);
                            return;
                    }

                case eVoiceLine.Deploy:
                    switch (lCharacter)
                    {
                        default:
                            return;
                        case ePilotClass.Grace:
                            PlayFromSoundBank(character_Grace_Deploy, 1.0f, false);
                            return;

                        case ePilotClass.Sacha:
                            PlayFromSoundBank(character_Sacha_Deploy, 1.0f, false);
                            return;

                        case ePilotClass.Akane:
                            PlayFromSoundBank(character_Akane_Deploy, 1.0f, false);
                            return;

                        case ePilotClass.Valeria:
                            PlayFromSoundBank(character_Valeria_Deploy, 1.0f, false);
                            return;
                    }

                case eVoiceLine.Death:
                    switch (lCharacter)
                    {
                        default:
                            return;

                        case ePilotClass.Grace:
                            PlayFromSoundBank(character_Grace_Death, 1.0f, false);
                            return;

                        case ePilotClass.Sacha:
                            PlayFromSoundBank(character_Sacha_Death, 1.0f, false);
                            return;

                        case ePilotClass.Akane:
                            PlayFromSoundBank(character_Akane_Death, 1.0f, false);
                            return;

                        case ePilotClass.Valeria:
                            PlayFromSoundBank(character_Valeria_Death, 1.0f, false);
                            return;
                    }

                case eVoiceLine.EnergyMax:
                    switch (lCharacter)
                    {
                        default:
                            return;

                        case ePilotClass.Grace:
                            PlayFromSoundBank(character_Grace_EnergyMax, 1.0f, false);
                            return;

                        case ePilotClass.Sacha:
                            PlayFromSoundBank(character_Sacha_EnergyMax, 1.0f, false);
                            return;

                        case ePilotClass.Akane:
                            PlayFromSoundBank(character_Akane_EnergyMax, 1.0f, false);
                            return;

                        case ePilotClass.Valeria:
                            PlayFromSoundBank(character_Valeria_EnergyMax, 1.0f, false);
                            return;
                    }

                case eVoiceLine.GoHyper:
                    switch (lCharacter)
                    {
                        default:
                            return;

                        case ePilotClass.Grace:
                            PlayFromSoundBank(character_Grace_Hyper, 1.0f, false);
                            return;

                        case ePilotClass.Sacha:
                            PlayFromSoundBank(character_Sacha_Hyper, 1.0f, false);
                            return;

                        case ePilotClass.Akane:
                            PlayFromSoundBank(character_Akane_Hyper, 1.0f, false);
                            return;

                        case ePilotClass.Valeria:
                            PlayFromSoundBank(character_Valeria_Hyper, 1.0f, false);
                            return;
                    }
            }
        }


        #region Looped Sounds

        /// <summary>
        /// Declared before the three arrays it sizes, because static field initializers run in text
        /// order; placed after them, it would still be 0 when they are created.
        /// </summary>
        static int NumLoopedSounds = 2;
        public static SoundEffectInstance[] LoopBank = new SoundEffectInstance[NumLoopedSounds];
        /// <summary>
        /// Seconds left before each loop starts to fade; PlayLoopedSound sets it and Update lowers
        /// it.
        /// </summary>
        public static double[] LoopBankTimers = new double[NumLoopedSounds];
        /// <summary>
        /// Volume taken off each update after the timer runs out; set once per loop by
        /// AddSoundToLoopBank.
        /// </summary>
        public static float[] LoopBankFadeAmount = new float[NumLoopedSounds];

        #endregion

        #region BGM-related

        /// <summary>
        /// When true, Update lowers the music volume each update; each music Play method except
        /// ScoreScreenPlay sets it back to false.
        /// </summary>
        public static bool mbFadeOutBGM = false;
        /// <summary>
        /// Each music Play method writes it and then copies it into MediaPlayer.Volume.
        /// </summary>
        public static float tgtMusicVolume = .25f;
        #endregion

        public static bool mbExpertMode = false;

        /// <summary>
        /// Counter for the level 5 music check in Update: 0 is ready, 1 to 20 is waiting, 999 means
        /// bossMusic1 has already been restarted.
        /// </summary>
        static int framesSincePlayHack = 0;
    }
}
