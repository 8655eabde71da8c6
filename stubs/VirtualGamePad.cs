// Stand-in for a game controller: when none is connected, an SDL virtual game controller is attached,
// which MonoGame then reports as GamePad PlayerIndex.One; its buttons follow keys on the keyboard.
// Keys: I/K/J/L = D-pad up/down/left/right, Space = A, B = B, C = X, V = Y, P = Start, Tab = Back,
// Q = left shoulder, E = right shoulder, R = left trigger, F = right trigger.
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.Input
{
    public static class VirtualGamePad
    {
        const string SDL = "libSDL2-2.0.so.0";
        [DllImport(SDL)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(SDL)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        // SDL's game controller button order: A, B, X, Y, Back, Guide, Start, sticks, shoulders, D-pad.
        static readonly Keys[] maButtonKeys = { Keys.Space, Keys.B, Keys.C, Keys.V, Keys.Tab, Keys.None, Keys.P, Keys.None, Keys.None, Keys.Q, Keys.E, Keys.I, Keys.K, Keys.J, Keys.L };
        static IntPtr mJoystick = IntPtr.Zero;
        static KeyboardState mLastKeys;

        public static bool IsAttached { get { return mJoystick != IntPtr.Zero; } }

        /// <summary>
        /// Attaches the virtual controller unless a controller is already connected. Call it after
        /// the game has started SDL (Initialize or later).
        /// </summary>
        public static void AttachIfNoController()
        {
            if (IsAttached || GamePad.GetState(PlayerIndex.One).IsConnected)
            {
                return;
            }
            int lnIndex = SDL_JoystickAttachVirtual(1, 6, 15, 1);
            if (lnIndex >= 0)
            {
                mJoystick = SDL_JoystickOpen(lnIndex);
            }
        }

        /// <summary>
        /// Copies the keyboard onto the virtual controller whenever the held keys change; call once
        /// per update.
        /// </summary>
        public static void Update()
        {
            KeyboardState lKeys = Keyboard.GetState();
            if (IsAttached && lKeys != mLastKeys)
            {
                mLastKeys = lKeys;
                Apply(lKeys);
            }
        }

        /// <summary>
        /// Sets the virtual controller to the given keys, as if they were held.
        /// </summary>
        public static void Apply(KeyboardState lKeys)
        {
            for (int i = 0; i < maButtonKeys.Length; i++)
            {
                SDL_JoystickSetVirtualButton(mJoystick, i, (byte)(maButtonKeys[i] != Keys.None && lKeys.IsKeyDown(maButtonKeys[i]) ? 1 : 0));
            }
            SDL_JoystickSetVirtualAxis(mJoystick, 4, lKeys.IsKeyDown(Keys.R) ? short.MaxValue : short.MinValue);
            SDL_JoystickSetVirtualAxis(mJoystick, 5, lKeys.IsKeyDown(Keys.F) ? short.MaxValue : short.MinValue);
        }
    }
}
