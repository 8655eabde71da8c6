/*
 * Keeps a static list of named hitbox sizes that is filled once by Initialize and searched by
 * GetDimensions. Lookups before Initialize runs find nothing and return the 8 by 8 fallback.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Chronoblast
{
    public enum  ButtonInstruction
    {
    laser, bomb, shot
	}
    public static partial class HitboxManager
    {
        /// <summary>
        /// Public and static, so entries can be added anywhere; a name added twice keeps its first
        /// size for lookups.
        /// </summary>
        public static List<HitBox> maHitBoxes = new List<HitBox>();

        public static void Initialize()
        {
            DeclareAllInfo();
        }


        /// <summary>
        /// Sizes come from the arguments, not the names: Enemy64 gets 74 by 74. Calling this again
        /// appends duplicates that lookups never reach.
        /// </summary>
        public static void DeclareAllInfo()
        {
		    CreateHitBox(eHitBoxName.PlayerBullet1, 10, 20);
		    CreateHitBox(eHitBoxName.GraceLASER, 80, 80);
		    CreateHitBox(eHitBoxName.SachaLASER, 32, 32);
		    CreateHitBox(eHitBoxName.EnemyBulletSmall, 8, 8);
		    CreateHitBox(eHitBoxName.EnemyBulletBig, 10, 10);
		    CreateHitBox(eHitBoxName.EnemyDefault, 32, 32);
		    CreateHitBox(eHitBoxName.EnemyDefaultBig, 64, 64);
		    CreateHitBox(eHitBoxName.Enemy16, 16, 16);
		    CreateHitBox(eHitBoxName.Enemy32, 32, 32);
		    CreateHitBox(eHitBoxName.Enemy64, 74, 74);
		    CreateHitBox(eHitBoxName.Enemy128, 128, 128);
		    CreateHitBox(eHitBoxName.EnemySeraphim, 64, 128);
		    CreateHitBox(eHitBoxName.TB9001Cockpit, 196, 170);
		    CreateHitBox(eHitBoxName.TB9001Body, 1024, 170);
		    CreateHitBox(eHitBoxName.TinyBullet, 4, 4);
		    CreateHitBox(eHitBoxName.EspGaludaBlob, 90, 90);
        }

        public static void CreateHitBox(eHitBoxName lName, int lnWidth, int lnHeight)
        {
            // Appends without checking for an existing name.
            maHitBoxes.Add(new HitBox { mHBName = lName, width = lnWidth, height = lnHeight });
        }

        /// <summary>
        /// Returns the first box registered for the name. A name that was never registered gets
        /// the smallest enemy bullet box, 8x8.
        /// </summary>
        public static Vector2 GetDimensions(eHitBoxName lName)
        {
            // A linear search over the list, returning the first match.
            for (int i = 0; i < maHitBoxes.Count; i++)
            {
                if (maHitBoxes[i].mHBName == lName)
                {
                    return new Vector2(maHitBoxes[i].width, maHitBoxes[i].height);
                }
            }
            return new Vector2(8, 8);
        }
    }
    /// <summary>
    /// A value type, so reading one from the list gives a copy.
    /// </summary>
    public struct HitBox
    {
        public eHitBoxName mHBName;
        public int width;
        public int height;
    }
}
