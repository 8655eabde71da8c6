/*
 * Holds one frame's button states as public flags: four directions, the right trigger, and the red
 * and green buttons; the class has no logic of its own.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;


namespace Chronoblast
{
    public class FrameInputs
    {
        public bool IsUpPressed;
        public bool IsDownPressed;
        public bool IsLeftPressed;
        public bool IsRightPressed;
        public bool IsRightTriggerPressed;

        public bool IsRedPressed;
        public bool IsGreenPressed;
    }
}
