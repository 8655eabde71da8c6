using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Chronoblast
{
    /// <summary>
    /// Forwards fire events to the ship that sent them
    /// </summary>
    static class RecursiveShipFire
    {
        /// <summary>
        /// Starts firing on the sending ship
        /// </summary>
        public static void StartFire(object sender, EventArgs e)
        {
            // Events from senders that are not a Ship are ignored.
            Ship ship = sender as Ship;
            if (ship != null)
            {
                ship.StartFire();
            }
        }

        /// <summary>
        /// Stops firing on the sending ship
        /// </summary>
        public static void StopFire(object sender, EventArgs e)
        {
            // Events from senders that are not a Ship are ignored.
            Ship ship = sender as Ship;
            if (ship != null)
            {
                ship.StopFire();
            }
        }
    }
}
