using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    /// <summary>
    /// The overlay shows up when certain events happen.
    /// </summary>
    public enum eOverlay
    {
        /// <summary>
        /// count5 to count1 are consecutive descending, so stepping the value by one advances the
        /// countdown.
        /// </summary>
        gameover,
        getready,
        engage,
        count5,
        count4,
        count3,
        count2,
        count1,
        stagecomplete,
        bosswarning,
        /// <summary>
        /// eNumItems stays last as the overlay count.
        /// </summary>
        eNumItems
    }
}
