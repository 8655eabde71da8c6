/*
 * Declares sidearm orientation and shop item categories; both end in none, with invalid just
 * before it in eShopItemCategory.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public enum sidearmOrientation
    {
        left,
        right,
        none
    }
    public enum eShopItemCategory
    {
        firepower,
        rate,
        shields,
        laser,
        pan,
        stasis,
        invalid,
        none
    }
}
