using System;
using System.IO;
using System.Reflection;
using Chronoblast;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game for the whole run, as Program.Main makes it (the game keeps its state in statics).
/// Each step does what MonoGame's run loop does: pump SDL's events, run the work that loading
/// threads queued for the graphics thread, then one update and draw.
/// </summary>
public class GameFixture : IDisposable
{
    public readonly Game1 Game;
    public readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    readonly object mPlatform;
    readonly MethodInfo mPump;
    readonly MethodInfo mRunQueued;

    public GameFixture()
    {
        Environment.SetEnvironmentVariable("SAVE_DIR", SaveDir);
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        Game = new Game1();
        Game.IsFixedTimeStep = false;
        mPlatform = typeof(Microsoft.Xna.Framework.Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
        mPump = mPlatform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
        mRunQueued = typeof(Microsoft.Xna.Framework.Game).Assembly.GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Static);
        Assert.True(StepUntil(() => Game1.GameState == eGameState.MainMenu, 3000), "the game never reached the main menu");
    }

    public void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            mPump.Invoke(mPlatform, null);
            mRunQueued.Invoke(null, null);
            Game.RunOneFrame();
        }
    }

    public bool StepUntil(Func<bool> condition, int maxFrames)
    {
        for (int i = 0; i < maxFrames && !condition(); i++)
        {
            Step();
        }
        return condition();
    }

    /// <summary>Holds these keys on the stand-in controller until the next call.</summary>
    public void Hold(params Keys[] keys)
    {
        VirtualGamePad.Apply(new KeyboardState(keys));
    }

    public void Tap(Keys key, int frames = 4)
    {
        Hold(key);
        Step(frames);
        Hold();
        Step(frames);
    }

    public void Dispose()
    {
        Game.Dispose();
    }
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
