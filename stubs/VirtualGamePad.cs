// Stand-in for game controllers: for pad one and pad two, when no controller is connected there, an
// SDL virtual game controller is attached, which MonoGame then reports as GamePad PlayerIndex.One
// and PlayerIndex.Two; their buttons follow keys on the keyboard.
// Pad one: I/K/J/L = D-pad up/down/left/right, Space = A, B = B, C = X, V = Y, P = Start, Tab = Back,
// Q = left shoulder, E = right shoulder, R = left trigger, F = right trigger.
// Pad two (numeric keypad): 8/5/4/6 = D-pad up/down/left/right, 0 = A, . = B, 1 = X, 3 = Y,
// * = Start, / = Back, 7 = left shoulder, 9 = right shoulder, - = left trigger, + = right trigger.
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

        // Per pad, SDL's game controller button order: A, B, X, Y, Back, Guide, Start, sticks,
        // shoulders, D-pad; then the left and right trigger (axes 4 and 5).
        static readonly Keys[][] maPadKeys =
        {
            new[] { Keys.Space, Keys.B, Keys.C, Keys.V, Keys.Tab, Keys.None, Keys.P, Keys.None, Keys.None, Keys.Q, Keys.E, Keys.I, Keys.K, Keys.J, Keys.L, Keys.R, Keys.F },
            new[] { Keys.NumPad0, Keys.Decimal, Keys.NumPad1, Keys.NumPad3, Keys.Divide, Keys.None, Keys.Multiply, Keys.None, Keys.None, Keys.NumPad7, Keys.NumPad9, Keys.NumPad8, Keys.NumPad5, Keys.NumPad4, Keys.NumPad6, Keys.Subtract, Keys.Add },
        };
        static readonly IntPtr[] maJoysticks = new IntPtr[2];
        static KeyboardState mLastKeys;

        public static bool IsAttached { get { return maJoysticks[0] != IntPtr.Zero || maJoysticks[1] != IntPtr.Zero; } }

        /// <summary>
        /// Attaches a virtual controller for pad one and for pad two, each unless a controller is
        /// already connected there (SDL adds them in this order, so MonoGame gives them the first
        /// free pads). Call it after the game has started SDL (Initialize or later).
        /// </summary>
        public static void AttachIfNoController()
        {
            for (int p = 0; p < maJoysticks.Length; p++)
            {
                if (maJoysticks[p] != IntPtr.Zero || GamePad.GetState((PlayerIndex)p).IsConnected)
                {
                    continue;
                }
                int lnIndex = SDL_JoystickAttachVirtual(1, 6, 15, 1);
                if (lnIndex >= 0)
                {
                    maJoysticks[p] = SDL_JoystickOpen(lnIndex);
                }
            }
        }

        /// <summary>
        /// Copies the keyboard onto the virtual controllers whenever the held keys change; call once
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
        /// Sets the virtual controllers to the given keys, as if they were held.
        /// </summary>
        public static void Apply(KeyboardState lKeys)
        {
            for (int p = 0; p < maJoysticks.Length; p++)
            {
                if (maJoysticks[p] == IntPtr.Zero)
                {
                    continue; // a real controller is connected there
                }
                Keys[] laKeys = maPadKeys[p];
                for (int i = 0; i < 15; i++)
                {
                    SDL_JoystickSetVirtualButton(maJoysticks[p], i, (byte)(laKeys[i] != Keys.None && lKeys.IsKeyDown(laKeys[i]) ? 1 : 0));
                }
                SDL_JoystickSetVirtualAxis(maJoysticks[p], 4, lKeys.IsKeyDown(laKeys[15]) ? short.MaxValue : short.MinValue);
                SDL_JoystickSetVirtualAxis(maJoysticks[p], 5, lKeys.IsKeyDown(laKeys[16]) ? short.MaxValue : short.MinValue);
            }
        }
    }
}
